/*
 * Holds each module's records in memory and tracks which of them must be written to the local
 * file. Each record is a field dictionary stored under a 'type|id' key. m_modulelist lists the ids
 * of each type, and m_operate holds at most one pending Add, Mod or Del per key. InitDB fills the
 * store from the file, and UpdateNetData replaces a module's records with a server list. TimingDB
 * turns pending operations into 'key,fields' lines, or 'key,' for deletions, and appends them
 * through DBBase.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LitJson;

public class DBManger : Singleton<DBManger>
{
    enum DBOperateType
    {
        DBOperateType_Del,
        DBOperateType_Mod,
        DBOperateType_Add,
    };

    /// <summary>
    /// Maps a record key such as '3|42' to its fields. GetDBdata and CreateDB hand out these
    /// dictionaries themselves, so edits made by callers change the stored record.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> m_data = new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// One pending operation per record key, consumed and cleared by TimingDB.
    /// </summary>
    private Dictionary<string, DBOperateType> m_operate = new Dictionary<string, DBOperateType>();
    private Dictionary<EModuleDB_Type, List<ulong>> m_modulelist = new Dictionary<EModuleDB_Type, List<ulong>>();

    /// <summary>
    /// File lines built by delDB and modDB, filled and emptied within a single TimingDB call.
    /// </summary>
    private List<string> m_operateDel = new List<string>();
    private List<string> m_operateMod = new List<string>();

    private string makingkey(EModuleDB_Type moduleType, ulong key)
    {
        // Type value 3 and key 42 give '3|42'.
        int i = (int)moduleType;
        string strkey = i.ToString() + "|" + key.ToString();
        return strkey;
    }

    private EModuleDB_Type GetModuleTypeByKey(string key, ref ulong ulkey)
    {
        int index = key.IndexOf('|');
        string moduletype = key.Substring(0, index);
        string strkey = key.Substring(index + 1);

        ulkey = Convert.ToUInt64(strkey);
        EModuleDB_Type t = (EModuleDB_Type)Convert.ToInt32(moduletype);
        // A type outside 0 to EModuleTypeDB_Max - 1 is reported as EModuleTypeDB_Max, with ulkey
        // still set.
        if ((int)t < 0 || (int)t >= (int)EModuleDB_Type.EModuleTypeDB_Max)
        {
            return EModuleDB_Type.EModuleTypeDB_Max;
        }
        return t;
    }

    // dbkey:dbvalue^dbkey:dbvalue^dbkey:dbvalue^
    private Dictionary<string, string> splitString(string data)
    {
        Dictionary<string, string> table = new Dictionary<string, string>();

        // 'hp:10^lv:2' gives hp=10 and lv=2; only the first colon in an entry splits it, so a
        // value may hold further colons.
        string[] entries = data.Split('^');

        foreach (string entry in entries)
        {
            int colonIndex = entry.IndexOf(':');
            // Any entry with no colon or an empty key empties the whole table. That includes the
            // single empty entry of an empty string and the one left by a trailing '^'.
            if (colonIndex <= 0)
            {
                table.Clear();
                return table;
            }

            string dbkey = entry.Substring(0, colonIndex);
            string dbvalue = entry.Substring(colonIndex + 1);

            table.Add(dbkey, dbvalue);
        }
        return table;
    }

    private string makingstring(Dictionary<string, string> table)
    {
        // Inverse of splitString: entries are joined by '^' with no trailing separator, and an
        // empty table gives an empty string.
        string result = string.Empty;
        foreach (KeyValuePair<string, string> pair in table)
        {
            string entry = pair.Key + ":" + pair.Value;
            if (result != string.Empty)
            {
                result += "^";
            }
            result += entry;
        }
        return result;
    }

    // key,dbkey:dbvalue^dbkey:dbvalue^dbkey:dbvalue^
    public bool InitDB(Dictionary<string, string> info)
    {
        foreach (KeyValuePair<string, string> pair in info)
        {
            Dictionary<string, string> table = splitString(pair.Value);
            // Stops at the first key already loaded and returns false; records added before it
            // stay in the store.
            if (m_data.ContainsKey(pair.Key))
            {
                return false;
            }

            ulong key = 0;
            EModuleDB_Type moduleType = GetModuleTypeByKey(pair.Key, ref key);

            // A Chat record whose fields did not parse is logged and skipped, so it stays out of
            // m_data and the id lists.
            if (moduleType == EModuleDB_Type.Chat && table.Count == 0)
            {
                CAppLogPrint.ErrorFormat("ERROR----{0}", pair.Value);
                continue;
            }

            m_data.Add(pair.Key, table);
            if (m_modulelist.ContainsKey(moduleType))
            {
                if (!m_modulelist[moduleType].Contains(key))
                {
                    m_modulelist[moduleType].Add(key);
                }
            }
            else
            {
                List<ulong> list = new List<ulong>();
                list.Add(key);
                m_modulelist.Add(moduleType, list);
            }
        }

        return true;
    }

    public string GetNetData(EModuleDB_Type moduleType, List<string> listRemove)
    {
        string result = string.Empty;

        // The stored id list itself is sorted, so later GetModuleList callers also see ascending
        // ids.
        List<ulong> list = GetModuleList(moduleType);
        if (list == null)
        {
            return string.Empty;
        }

        list.Sort();    // 升序排列

        foreach (ulong id in list)
        {
            string strkey = makingkey(moduleType, id);
            // If any listed id has no record, the whole result is an empty string.
            if (!m_data.ContainsKey(strkey))
            {
                return string.Empty;
            }

            Dictionary<string, string> record = m_data[strkey];

            // add the id key and its value
            record.Add("Id", id.ToString());
            record = Utils.SortDictionary(record);

            if (listRemove != null)
            {
                foreach (string key in listRemove)
                {
                    if (record.ContainsKey(key))
                    {
                        record.Remove(key);
                    }
                }
            }

            string recordJson = JsonMapper.ToJson(record);
            // remove the id key and its value
            m_data[strkey].Remove("Id");
            // Records are joined into a JSON array: ids 1 and 2 give '[{...},{...}]'.
            if (result == string.Empty)
            {
                result = "[" + recordJson;
            }
            else
            {
                result = result + "," + recordJson;
            }
        }
        result += "]";
        return result;
    }


    public bool UpdateNetData(EModuleDB_Type moduleType, String netData, int iFrom)
    {
        RecvMessage recvmessage = new RecvMessage(netData);

        List<Dictionary<string, string>> list = recvmessage.GetDBObject();

        // After the type's entry is removed from m_modulelist below, this reference still holds
        // the ids known before this sync; the deletion step compares against it.
        List<ulong> moduleModelList = GetModuleList(moduleType);
        if (moduleModelList != null)
        {
            string strKey = string.Empty;
            // Every local record of this type, and its pending operation, is dropped before the
            // server list is applied.
            foreach (ulong id in moduleModelList)
            {
                strKey = makingkey(moduleType, id);
                if (m_data.ContainsKey(strKey))
                {
                    m_data.Remove(strKey);
                }

                if (m_operate.ContainsKey(strKey))
                {
                    m_operate.Remove(strKey);
                }
            }
        }

        if (m_modulelist.ContainsKey(moduleType))
        {
            m_modulelist.Remove(moduleType);
        }

        List<ulong> newIdList = new List<ulong>();

        foreach (Dictionary<string, string> target in list)
        {
            // Server records without an Id are ignored.
            if (!target.ContainsKey("Id"))
            {
                continue;
            }

            ulong id = Utils.ToULong(target["Id"]);
            newIdList.Add(id);
            // The Id is kept only in the record key, never among the fields.
            target.Remove("Id");

            string strkey = makingkey(moduleType, id);

            // New records are queued as Add. A key still present, such as a second server record
            // with the same Id, has its fields merged and is queued as Mod.
            if (!m_data.ContainsKey(strkey))
            {
                m_data.Add(strkey, target);
                m_operate[strkey] = DBOperateType.DBOperateType_Add;
                if (m_modulelist.ContainsKey(moduleType))
                {
                    if (!m_modulelist[moduleType].Contains(id))
                    {
                        m_modulelist[moduleType].Add(id);
                    }
                }
                else
                {
                    List<ulong> _list = new List<ulong>();
                    _list.Add(id);
                    m_modulelist.Add(moduleType, _list);
                }
            }
            else
            {
                Dictionary<string, string> listKeyValue = m_data[strkey];
                foreach (KeyValuePair<string, string> pair in target)
                {
                    listKeyValue[pair.Key] = pair.Value;
                }

                if (m_operate.ContainsKey(strkey))
                {
                    m_operate[strkey] = DBOperateType.DBOperateType_Mod;
                }
                else
                {
                    m_operate.Add(strkey, DBOperateType.DBOperateType_Mod);
                }
            }
        }

        // Ids listed before this sync but missing from the server list are queued for deletion.
        if (CheckNetData(moduleType) && moduleModelList != null)
        {
            // 获得oldIdList和newIdList的差集
            IEnumerable<ulong> exceptList = moduleModelList.Except(newIdList);
            foreach (ulong exceptId in exceptList)
            {
                m_operate[makingkey(moduleType, exceptId)] = DBOperateType.DBOperateType_Del;
            }
        }

        return true;
    }

    /// <summary>
    /// Only Item and Friend queue deletions for ids the server no longer lists; other types only
    /// drop them from memory.
    /// </summary>
    public bool CheckNetData(EModuleDB_Type moduleType)
    {
        switch (moduleType)
        {
            case EModuleDB_Type.Item:
                return true;
            case EModuleDB_Type.Friend:
                return true;
            default:
                return false;
        }
    }

    public String LocalDataSign()
    {
        if (m_data.Count == 0)
        {
            return string.Empty;
        }

        Dictionary<string, string> localdata = new Dictionary<string, string>();
        // Walks every type value from Item up to EModuleTypeDB_Max, skips those isNeedUpdate
        // rejects, and maps each type name to the sign of its GetNetData JSON.
        for (EModuleDB_Type i = EModuleDB_Type.Item; i < EModuleDB_Type.EModuleTypeDB_Max; ++i)
        {
            if (!isNeedUpdate(i))
            {
                continue;
            }

            if (i == EModuleDB_Type.Item)
            {
                localdata.Add("Item", Utils.MakeSign(GetNetData(i, null)));
            }
            else
            {
                localdata.Add(i.ToString(), Utils.MakeSign(GetNetData(i, null)));
            }
        }

        return LitJson.JsonMapper.ToJson(localdata);
    }

    // 落盘 存储数据到本地
    public bool TimingDB()
    {
        // Add and Mod both write the whole current record, because the file format has no separate
        // add line.
        foreach (KeyValuePair<string, DBOperateType> operation in m_operate)
        {
            switch (operation.Value)
            {
                case DBOperateType.DBOperateType_Add:
                case DBOperateType.DBOperateType_Mod:
                    modDB(operation.Key);
                    break;
                case DBOperateType.DBOperateType_Del:
                    delDB(operation.Key);
                    break;
            }
        }

        updateDB();
        m_operate.Clear();
        return true;
    }

    public List<ulong> GetModuleList(EModuleDB_Type moduleType)
    {
        if (m_modulelist.ContainsKey(moduleType))
        {
            return m_modulelist[moduleType];
        }

        return null;
    }

    public bool GetDBdata(EModuleDB_Type moduleType, ulong key, ref Dictionary<string, string> db)
    {
        string strkey = makingkey(moduleType, key);
        if (!m_data.ContainsKey(strkey))
        {
            return false;
        }

        // Hands out the stored dictionary itself, so the caller's edits change the record
        // directly.
        db = m_data[strkey];
        return true;
    }

    /// <summary>
    /// 获取根据dbkey来区分的字符串数据
    /// </summary>
    public string GetDBdataByDBkey(EModuleDB_Type moduleType, ulong key, string strDBKey)
    {
        string strkey = makingkey(moduleType, key);

        // Returns an empty string when either the record or the field is missing.
        return (m_data.ContainsKey(strkey)) && (m_data[strkey].ContainsKey(strDBKey)) ? m_data[strkey][strDBKey] : string.Empty;
    }

    public bool RemoveDB(EModuleDB_Type moduleType, ulong key)
    {
        string strkey = makingkey(moduleType, key);
        if (!m_data.ContainsKey(strkey))
        {
            return false;
        }

        m_data.Remove(strkey);

        if (m_modulelist.ContainsKey(moduleType))
        {
            m_modulelist[moduleType].Remove(key);
        }

        // A pending Add or Mod becomes Del, so the next TimingDB writes an empty-value line and
        // InitFile drops the key on reload.
        if (m_operate.ContainsKey(strkey))
        {
            m_operate[strkey] = DBOperateType.DBOperateType_Del;
        }
        else
        {
            m_operate.Add(strkey, DBOperateType.DBOperateType_Del);
        }

        return true;
    }

    public bool CreateDB(EModuleDB_Type moduleType, ulong key, ref Dictionary<string, string> db)
    {
        string strkey = makingkey(moduleType, key);
        if (m_data.ContainsKey(strkey))
        {
            return false;
        }

        Dictionary<string, string> data = new Dictionary<string, string>();
        m_data.Add(strkey, data);
        // A pending operation for this key, such as a Del, is replaced by Add.
        m_operate[strkey] = DBOperateType.DBOperateType_Add;
        // The caller fills this empty dictionary, which is the stored record.
        db = data;

        if (m_modulelist.ContainsKey(moduleType))
        {
            if (!m_modulelist[moduleType].Contains(key))
            {
                m_modulelist[moduleType].Add(key);
            }
        }
        else
        {
            List<ulong> list = new List<ulong>();
            list.Add(key);
            m_modulelist.Add(moduleType, list);
        }

        return true;
    }

    public bool UpdateModule(EModuleDB_Type moduleType, ulong key)
    {
        string strkey = makingkey(moduleType, key);
        if (!m_data.ContainsKey(strkey))
        {
            return false;
        }

        // An existing Add or Mod is kept, since both make TimingDB write the full current record.
        if (m_operate.ContainsKey(strkey))
        {

            return true;
        }
        else
        {
            m_operate.Add(strkey, DBOperateType.DBOperateType_Mod);
        }

        return true;
    }

    //回退到商店界面时清理数据（为解决打折特惠升级问题）
    public bool RemoveDBData(EModuleDB_Type eType)
    {
        List<ulong> Playerlist = null;
        if (m_modulelist.TryGetValue(eType, out Playerlist) == false)
        {
            return true;
        }

        if (Playerlist == null)
        {
            return true;
        }

        // RemoveDB also drops each id from m_modulelist, so a copy of the list is iterated here.
        foreach (var iter in Playerlist.ToList())
        {
            RemoveDB(eType, iter);
        } 

        return true;
    }

    public void Clear()
    {
        m_data.Clear();
        m_operate.Clear();
        m_modulelist.Clear();

        m_operateDel.Clear();
        m_operateMod.Clear();
    }

    private void delDB(string key)
    {
        // '3|42' becomes '3|42,', an empty value that InitFile treats as a deletion.
        key += ",";
        m_operateDel.Add(key);
    }

    private void modDB(string key)
    {
        // Builds 'type|id,field:value^...', for example '3|42,hp:10^lv:2'.
        Dictionary<string, string> localdictionary = m_data[key];
        string str = makingstring(localdictionary);

        key = key + "," + str;
        m_operateMod.Add(key);
    }

    private void updateDB()
    {
        int n = m_operateMod.Count + m_operateDel.Count;
        if (n == 0)
        {
            return;
        }

        string[] data = new string[n];

        // n now serves as the offset where modification lines start, after all deletion lines.
        n = m_operateDel.Count;
        for (int i = 0; i < m_operateDel.Count; ++i)
        {
            data[i] = m_operateDel[i];
        }

        for (int i = 0; i < m_operateMod.Count; ++i)
        {
            data[i + n] = m_operateMod[i];
        }

        DBBase.Instance.UpdateFile(data);

        m_operateDel.Clear();
        m_operateMod.Clear();
    }

    private bool isNeedUpdate(EModuleDB_Type moduleType)
    {
        // CupMatch and CupRank are left out of LocalDataSign.
        switch (moduleType)
        {
            case EModuleDB_Type.CupMatch:
            case EModuleDB_Type.CupRank:
                return false;
            default:
                return true;
        }
    }
}
