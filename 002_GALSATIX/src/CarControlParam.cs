/*
 * Event payloads posted on EventType_CarRacing: CarControlParam carries a car number, action type,
 * begin and end flags and a value, while CarEventParam carries a type, a begin flag and whether
 * the event is one-shot.
 */
using UnityEngine;

public class CarControlParam : EventManager.EventParamInterface
{
    public int _icarNum;
    public ECarControlType _eType;
    /// <summary>
    /// 按键动作开始或者摇杆数据更改
    /// </summary>
    public bool _bActionBegin;
    /// <summary>
    /// 按键动作结束或者摇杆归零
    /// </summary>
    public bool _bActionEnd;
    public float _fValue;
}
public class CarEventParam : EventManager.EventParamInterface
{
    public int _icarNum;

    public ECarControlType _eType;
    public bool begin;
    public bool once = true;
}
