/*
 * Tracks free-draw state for one container-shop table entry: how many free draws have been used,
 * when the next free draw becomes available, and an optional open window. Server messages go
 * through OnUpdateData_S, which copies the fields that are present and pushes them into the DB
 * record through InjectDBData. OnInitData_S does the same, then creates the record if LoadFromDB
 * did not find one, and saves. The table id is the record key.
 */
using System.Collections.Generic;

public class ChouJiang : DBObject
{
    public List<AddItemInfo> _chouJiangGet = new List<AddItemInfo>();

    public Table_ContainerShop tableData { get; private set; }
    public int iFreeTimes{ get; private set; }
    public int iNextTime{ get; private set; }
    public bool bCreatDB { get; private set; }
    public string sFT { get; private set; }

    public int iMaxFreeTime
    {
        get
        {
            // Adds one to the table's free count when the player's VIP row names this table as its
            // free container. For example, iMaxFreeTimes 3 with a matching VIP row gives 4.
            return tableData.iMaxFreeTimes + (TableInit.VIP[ModelManager.GetModel<PlayerAttriModel>().GetPlayerVipLevel()].FreeContainerID == tableData.iTableId ? 1 : 0);
        }
    }

    public List<AddItemInfo> ChouJiangGetItem
    {
        get { return _chouJiangGet; }
        // Copies the given items into the existing list instead of replacing it, so code holding
        // _chouJiangGet sees the new contents; a null value throws in the loop.
        set
        {
            _chouJiangGet.Clear();
            foreach (var item in value)
            {
                _chouJiangGet.Add(item);
            }
        }
    }

    public ChouJiang(int iTableId)
    {
        tableData = TableInit.containerShop[iTableId];
        iFreeTimes = 0;
        iNextTime = 0;
        sFT = string.Empty;
    }

    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.Draw;
    }

    public override bool InitDBData()
    {
        iFreeTimes = GetDataI(EDB_ChouJiang.iFreeTimes.ToString());
        iNextTime = GetDataI(EDB_ChouJiang.iNextTime.ToString());
        sFT = GetDataS(EDB_ChouJiang.iFT.ToString());

        return true;
    }

    public override bool InjectDBData()
    {
        UpdateData(EDB_ChouJiang.iFreeTimes.ToString(), iFreeTimes);
        UpdateData(EDB_ChouJiang.iNextTime.ToString(), iNextTime);
        UpdateData(EDB_ChouJiang.iFT.ToString(), sFT);

        return true;
    }

    public bool LoadFromDB()
    {
        if (tableData == null)
            return false;

        // bCreatDB records whether a record for this table id was found, and that decides whether
        // OnInitData_S has to create one.
        bCreatDB = LoaderDBData((ulong)tableData.iTableId);
        return bCreatDB;
    }

    public bool CreateDB()
    {
        bCreatDB = CreateDBData((ulong)tableData.iTableId);
        return bCreatDB;
    }

    public void OnInitData_S(RecvMessage mes)
    {
        OnUpdateData_S(mes);

        // Creates the record only when none was loaded, so the same key is not created twice;
        // SaveData then persists the values just injected.
        if (!bCreatDB)
            CreateDB();

        SaveData();
    }

    //更新抽奖时间等
    public void OnUpdateData_S(RecvMessage mes)
    {
        int id = mes.GetDataI("Id");
        // The message id replaces the table row, so the object can be re-pointed at another shop
        // entry.
        tableData = TableInit.containerShop[id];
        if (mes.ContainsKey("iFreeTimes"))
            iFreeTimes = mes.GetDataI("iFreeTimes");
        if (mes.ContainsKey("iNextTime"))
        {
            int iTime = mes.GetDataI("iNextTime");
            // The next free time only moves forward: a stored 120 stays 120 when the message holds
            // 90, while 150 replaces it. Fields missing from the message keep their current
            // values.
            iNextTime = iTime > iNextTime ? iTime : iNextTime;
        }
        if (mes.ContainsKey("iFT"))
            sFT = mes.GetDataS("iFT");

        // Writes into the DB record without saving it; OnInitData_S follows this with SaveData.
        InjectDBData();
    }

    //获取剩馀免费抽奖次数
    public int GetFreeCountLeft()
    {
        // Uses the table's base count, without the VIP bonus in iMaxFreeTime. For example, base 3
        // with 1 used returns 2, and the result goes negative if more than the base were used.
        return tableData.iMaxFreeTimes - iFreeTimes;
    }

    //获取是否冷却时间已经过
    public bool GetFreeState()
    {
        // The free draw is available only once the stored time is strictly before the network
        // time; equal values still count as cooling down.
        if (iNextTime < (long)NetTime.uNetTime)
        {
            return true;
        }
        return false;
    }

    public void SetCreatDBState(bool State)
    {
        bCreatDB = State;
    }

    public bool GetOpenState()
    {
        // sFT holds two times separated by '|'. An empty string, or any other number of parts,
        // means there is no window, so the entry counts as open.
        if (string.IsNullOrEmpty(sFT))
            return true;
        string[] sTime = sFT.Split('|');
        if (sTime == null)
            return true;
        if(sTime.Length != 2)
            return true;

        // Both bounds are exclusive: with "100|200", time 150 is open while 100 and 200 are not.
        if (Utils.ToUInt32(sTime[1]) > NetTime.uNetTime && Utils.ToUInt32(sTime[0]) < NetTime.uNetTime)
            return true;
        
        return false;
    }
}
