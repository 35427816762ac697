/*
 * A MonoBehaviour that CutScenesManager attaches to the cut-scene anchor object. That object also
 * receives the Animator, so the AnimationEvents the manager adds to clips call these public
 * methods by their functionName. The four *Event methods pass their argument on to delegate
 * fields, which the manager fills with its own handlers. PlaySound, StopSound and
 * PlayEffectWithIndex talk to the sound system directly, through EventManager or the SoundManager
 * singleton.
 */
using UnityEngine;
using System;

public class CutScenesEventRec : MonoBehaviour
{
    /// <summary>
    /// Fired by the event placed at each clip group's EndFrame, with the clip's name as the
    /// argument. SetTransforms nulls this field and then subscribes to it, so only the manager's
    /// handler stays attached.
    /// </summary>
    public Action<string> ClipPlayingFinishAction;
    /// <summary>
    /// Carries the dialog group ID that RegisterEvents stores in the event's intParameter for
    /// DialogGroupStart keyframes.
    /// </summary>
    public Action<int> PlayingStoryDialogAction;
    /// <summary>
    /// Takes the name of a child under the effect group node, which the manager then looks up with
    /// Transform.Find.
    /// </summary>
    public Action<string> StartPlayingEffectAction;
    public Action<string> StopPlayingEffectAction;

    /// <summary>
    /// The null check means an animation event that fires with no subscriber does nothing and does
    /// not throw.
    /// </summary>
    public void ClipPlayingFinishEvent(string clipName)
    {
        if (null != ClipPlayingFinishAction)
        {
            ClipPlayingFinishAction(clipName);
        }
    }

    public void PlayingStoryDialogEvent(int dialogGroupID)
    {
        if (null != PlayingStoryDialogAction)
        {
            PlayingStoryDialogAction(dialogGroupID);
        }
    }

    public void StartPlayingEffectEvent(string nodeName)
    {
        if (null != StartPlayingEffectAction)
        {
            StartPlayingEffectAction(nodeName);
        }
    }

    public void StopPlayingEffectEvent(string nodeName)
    {
        if (null != StopPlayingEffectAction)
        {
            StopPlayingEffectAction(nodeName);
        }
    }

    /// <summary>
    /// Differs from StopSound only in the second constructor argument, which is true here and false
    /// there; both post the same event type.
    /// </summary>
    public void PlaySound(string path)
    {
        SoundEventParam param = new SoundEventParam(path, true, false);
        EventManager.PostEvent(eEventDefine.EventType_SoundEvent, param);
    }

    public void StopSound(string path)
    {
        SoundEventParam param = new SoundEventParam(path, false, false);
        EventManager.PostEvent(eEventDefine.EventType_SoundEvent, param);
    }

    /// <summary>
    /// Called by SoundEffect keyframe events with their SoundEffectIndex. A positive n plays a
    /// sound and -n stops that same sound: 3 starts carImpactMetal and -3 stops it. Any value
    /// outside 1 to 13 and -1 to -13, including 0, only logs an error.
    /// </summary>
    public void PlayEffectWithIndex(int index)
    {
        switch (index)
        {
            case 1:
                Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.carCrash);
                break;
            case -1:
                Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.carCrash, false);
                break;
            case 2:
                Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.carImpactCar);
                break;
            case -2:
                Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.carImpactCar, false);
                break;
            case 3:
                Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.carImpactMetal);
                break;
            case -3:
                Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.carImpactMetal, false);
                break;
            case 4:
                Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.carImpactWall);
                break;
            case -4:
                Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.carImpactWall, false);
                break;
            case 5:
                Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.carLand);
                break;
            case -5:
                Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.carLand, false);
                break;
            case 6:
                Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.carSkid);
                break;
            case -6:
                Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.carSkid, false);
                break;
            case 7:
                Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_Action_P0_1_1);
                break;
            case -7:
                Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.sfx_Action_P0_1_1, false);
                break;
            case 8:
                Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_Action_P0_1_2_1);
                break;
            case -8:
                Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.sfx_Action_P0_1_2_1, false);
                break;
            case 9:
                Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_Action_P0_1_2_2);
                break;
            case -9:
                Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.sfx_Action_P0_1_2_2, false);
                break;
            case 10:
                Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_Action_P0_1_3_1);
                break;
            case -10:
                Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.sfx_Action_P0_1_3_1, false);
                break;
            case 11:
                Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_Action_P0_1_3_1_1);
                break;
            case -11:
                Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.sfx_Action_P0_1_3_1_1, false);
                break;
            case 12:
                Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_Action_P0_1_3_2);
                break;
            case -12:
                Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.sfx_Action_P0_1_3_2, false);
                break;
            case 13:
                Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_Action_P0_1_4_0);
                break;
            case -13:
                Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.sfx_Action_P0_1_4_0, false);
                break;
            default:
                CAppLogPrint.ErrorFormat("Play effect with index {0} error!", index);
                break;
        }
    }

    void Start()
    {
    }
    /// <summary>
    /// Clears the finish and dialog subscribers so the manager's handlers drop their link to this
    /// component; the effect actions are left as they are.
    /// </summary>
    public void OnDestroy()
    {
        ClipPlayingFinishAction = null;
        PlayingStoryDialogAction = null;
    }
}
