/*
 * Runs one callback on a repeating schedule, driven by a System.Threading.Timer or by a
 * UnityTimeCount depending on the TimeType given at construction. Each tick goes through
 * CallbackSelector, which calls the supplied handler and counts the call. Once the scheduled count
 * is reached, it releases the underlying timer and raises finishEvent with the item itself. The
 * equality checks let an owner find the item holding a given handler, and Close stops the timer
 * early.
 */
using System;
using System.Threading;
using UnityEngine;

public sealed class TimerSelectorItem
{
    /// <summary>
    /// Converts the delay and interval, given in seconds, to the milliseconds
    /// System.Threading.Timer takes.
    /// </summary>
    private static readonly int mMillionSecondRate = 1000;

    /// <summary>
    /// Each constructor fills exactly one of these two events, so every item has only one handler
    /// kind.
    /// </summary>
    private event DelVoidPara voidParaEvent;
    private event DelObjPara objParaEvent;
    private event DelObjPara finishEvent;
    private System.Threading.Timer mSystemTimerItem;
    private UnityTimeCount mUnityTimeCount;
    private TimeType mTmType;
    private uint mScheduledCount;
    private uint mCurrentCount;
    private float mDelayTime;
    private float mScheduledTime;

    public TimerSelectorItem(DelVoidPara delVoidPara, DelObjPara finishDel, TimeType tmType, uint scheduledCount, float delayTime, float scheduledTime)
    {
        voidParaEvent += delVoidPara;
        finishEvent += finishDel;
        mTmType = tmType;
        mScheduledCount = scheduledCount;
        mDelayTime = delayTime;
        mScheduledTime = scheduledTime;

        // Init runs last because it reads the fields assigned above; a System timer may start
        // ticking as soon as it is created.
        Init(null);
    }

    public TimerSelectorItem(DelObjPara delObjPara, DelObjPara finishDel, object obj, TimeType tmType, uint scheduledCount, float delayTime, float scheduledTime)
    {
        objParaEvent += delObjPara;
        finishEvent += finishDel;
        mTmType = tmType;
        mScheduledCount = scheduledCount;
        mDelayTime = delayTime;
        mScheduledTime = scheduledTime;

        Init(obj);
    }

    private void Init(object obj)
    {
        mCurrentCount = 0;
        switch (mTmType)
        {
            case TimeType.TimeTypeSystem:
                TimerCallback callback = new TimerCallback(CallbackSelector);
                // A delay of 0.5 and an interval of 2 give a first tick after 500 ms and then one
                // every 2000 ms. An interval of 0 gives a single tick. The callback runs on a
                // thread-pool thread rather than Unity's main thread.
                mSystemTimerItem = new System.Threading.Timer(callback, obj, (uint)(mDelayTime * mMillionSecondRate), (uint)(mScheduledTime * mMillionSecondRate));
                break;
            case TimeType.TimeTypeUnity:
                // The obj given here is stored in the UnityTimeCount and handed back to
                // CallbackSelector on each tick.
                mUnityTimeCount = new UnityTimeCount(mDelayTime, mScheduledTime, new DelObjPara(CallbackSelector), obj);
                break;
        }
    }

    public TimeType TmType
    {
        get { return mTmType; }
    }

    public uint ScheduledCount
    {
        get { return mScheduledCount; }
        set
        {
            mScheduledCount = value;
        }
    }

    public uint CurrentCount
    {
        get { return mCurrentCount; }
        set
        {
            mCurrentCount = value;
        }
    }

    public float DelayTime
    {
        get { return mDelayTime; }
    }

    public float ScheduledTime
    {
        get { return mScheduledTime; }
        set { mScheduledTime = value; }
    }

    public bool IsVoidParaMethodInEventList(DelVoidPara delVoidPrara)
    {
        if (voidParaEvent == null)
        {
            return false;
        }

        Delegate[] delArray = voidParaEvent.GetInvocationList();
        if (delArray == null)
        {
            return false;
        }

        foreach (var del in delArray)
        {
            DelVoidPara methodItem = del as DelVoidPara;
            // Delegate equality compares target and method, so a new delegate built from the same
            // method on the same instance matches.
            if (methodItem == delVoidPrara)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsObjParaMethodInEventList(DelObjPara delObjPara)
    {
        if (objParaEvent == null)
        {
            return false;
        }

        Delegate[] delArray = objParaEvent.GetInvocationList();
        if (delArray == null)
        {
            return false;
        }

        foreach (var del in delArray)
        {
            DelObjPara methodItem = del as DelObjPara;
            if (methodItem == delObjPara)
            {
                return true;
            }
        }
        return false;
    }

    private void CallbackSelector(object obj)
    {
        if (voidParaEvent != null)
        {
            voidParaEvent.Invoke();
        }
        else if (objParaEvent != null)
        {
            objParaEvent.Invoke(obj);
        }
        // The counter starts at 0 and is compared after incrementing, so a count of 3 finishes on
        // the third call. A count of 0 is passed by, and the item keeps firing until Close.
        mCurrentCount = mCurrentCount + 1;
        if (mCurrentCount == mScheduledCount)
        {
            Debug.Log("Finished");
            switch (mTmType)
            {
                case TimeType.TimeTypeSystem:
                    ReleaseSystemTimer();
                    break;
                case TimeType.TimeTypeUnity:
                    ReleaseUnityTimeCount();
                    break;
            }

            // Passes this item to the owner so it can find and remove it; the timer has already
            // been released above.
            finishEvent.Invoke(this);
        }   
    }

    /// <summary>
    /// Each release checks for null first, so repeated calls release each timer only once.
    /// </summary>
    public void Close()
    {
        ReleaseSystemTimer();
        ReleaseUnityTimeCount();
    }

    private void ReleaseSystemTimer()
    {
        if (mSystemTimerItem != null)
        {
            mSystemTimerItem.Dispose();
            mSystemTimerItem = null;
        }
    }

    private void ReleaseUnityTimeCount()
    {
        if (mUnityTimeCount != null)
        {
            // Only drops the reference; there is nothing on UnityTimeCount to dispose.
            mUnityTimeCount = null;
        }
    }
}
