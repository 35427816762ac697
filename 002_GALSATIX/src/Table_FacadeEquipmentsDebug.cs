/*
 * Holds a part's use type and value plus two unlock thresholds, and GetNum returns one of the
 * three depending on a selector.
 */
using UnityEngine;
using LitJson;

public class Table_FacadeEquipmentsDebug : Table_DataBase
{
    public Table_FacadeEquipmentsDebug()
    {

    }

    public int                      _iId { get; set; }							                                            //改造件Id
    public EEconomic_Type           _eUseType { get; set; }							                                        //表现类型
    public int                      _iUseNum { get; set; }							                                        //表现数值
    public int                      _iLockNum1 { get; set; }							                                    //解锁需求数值 1
    public int                      _iLockNum2 { get; set; }							                                    //解锁需求数值 2

    /// <summary>
    /// GetNum(2) returns _iLockNum2, GetNum(1) returns _iLockNum1, and any other value, such as 0
    /// or 3, returns _iUseNum.
    /// </summary>
    public int GetNum(int LockNum)
    {
        if (LockNum == 2)
        {
            return _iLockNum2;
        }
        else if (LockNum == 1)
        {
            return _iLockNum1;
        }

        return _iUseNum;
    }
}
