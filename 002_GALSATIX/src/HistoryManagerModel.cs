/*
 * Holds the in-memory history lists per EHistoryType and the named parameter sets (SetParam) saved
 * in the local SetParam DB module. History records arrive from HistoryManagerControl or
 * AddGoldExchangeHistory and are inserted at the front of their list, while Sort orders the
 * gold-exchange list by diamonds spent. No method here writes history to the DB, and
 * UpdateZeroTime empties the gold list each day. Parameter sets are loaded by name in
 * LoadModelDBData, handed out as new SetParam objects by GetSetParam and written back through
 * SaveSetParamData. ClearModelData must run before InitModelData, which fills the dictionaries it
 * creates.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 历史记录数据
/// </summary>
public class HistoryManagerModel : ModelBase
{
    /// <summary>
    /// Parameter sets keyed by setName; the first record loaded for a name wins.
    /// </summary>
    private Dictionary<string, SetParam> dicSetParam;

    //根据历史记录类型存储历史记录
    private Dictionary<EHistoryType, List<HistoryBaseInfo>> dicHistoryList;
    public HistoryManagerModel()
    { }

    public override EModuleDB_Type[] GetLocalNet()
    {
        return new EModuleDB_Type[] { EModuleDB_Type.SetParam };
    }

    public override void InitModelData(bool bIsFresh)
    {
        for (int i = 0; i < (int)EHistoryType.Max; i++)
        {
            // One list per type below Max; Add throws if the lists already exist.
            dicHistoryList.Add((EHistoryType)i, new List<HistoryBaseInfo>());
        }
        // The DB is read whether or not bIsFresh is set.
        LoadModelDBData();
    }

    public override void ClearModelData()
    {
        dicSetParam = new Dictionary<string, SetParam>();
        dicHistoryList = new Dictionary<EHistoryType, List<HistoryBaseInfo>>();
    }

    protected override void FirstInitDB()
    { }

    protected override void LoadModelDBData()
    {
        List<ulong> listId = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.SetParam);
        if (listId != null)
        {
            SetParam data = null;
            foreach (ulong ulId in listId)
            {
                data = new SetParam();
                data.LoadFromDB(ulId);
                // A duplicate name from the DB is skipped, keeping the earlier record.
                if (!dicSetParam.ContainsKey(data.setName))
                {
                    dicSetParam.Add(data.setName, data);
                }
            }
        }
    }

    public override void Reset_Time(int iType)
    { }

    public override void TimingSave()
    { }

    /// <summary>
    /// 获取历史记录
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public T GetHistory<T>(EHistoryType type, int index) where T : HistoryBaseInfo
    {
        if (!dicHistoryList.ContainsKey(type))
        {
            return null;
        }
        List<HistoryBaseInfo> list = dicHistoryList[type];
        // An index at or past Count returns null, as does a record of a class other than T, since
        // the as cast yields null.
        if (list.Count <= index)
        {
            return null;
        }
        return list[index] as T;
    }
    /// <summary>
    /// 添加历史记录
    /// </summary>
    /// <param name="info"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public bool AddHistory(HistoryBaseInfo info, int index)
    {
        // Inserting at index 0 keeps the newest record first; info.eHistoryType must have a list.
        dicHistoryList[info.eHistoryType].Insert(0, info);
        return true;
    }
    /// <summary>
    /// 获取指定历史记录的数量
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetHistoryCount(EHistoryType type)
    {
        if (!dicHistoryList.ContainsKey(type))
        {
            return 0;
        }
        return dicHistoryList[type].Count;
    }

    public void AddGoldExchangeHistory(int diamond, int gold, int times = 1)
    {
        List<HistoryBaseInfo> list = dicHistoryList[EHistoryType.GoldExchange];
        // Adds times identical records; times 3 puts three new records at the front.
        for (int i = 0; i < times; i++)
        {
            GoldExchangeInfo info = new GoldExchangeInfo();
            info.hasRead = false;
            info.InitData_C(diamond, gold);
            AddHistory(info, info.iUseDiamond);
        }
    }

    public List<HistoryBaseInfo> GetNewGoldExchangeHis(int count)
    {
        List<HistoryBaseInfo> newlist = new List<HistoryBaseInfo>();
        List<HistoryBaseInfo> list = dicHistoryList[EHistoryType.GoldExchange];
        // Takes the first count records, the newest unless Sort has run, and removes them from the
        // model; count must not exceed the list size.
        for (int i = 0; i < count; i++)
        {
            newlist.Add(list[i]);
        }
        list.RemoveRange(0, count);
        return newlist;
    }
    public void InsertGoldExchangeHis(HistoryBaseInfo info)
    {        
            // Puts a record back at the front, such as one taken by GetNewGoldExchangeHis.
            dicHistoryList[EHistoryType.GoldExchange].Insert(0, info);
    }
    /// <summary>
    /// 清除数据
    /// </summary>
    /// <param name="type"></param>
    public void ClearData(EHistoryType type)
    {
        if (dicHistoryList.ContainsKey(type))
        {
            dicHistoryList[type].Clear();
        }
    }
    /// <summary>
    /// 排序
    /// </summary>
    /// <param name="type"></param>
    public void Sort(EHistoryType type)
    {
        if (!dicHistoryList.ContainsKey(type))
        {
            return ;
        }
        List<HistoryBaseInfo> list = dicHistoryList[type];
        if (list == null || list.Count <= 1)
        {
            return;
        }
        // The comparer casts both items to GoldExchangeInfo, so only lists of that class can be
        // sorted; the order is descending by iUseDiamond, e.g. 5, 20, 10 becomes 20, 10, 5.
        list.Sort((t1, t2) => { return (t2 as GoldExchangeInfo).iUseDiamond.CompareTo((t1 as GoldExchangeInfo).iUseDiamond); });

    }



    public override void UpdateZeroTime()
    {
        base.UpdateZeroTime();
        // Gold exchange history is kept for the current day only.
        this.ClearData(EHistoryType.GoldExchange);
    }
    /// <summary>
    /// 获得所有参数名
    /// </summary>
    /// <returns></returns>
    public List<string> GetAllSetParam()
    {
        List<string> list = new List<string>();
        foreach (KeyValuePair<string, SetParam> pair in dicSetParam)
        {
            list.Add(pair.Key);
        }
        return list;
    }
	/// <summary>
    /// 获得参数
    /// </summary>
    /// <param name="name">参数名</param>
    /// <returns>设置好的参数</returns>
    public SetParam GetSetParam(string name)
    {
        if (dicSetParam.ContainsKey(name))
        {
            // Returns a new SetParam holding the name and GetCurrent() rather than the stored
            // object; an unknown name gives null.
            return new SetParam() { setName = dicSetParam[name].setName, dic_Current = dicSetParam[name].GetCurrent() };
        }
        return null;
    }
	/// <summary>
    /// 保存参数
    /// </summary>
    /// <param name="name"></param>
    /// <param name="dict"></param>
    public void SaveSetParamData(string name, Dictionary<string, float> dict)
    {
        // An existing name updates its stored record in place; a new name creates a new record.
        if (dicSetParam.ContainsKey(name))
        {
            SetParam existing = dicSetParam[name];
            existing.SetCurrent(dict);
            existing.InjectDBData();
            existing.SaveData();
            return;
        }
        SetParam data = new SetParam();
        // CreateDB runs before the name and values are filled in, and the record joins dicSetParam
        // only after SaveData.
        data.CreateDB();
        data.setName = name;
        data.SetCurrent(dict);
        data.InjectDBData();
        data.SaveData();
        dicSetParam.Add(data.setName, data);
    }
}
