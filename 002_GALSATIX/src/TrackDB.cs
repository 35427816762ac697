/*
 * Holds two counters for a DBObject record of type SceneChallengeDB. InitDBData reads them from
 * stored data by key and InjectDBData writes them back. ResetZero clears only the buy count and
 * leaves iEnterCount unchanged.
 */
using UnityEngine;

/// <summary>
/// 挖沙-标记挑战次数
/// </summary>
public sealed class TrackDB : DBObject
{
    public int iEnterCount;
    public int iEnterBuyCount;

    public TrackDB()
    {
        iEnterCount = 0;
        iEnterBuyCount = 0;
    }

    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.SceneChallengeDB;
    }

    public override bool InitDBData()
    {
        // The keys are the EDB_TrackDB member names produced by ToString, so renaming a member
        // changes which stored entry is read and written.
        iEnterCount = GetDataI(EDB_TrackDB.Enter_Count.ToString());
        iEnterBuyCount = GetDataI(EDB_TrackDB.Enter_BuyCount.ToString());
        return true;
    }

    public override bool InjectDBData()
    {
        UpdateData(EDB_TrackDB.Enter_Count.ToString(), iEnterCount);
        UpdateData(EDB_TrackDB.Enter_BuyCount.ToString(), iEnterBuyCount);
        return true;
    }

    public bool CreateDB()
    {
        CreateDBData(0);
        return true;
    }

    public bool LoadFromDB(ulong id)
    {
        // The result of LoaderDBData is passed through: false on failure, true otherwise.
        if (!LoaderDBData(id))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 每日零点重置
    /// </summary>
    public void ResetZero()
    {
        iEnterBuyCount = 0;
    }
}
