/*
 * Opens or closes guide panels when the player's car enters trigger zones, only while guides are
 * enabled and the player is new. On entry from an object whose root carries the Player tag, an
 * opening zone shows UIGuidePanel for guideId. It skips guides TriggerUIAminMgr has already
 * recorded unless loopPlay is set, records the guide and reports it through GuideStatic.DCGuide. A
 * closing zone reports the guide and removes the panel. A positive nextGuideId is then queued.
 * TriggerUIAminMgr remembers shown guide IDs until Init clears them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TriggerUIAmin : MonoBehaviour
{
    public int guideId;           //引导ID
    public int nextGuideId = 0;   //下一个引导ID
    public bool openAnim;        //是否要打开UI
    public bool loopPlay = false;    //是否循环播放

    private const string targetTag = GearParent.targetTag;
    private bool isTriggerIn;
    private int playTimes = 0;
    private Collider[] arrCollider;
    /// <summary>
    /// Public and static, so it is shared by every zone and reset in each Awake.
    /// </summary>
    public static bool isPlaying = false;

    //游戏开始的时候，触发器
    void Awake()
    {
        isPlaying = false;
        isTriggerIn = false;
        playTimes = 0;
        arrCollider = this.GetComponentsInChildren<Collider>();
        if (arrCollider != null)
        {
            for (int i = 0, length = arrCollider.Length; i < length; i++)
            {
                arrCollider[i].isTrigger = true;
            }
        }
    }
   
    //进入触发器
    private void OnTriggerEnter(Collider other)
    {
        if (ConfigData.bGuideOpen == false)
        {
            return;
        }
        if (GuideStatic.IsNewPlayer() == false) return;

        if (other.transform.root.gameObject.tag != targetTag)
        {
            return;
        }
        // A guideId of zero or less disables the zone.
        if (isTriggerIn || guideId <= 0)
            return;     //如果已经触发，就不再触发了
        isTriggerIn = true;
        if (isPlaying == true) return;//已经有UI播放了
        if (loopPlay == false && playTimes > 0)
            return;// 如果只能循环一次UI，不再触发
        // Counted before the already-shown check, so a zone without loopPlay that hits an
        // already-shown guide never fires again.
        playTimes++;

        bool hasGuide = Singleton<TriggerUIAminMgr>.Instance.IsExecuteEducation(guideId);
        if (openAnim == true)
        {
            // Without loopPlay, a guide already shown by any zone is skipped.
            if (hasGuide && !loopPlay)
            {
                return;
            }
            GuideStatic.DCGuide(guideId, false);
            //设置已经显示了
            Singleton<TriggerUIAminMgr>.Instance.AddToEducation(guideId);
            //显示引导内容
            Singleton<GUIManager>.Instance.ShowPanel<UIGuidePanel>(new System.Object[] { guideId });
        }
        else //关闭引导面板
        {
            GuideStatic.DCGuide(guideId, true);
            Singleton<GUIManager>.Instance.RemovePanel<UIGuidePanel>();
        }
        // Reached by closing zones too, but not when the opening branch returned early.
        if (nextGuideId > 0)
        {
            GuideStatic.SetWantNextGuide(nextGuideId);
        }
    }
    //离开触发器
    private void OnTriggerExit(Collider other)
    {
        isTriggerIn = false;
    }
}
public class TriggerUIAminMgr : Singleton<TriggerUIAminMgr>
{
    private Dictionary<int, bool> m_dicGuideId = new Dictionary<int, bool>();

    public void Init()
    {
        m_dicGuideId.Clear();
    }
    //添加到已引导字典
    public void AddToEducation(int guideId)
    {
        // Re-adding an ID leaves it marked as shown.
        if (m_dicGuideId.ContainsKey(guideId))
        {
            m_dicGuideId[guideId] = true;
        }
        else
        {
            m_dicGuideId.Add(guideId, true);
        }
    }
    //是否已执行过引导
    public bool IsExecuteEducation(int guideId)
    {
        // IDs never added count as not shown.
        bool isExecute = false;
        if (m_dicGuideId.TryGetValue(guideId, out isExecute))
        {
            return isExecute;
        }
        return false;
    }
}
