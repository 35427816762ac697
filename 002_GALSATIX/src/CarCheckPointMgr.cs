/*
 * Shows and hides the start, finish and lap-number marker objects in response to match-begin and
 * checkpoint events. ProcessEvent records the lap index and last-lap flag from each checkpoint
 * event before it calls the show and hide helpers, so those helpers act on that event's lap. Event
 * registration follows the component's enabled state.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using GALSATIX;

public class CarCheckPointMgr : MonoBehaviour, EventManager.EventProcessInterface
{
    public GameObject mStartCheckPoint;
    public GameObject mEndCheckPoint;
    public GameObject mLapsCheckPoint;

    public float fTimeBeginShow;

    public List<GameObject> mLapsNumberCheckPoint;

    bool bShowedBeginCheckPoint = false;
    bool bShowedEndCheckPoint = false;

    /// <summary>
    /// Zero-based index into mLapsNumberCheckPoint, taken as the event's Lap minus one.
    /// </summary>
    int nCurrentLaps = -1;
    /// <summary>
    /// Lap index last shown by _ShowLapsCheckPoint; it starts at -1, so a first event with Lap 0
    /// (index -1) shows nothing.
    /// </summary>
    int bShowedCurrentLaps = -1;

    bool bIsLastLap = false;

    // Use this for initialization
    void Start()
    {
        if (mStartCheckPoint)
        {
            mStartCheckPoint.SetActive(false);
        }

        if (mEndCheckPoint)
        {
            mEndCheckPoint.SetActive(false);
        }

        if (mLapsCheckPoint)
        {
            mLapsCheckPoint.SetActive(false);
        }
        for (int i = 0; i < mLapsNumberCheckPoint.Count; i++)
        {
            if (mLapsNumberCheckPoint[i] == null)
            {
                continue;
            }
            mLapsNumberCheckPoint[i].SetActive(false);
        }
        nCurrentLaps = 0;
    }

    public void ShowBeginCheckPoint()
    {
        // The start marker can be shown only once per component lifetime, because nothing here
        // resets this flag.
        if(bShowedBeginCheckPoint)
        {
            return;
        }
        bShowedBeginCheckPoint = true;
        _BeginShow();
    }

    public void HideBeginCheckPoint()
    {
        _HideBegin();
    }

    public void ShowEndCheckPoint()
    {
        _EndShow();
    }

    public void HideEndCheckPoint()
    {
        _HideEnd();
    }

    public void ShowLapsCheckPoint()
    {
        _ShowLapsCheckPoint();
    }

    public void HideLapsCheckPoint()
    {
        _HideLapsCheckPoint();
    }

    void _HideBegin()
    {
        if(mStartCheckPoint!= null)
        {
            mStartCheckPoint.SetActive(false);
        }
    }

    void _HideEnd()
    {
        if (mEndCheckPoint != null)
        {
            mEndCheckPoint.SetActive(false);
        }
    }

    void _BeginShow()
    {
        if(mStartCheckPoint!= null)
        {
            mStartCheckPoint.SetActive(true);
        }
    }
    
    /// <summary>
    /// Ignored unless the latest checkpoint event marked the last lap, so ShowFinish on an earlier
    /// lap only hides the other markers.
    /// </summary>
    void _EndShow()
    {
        // 最后一圈才显示
        if (!bIsLastLap)
        { return; }

        if (mEndCheckPoint != null)
        {
            mEndCheckPoint.SetActive(true);
        }
    }

    void _ShowLapsCheckPoint()
    {
        // A lap index without a matching number marker shows nothing, unless it is the last lap,
        // which only hides the markers below.
        if (nCurrentLaps >= mLapsNumberCheckPoint.Count && !bIsLastLap)
        { return; }

        // 避免跳帧的问题，当前Laps已经显示过了，则不要再显示
        if(bShowedCurrentLaps == nCurrentLaps)
        { return; }

        bShowedCurrentLaps = nCurrentLaps;

        // All number markers are hidden first, so only the current lap's marker stays visible.
        for (int i = 0; i < mLapsNumberCheckPoint.Count; i++)
        {
            mLapsNumberCheckPoint[i].SetActive(false);
        }

        // 如果是最后一圈，就不要显示数字
        if (bIsLastLap)
        {
            mLapsCheckPoint.SetActive(false);
            return;
        }
        else
        {
            mLapsCheckPoint.SetActive(true);
        }

        // Example: Lap 2 gives index 1, so the second marker in the list is shown.
        mLapsNumberCheckPoint[nCurrentLaps].SetActive(true);
    }

    void _HideLapsCheckPoint()
    {
        // Returns only when the index is beyond Count; with 3 markers, index 3 still hides them
        // all, while index 4 does nothing.
        if (nCurrentLaps > mLapsNumberCheckPoint.Count)
        { return; }

        if (mLapsCheckPoint)
        {
            mLapsCheckPoint.SetActive(false);
        }

        for (int i = 0; i < mLapsNumberCheckPoint.Count; i++)
        {
            mLapsNumberCheckPoint[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator DelayAction(float dTime, Action callback)
    {
        yield return new WaitForSeconds(dTime);
        callback();
    }

    public void OnEnable()
    {
        // Registered in OnEnable and removed in OnDisable, so a disabled manager receives no
        // events.
        EventManager.RegisterEvent(eEventDefine.EventType_CheckPoint, this);
        EventManager.RegisterEvent(eEventDefine.EventType_MatchBegin, this);
    }

    public void OnDisable()
    {
        EventManager.UnRegisterEvent(eEventDefine.EventType_CheckPoint, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_MatchBegin, this);
    }

    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        //判断比赛是否开始
        if (evt == eEventDefine.EventType_MatchBegin)
        {
            ShowBeginCheckPoint();
        }

        if (evt == eEventDefine.EventType_CheckPoint)
        {
            CheckPointParam param1 = param as CheckPointParam;
            // A parameter that is not a CheckPointParam makes the checkpoint event do nothing.
            if (param1 != null)
            {
                nCurrentLaps = param1.Lap - 1;
                bIsLastLap = param1.IsLastLap;
                //名字很长，原因是这些步骤都是不同地方操作的，全部放到这里比较整洁。
                switch (param1.CheckPointType)
                {
                    case eCheckPointType.HideFinish:
                        HideEndCheckPoint();
                        break;
                    case eCheckPointType.HideGO:
                        HideBeginCheckPoint();
                        break;
                    case eCheckPointType.HideLap:
                        HideLapsCheckPoint();
                        break;
                    // ShowFinish clears the start and lap markers before the finish marker, which
                    // appears only when IsLastLap is set.
                    case eCheckPointType.ShowFinish:
                        HideBeginCheckPoint();
                        HideLapsCheckPoint();
                        ShowEndCheckPoint();
                        break;
                    // ShowLap hides the start marker, then shows the current lap's number.
                    case eCheckPointType.ShowLap:
                        HideBeginCheckPoint();
                        ShowLapsCheckPoint();
                        break;
                }
            }
        }
    }
}
