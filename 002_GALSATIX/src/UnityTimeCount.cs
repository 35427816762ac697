/*
 * Holds the delay, the interval and the payload for a Unity-driven timer; CallbackSel passes the
 * stored object to the registered handler.
 */
using UnityEngine;

public class UnityTimeCount
{
    public object m_oObj;
    public float m_fDelayTime;
    public float m_fSingleTime;
    public float m_fStatisticTime;
    public bool m_bDelayFinished;

    public event DelObjPara m_eObjParaEvent;

    public UnityTimeCount(float fDelayTime, float fSingleTime, DelObjPara delObj, object oObj)
    {
        m_fDelayTime = fDelayTime;
        m_fSingleTime = fSingleTime;
        // The running time starts out equal to the interval, and the delay flag starts false.
        m_fStatisticTime = m_fSingleTime;
        m_oObj = oObj;
        m_bDelayFinished = false;
        m_eObjParaEvent += delObj;
    }

    public void CallbackSel()
    {
        m_eObjParaEvent(m_oObj);
    }
}
