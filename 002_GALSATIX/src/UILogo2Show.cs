/*
 * Shows each child of the root in turn for fDelayTime seconds using vp_Timer, then calls the
 * action given to Show. OnInit collects and hides the children. Show skips the sequence and calls
 * the action at once when the platform says this logo should not be shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 显示打包LOGO2闪
/// </summary>
public class UILogo2Show : UILogoPackBase
{

    public UILogo2Show(UnityEngine.Transform tranf) : base(tranf)
    {

    }
    private List<Transform> listChild;
    int iCurIndex = 0;
    float fDelayTime;

    vp_Timer.Handle handle;
    Action actionCall;

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        if (listChild!=null)
        {
            for (int i = 0, icount = listChild.Count; i < icount; ++i)
            {
                listChild[i] = null;
            }
            listChild.Clear();
        }
        handle = null;
        actionCall = null;
    }

    protected override void OnInit()
    {
        Transform child = null;
        // Children are collected once, in hierarchy order, and that order is the display sequence.
        listChild = new List<Transform>();
        for (int i = 0,icount= transform.childCount; i<icount; ++i)
        {
            child = transform.GetChild(i);
            UIUtils.SetActive(child,false);
            listChild.Add(child);
        }
        UIUtils.SetActive(gameObject, false);
        // Each logo stays on screen for one second.
        fDelayTime = 1;

    }

    public void Show(Action action)
    {
        actionCall = action;
        // If the platform object is null, the sequence still plays.
        if (Singleton<PlatformManager>.Instance.platform != null && !Singleton<PlatformManager>.Instance.platform.IsShowLogo2)
        {
            UIUtils.SetActive(gameObject, false);
            if (actionCall != null)
            {
                actionCall();
            }
            return;
        }
        UIUtils.SetActive(gameObject, true);
        actionCall = action;
        iCurIndex = 0;
        showLogo();
    }

    void showLogo()
    {
        // Requires at least one child, since iCurIndex indexes listChild directly.
        UIUtils.SetActive(listChild[iCurIndex], true);
        handle = new vp_Timer.Handle();
        vp_Timer.In(fDelayTime, onTimerEnd, handle);

    }

    void onTimerEnd()
    {
        // While more children remain, the current one is hidden and the next is shown. The last
        // child stays visible when the action runs. Example: with three children, 0 and 1 are
        // hidden in turn and 2 stays on.
        if (iCurIndex+1< listChild.Count)
        {
            UIUtils.SetActive(listChild[iCurIndex], false);
            ++iCurIndex;
            showLogo();
        }
        else
        {
            if (actionCall!=null)
            {
                actionCall();
            }
        }
    }
}
