/*
 * Holds every endurance-match record by ID in _data and grouped by table Type in _typeData.
 * Records come from the Enduro database module in LoadModelDBData, or from server replies through
 * UpdateAll and UpdateOne. A record joins the model through AddData, which its own Update calls
 * when it applies data. The collections are built only in ClearModelData, so it must run before
 * loading or any lookup. GetNextTime and GetOther derive display data from tables.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// 耐力赛模型
/// </summary>
public class StaminaModel : ModelBase
{
    /// <summary>
    /// 每次正确请求更新服务器数据后，该值加1，用于通知列表更新
    /// </summary>
    public int updateId;

    /// <summary>
    /// These collections are null until ClearModelData creates them.
    /// </summary>
    private Dictionary<int, StaminaData> _data;
    private Dictionary<int, List<StaminaData>> _typeData;
    private Dictionary<int, bool> _needSort;

    private List<Table_StaminaMatch> _other;

    private List<int> _pushTimeList;

    public StaminaModel()
    {
        
    }

    public override void CheckFuncNews()
    {
        int finishCount = 0;
        foreach (KeyValuePair<int, StaminaData> kv in _data)
        {
            if (kv.Value.status == EStaminaStatus.Finish)
            {
                ++finishCount;
            }
        }
    }

    public void From(StaminaModel model)
    {
    }
    public override void ClearModelData()
    {
        _data = new Dictionary<int, StaminaData>();
        _typeData = new Dictionary<int, List<StaminaData>>();
        _needSort = new Dictionary<int, bool>();
        _other = new List<Table_StaminaMatch>();
    }

    //第一次初始化数据
    protected override void FirstInitDB()
    {
    }

    public override EModuleDB_Type[] GetLocalNet()
    {
        EModuleDB_Type[] localnet = new EModuleDB_Type[1];
        localnet[0] = EModuleDB_Type.Enduro;
        return localnet;
    }

    public override void InitModelData(bool bIsFresh)
    {
        LoadModelDBData();
    }

    protected override void LoadModelDBData()
    {
        List<ulong> ids = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Enduro);
        if (ids == null)
        {
            return;
        }
        StaminaData data = null;
        for (int i = 0; i < ids.Count; i++)
        {
            int id = (int)ids[i];
            // IDs already in the model are skipped, so loading again does not replace existing
            // records.
            if (_data.ContainsKey(id))
            {
                continue;
            }
            data = new StaminaData(id);
            if (data.LoadFromDB())
            {
                // Delete records are added and removed at once, so they stay out of both
                // collections.
                AddData(data);
                if (data.status == EStaminaStatus.Delete)
                {
                    RemoveData(data);
                }
            }
        }

        CheckFuncNews();
    }

    public override void Reset_Time(int iType)
    {
        
    }

    public override void TimingSave()
    {
       
    }

    public override void UpdateZeroTime()
    {

    }

    public StaminaData GetById(int id)
    {
        if (_data.ContainsKey(id))
        {
            return _data[id];
        }
        return null;
    }

    public List<StaminaData> GetListByType(int type)
    {
        List<StaminaData> list = null;
        // Returns the live list, or null for a type never added, so callers that change it change
        // the model.
        _typeData.TryGetValue(type, out list);

        if (list != null && list.Count > 1)
        {
            bool needSort;
            _needSort.TryGetValue(type, out needSort);
            if (needSort)
            {
                _needSort[type] = false;
            }
        }
        return list;
    }

    public void RemoveData(StaminaData data)
    {
        if (_data.ContainsKey(data.id))
        {
            _data.Remove(data.id);
        }
        List<StaminaData> list = GetListByType(data.tableData.Type);
        if (list == null)
        {
            return;
        }
        // Walks backwards so RemoveAt does not skip the next entry; every entry with the ID is
        // removed.
        int i = list.Count;
        while(i-- > 0)
        {
            if (list[i].id == data.id)
            {
                list.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 添加数据
    /// </summary>
    /// <param name="data"></param>
    public void AddData(StaminaData data)
    {
        // A duplicate ID is ignored, leaving the first record and its type list unchanged.
        if (_data.ContainsKey(data.id))
        {
            return;
        }

        _data.Add(data.id, data);

        if (!_typeData.ContainsKey(data.tableData.Type))
        {
            _typeData.Add(data.tableData.Type, new List<StaminaData>());
        }
        _typeData[data.tableData.Type].Add(data);

        // Each addition marks its type's list as needing a sort.
        if (_needSort.ContainsKey(data.tableData.Type))
        {
            _needSort[data.tableData.Type] = true;
        }
        else
        {
            _needSort.Add(data.tableData.Type, true);
        }
    }

    /// <summary>
    /// 获取到从服务器返回的信息更新和order.get相近
    /// </summary>
    /// <param name="rmg"></param>
    public void UpdateAll(RecvMessage rmg)
    {
        EErrorCode errorCode = (EErrorCode)rmg.GetDataI("ret");

        if (errorCode == EErrorCode.ErrorCode_Success)
        {
            RecvMessage info = rmg.GetDataR("info");
            if (info == null)
            {
                return;
            }
            // Each key under info is a record ID as a string, and each value holds that record's
            // fields.
            Dictionary<string, LitJson.JsonData> datas = info.GetDataX();
            foreach (KeyValuePair<string, LitJson.JsonData> kv in datas)
            {
                LitJson.JsonData data = kv.Value;  
                RecvMessage msg = new RecvMessage(data);
                int id = Utils.ToInt32(kv.Key);
                UpdateOne(id, msg);
            }
            // The update event is posted only after every record in the reply has been applied.
            EventManager.PostEvent(eEventDefine.EventType_StaminaModelUpdate, null);
        }
        else
        {
            UIPublicManager.OpenNetError(null, string.Empty, errorCode.ToString());
        }

        // Incremented after every call, error replies included.
        updateId++;
    }

    /// <summary>
    /// 按id来更新数据
    /// </summary>
    /// <param name="id"></param>
    /// <param name="msg"></param>
    public void UpdateOne(int id, RecvMessage msg)
    {
        StaminaData data = null;
        if (_data.ContainsKey(id))
        {
            data = _data[id];
        }
        else
        {
            // A new record is not added here. Applying the message runs its Update, which calls
            // AddData.
            data = new StaminaData(id);
        }
        data.FromMsg(msg);
    }

    /// <summary>
    /// 消息中自携带ID
    /// </summary>
    /// <param name="msg"></param>
    public void UpdateOne(RecvMessage msg)
    {
        // int.MaxValue marks a message without an id, which is then ignored.
        int id = msg.GetDataI("id", int.MaxValue);
        if (id == int.MaxValue)
        {
            return;
        }
        UpdateOne(id, msg);
    }

    /// <summary>
    /// 获取耐力赛服务器更新时间，这个时间是固定的
    /// </summary>
    /// <returns></returns>
    public int GetNextTime()
    {
        // Built once and cached even when the table row is missing. In that case the list stays
        // empty and every call returns 0.
        if (_pushTimeList == null)
        {
            _pushTimeList = new List<int>();
            Table_Refresh refreshTable = TableInit.Refresh[21];
            if (refreshTable != null)
            {
                string timeStr = refreshTable.sTime;
                string[] ss = timeStr.Split("-".ToCharArray());
                int i = ss.Length;
                while (i-- > 0)
                {
                    _pushTimeList.Add(Utils.ToInt32(ss[i]));
                }
                // Times are sorted ascending, and the first one after the current second of the
                // day is returned. With 3600 and 43200 at 50000 none is later, so it wraps to
                // 3600.
                _pushTimeList.Sort((int a, int b) => a - b);
            }
        }

        int count = _pushTimeList.Count;
        if (count == 0)
        {
            return 0;
        }
        int pushTime = NetTime.GetCurDayseconds();
        for (int i = 0; i < count; i++)
        {
            int time = _pushTimeList[i];
            if (time > pushTime)
            {
                return time;
            }
        }
        return _pushTimeList[0];
    }

    /// <summary>
    /// 暂时固定搜索，搜索可以参加的耐力赛
    /// </summary>
    /// <returns></returns>
    public List<Table_StaminaMatch> GetOther()
    {
        // The same _other list is cleared and refilled on each call, so earlier results change
        // too.
        _other.Clear();

        List<StaminaData> matchList = GetListByType((int)EStaminType.eMatch);
        if (matchList == null)
        {
            return _other;
        }

        if (matchList.Count > 0)
        {
            // The first eMatch record's table Level is the reference, and type-3 table entries
            // with a higher Level are collected.
            int playerLevel = matchList[0].tableData.Level;

            List<Table_StaminaMatch> tableList = TableInit.stainaMatch.GetListByType(3);
            if (tableList == null)
            {
                return _other;
            }

            for (int i = 0, j = tableList.Count; i < j; i++)
            {
                if (playerLevel < tableList[i].Level)
                {
                    _other.Add(tableList[i]);
                }
            }
        }
        return _other;
    }
}
