/*
 * Holds two table loaders. The constants loader stores T_Constant rows by id, and a type column
 * decides whether column 3 is kept as an int, a float or a string. Its getters convert an
 * EConstant_ID to that id, logging and returning a default when the id is absent. The consume-item
 * loader stores T_ConsumeItem rows by id and can also search them by extra type.
 */
using System;
using System.Collections.Generic;

public class ConstantData_TableLoader : CTextBaseProcessor
{
    Dictionary<int, TableConstantData> m_data = new Dictionary<int, TableConstantData>();

    public ConstantData_TableLoader() { }

    public override string GetTableName()
    {
        return "T_Constant";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        TableConstantData t = new TableConstantData();
        t._iId = pair.Key;
        // Type 0 fills the int field, 1 the float and 2 the string; any other type stores none of
        // them. The getters do not check the type, so reading a float row through
        // GetIntConstantById returns the int field's default.
        t._iDataType = Utils.ToInt32(pair.Value[2].ToString());
        if (t._iDataType == 0)
        {
            t._iIntValue = Utils.ToInt32(pair.Value[3].ToString());
        }
        else if (t._iDataType == 1)
        {
            t._fFloatValue = Utils.ToFloat(pair.Value[3].ToString());
        }
        else if (t._iDataType == 2)
        {
            t._strValue = pair.Value[3].ToString();
        }
        m_data.Add(t._iId, t);
        return t;
    }

    protected override bool checkData(object tmpobj)
    {
        TableConstantData tmp = tmpobj as TableConstantData;
        if (tmp == null)
            return false;

        return true;
    }

    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    public bool Exist(EConstant_ID eid)
    {
        return m_data.ContainsKey((int)eid);
    }

    //获取
    public int GetIntConstantById(EConstant_ID eid)
    {
        TableConstantData t = null;
        if (m_data.TryGetValue((int)eid, out t))
        {
            return t._iIntValue;
        }
        CAppLogPrint.ErrorFormat("T_Constant 不存在Id {0}", (int)eid);
        return 0;
    }

    public float GetFloatConstantById(EConstant_ID eid)
    {
        TableConstantData t = null;
        if (m_data.TryGetValue((int)eid, out t))
        {
            return t._fFloatValue;
        }
        CAppLogPrint.ErrorFormat("T_Constant 不存在Id {0}", (int)eid);
        return 0;
    }

    public string GetStringConstantById(EConstant_ID eid)
    {
        TableConstantData t = null;
        if (m_data.TryGetValue((int)eid, out t))
        {
            return t._strValue;
        }
        CAppLogPrint.ErrorFormat("T_Constant 不存在Id {0}", (int)eid);
        return string.Empty;
    }

    /// <summary>
    /// Parses the string value as '|'-separated ints, so the row must be of type 2 for anything to
    /// come back. A missing id returns a new empty list rather than null.
    /// </summary>
    public List<int> GetListIntConstantById(EConstant_ID eid)
    {
        List<int> emptyList = new List<int>();
        TableConstantData t = null;
        if (m_data.TryGetValue((int)eid, out t))
        {
            return Utils.ToList<int>(t._strValue, '|');
        }
        CAppLogPrint.ErrorFormat("T_Constant 不存在Id {0}", (int)eid);
        return emptyList;
    }

    public Dictionary<T, U> GetMapById<T, U>(EConstant_ID eid)
    {
        TableConstantData t = null;
        if (!m_data.TryGetValue((int)eid, out t))
        {
            CAppLogPrint.ErrorFormat("T_Constant 不存在Id {0}", (int)eid);
            return new Dictionary<T, U>();
        }
        // An empty string is logged with the same missing-id message and also yields an empty
        // dictionary, so both failures look alike in the log.
        if (string.IsNullOrEmpty(t._strValue))
        {
            CAppLogPrint.ErrorFormat("T_Constant 不存在Id {0}", (int)eid);
            return new Dictionary<T, U>();
        }
        // The cast needs Utils.Parse to return exactly a Dictionary<T, U>; any other result type
        // makes it throw InvalidCastException.
        return (Dictionary<T, U>)Utils.Parse(t._strValue, typeof(Dictionary<T, U>));
    }

    public bool IsLevelIdLimitLoadTexture(int levelId)
    {
        // Reads through TableInit.ConstantData rather than this instance. A value like "101|205"
        // makes levelId 205 return true and levelId 300 return false.
        string levelIdsText = TableInit.ConstantData.GetStringConstantById(EConstant_ID.LoadingTexByTableId);
        string[] levelIds = levelIdsText.Split('|');
        for (int i = 0; i < levelIds.Length; i++)
        {
            if (Utils.ToInt32(levelIds[i]) == levelId)
            {
                return true;
            }
        }
        return false;
    }
}

public class ConsumeItemData_TableLoader : CTextBaseProcessor
{
    Dictionary<int, Table_ConsumeItemData> m_data = new Dictionary<int, Table_ConsumeItemData>();

    public ConsumeItemData_TableLoader() { }

    public override string GetTableName()
    {
        return "T_ConsumeItem";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_ConsumeItemData t = new Table_ConsumeItemData();
        t._iId = pair.Key;

        // Columns 3 and 4 go through int.Parse and Convert.ToInt32, which throw FormatException on
        // empty or non-numeric text.
        t._eExtraType = (EUseExtraType)Utils.ToInt32(pair.Value[2].ToString());
        t._iExtraValue = int.Parse(pair.Value[3].ToString());
        t._iUseLimit = Convert.ToInt32(pair.Value[4].ToString());
        m_data.Add(t._iId, t);

        return t;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_ConsumeItemData tmp = tmpobj as Table_ConsumeItemData;
        if (tmp == null)
            return false;

        return true;
    }

    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    public Table_ConsumeItemData this[int id]
    {
        get
        {
            try
            {
                return m_data[id];
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Scans every entry and overwrites the result on each match. With several rows of one type it
    /// returns the last one in dictionary enumeration order, and null when none match.
    /// </summary>
    public Table_ConsumeItemData GetByExtraType(EUseExtraType type)
    {
        Table_ConsumeItemData tmpData = null;
        foreach (KeyValuePair<int, Table_ConsumeItemData> item in m_data)
        {
            if (item.Value._eExtraType == type)
            {
                tmpData = item.Value;
                continue;
            }
        }
        return tmpData;
    }
}
