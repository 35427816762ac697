/*
 * Plays a named sound effect when something enters any of its child colliders, all of which are
 * made triggers in Awake. Another play needs an exit first, and without loopPlay only the first
 * entry plays. Operate sounds are also held back during a guide and until latePlayTime plus
 * nextTime passes NetTime.uNetTime.
 */
using System;
using UnityEngine;

public class TriggerSound : MonoBehaviour
{
    public ESoundType soundType;
    public string soundName = string.Empty;
    public bool loopPlay = false;

    private bool isTriggerIn;
    private int playTimes = 0;
    private float nextTime = 0;
    private Collider[] arrCollider;
    /// <summary>
    /// Static, so these are shared by every TriggerSound; each Awake resets isPlaying.
    /// </summary>
    private static bool isPlaying = false;
    private static UInt32 latePlayTime = 0;

    void Awake()
    {
        isTriggerIn = false;
        playTimes = 0;
        isPlaying = false;
        nextTime = 0;

        arrCollider = this.GetComponentsInChildren<Collider>();
        if (arrCollider != null)
        {
            for (int i = 0, length = arrCollider.Length; i < length; i++)
            {
                arrCollider[i].isTrigger = true;
            }         
        }
    }
    //当画面有碰撞进去的时候，播放音频
    private void OnTriggerEnter(Collider other)
    {
        if (isTriggerIn == true)
            return;
        // Set before the other checks, so an entry that is rejected still needs an exit before the
        // next try.
        isTriggerIn = true;
        if (isPlaying == true) return;
        if (loopPlay == false && playTimes > 0)
            return;
        if (soundType == ESoundType.Operate && latePlayTime + nextTime > NetTime.uNetTime) return;
        if (soundType == ESoundType.Operate && GuideStatic.IsGuiding()) return;
        playTimes++;
        Singleton<SoundManager>.Instance.PlaySoundSfx(soundName);
    }
    //碰撞离开
    private void OnTriggerExit(Collider other)
    {
        isTriggerIn = false;
    }
}
