/*
 * Holds one container position's state, mirrored between server messages and a local DB record
 * keyed by the position table id. Server updates go through InitData_S, which applies the fields
 * in the message, creates the record on first use and saves it. LoadFromDB uses its success result
 * to mark the record as created. status follows the encoding in its doc comment, and callers read
 * values above 2 as countdown timestamps.
 */
using UnityEngine;

public class GameContainer : DBObject
{
    public GameContainer(int iTableId)
    {
        // The row comes from TableInit.containerPosition; status stays -1 until data arrives.
        tableData = TableInit.containerPosition[iTableId];
        iExistTime = 0;
        iItemId = 0;
        status = -1;
    }

    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.Container;
    }

    public override bool InitDBData()
    {
        int ITableId = GetDataI("ITableId");
        iExistTime = GetDataUI("ExistTime");
        iItemId = GetDataI("ItemId");
        status = GetDataI("State");
        startTime = GetDataI("StartTime");
        return true;
    }

    public override bool InjectDBData()
    {
        UpdateData("ITableId", tableData.iTableId);
        UpdateData("ExistTime", iExistTime);
        UpdateData("ItemId", iItemId);
        UpdateData("State", status);
        UpdateData("StartTime", startTime);
        return true;
    }

    public bool LoadFromDB()
    {
        // The load result also sets isCreateDB, so SaveDB works after a successful load.
        isCreateDB = this.LoaderDBData((ulong)tableData.iTableId);
        return isCreateDB;
    }

    public Table_ContainerPosition tableData { get; private set; }
    /// <summary>
    /// 宝箱存在的截止时间
    /// </summary>
    public uint iExistTime { get; private set; }
    /// <summary>
    /// 开箱物品Id，为0则为空..-1为待补充界面状态后服务器未同步数据
    /// </summary>
    public int iItemId { get; private set; }
    /// <summary>
    /// 宝箱 0为空 1为上锁 
    /// 2为待领取。
    /// 超过2后表为开启倒计时的时间戳
    /// </summary>
    public int status { get; private set; }
    /// <summary>
    /// 数据是否已创建
    /// </summary>
    public bool isCreateDB { get; private set; }
    /// <summary>
    /// 开箱计时
    /// </summary>
    public int startTime { get; private set; }

    public void SetEmpty()
    {
        status = 0;
    }

    public void InitData_S(RecvMessage mes)
    {
        // On first sync, the SaveDB inside UpdateData_S returns false because no record exists
        // yet; the SaveDB below writes after CreateDB.
        UpdateData_S(mes);

        if (!isCreateDB)
        {
            CreateDB();
        }

        SaveDB();
    }

    public bool CreateDB()
    {
        isCreateDB = CreateDBData((ulong)tableData.iTableId);
        return isCreateDB;
    }

    /// <summary>
    /// Returns false and does nothing until the record exists; otherwise it injects the fields,
    /// saves and calls DBManger.TimingDB.
    /// </summary>
    public bool SaveDB()
    {
        if (!isCreateDB)
        {
            return false;
        }

        InjectDBData();
        SaveData();
        Singleton<DBManger>.Instance.TimingDB();

        return true;
    }

    public void UpdateData_S(RecvMessage mes)
    {
        // A field missing from the message keeps its current value.
        if (mes.ContainsKey("ExistTime"))
        {
            iExistTime = mes.GetDataUI("ExistTime");
        }

        if (mes.ContainsKey("ItemId"))
        {
            iItemId = mes.GetDataI("ItemId");
        }

        if (mes.ContainsKey("State"))
        {
            status = mes.GetDataI("State");
        }
       
        if (mes.ContainsKey("StartTime"))
        {
            startTime = mes.GetDataI("StartTime");
        }

        SaveDB();
    }

    public void SetCreatDBState(bool state)
    {
        isCreateDB = state;
    }

    public void LockContainer()
    {
        // Only a container with a deadline set moves to status 1.
        if (iExistTime > 0)
        {
            status = 1;
        }
    }

    public bool GetIsCountingDown()
    {
        // The countdown counts as running once startTime is set and net time has reached it.
        if (startTime <= 0)
            return false;

        return (long)NetTime.uNetTime >= startTime;
    }
}
