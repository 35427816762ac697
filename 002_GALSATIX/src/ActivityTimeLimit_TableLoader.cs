/*
 * Loads T_TimeLimitActivity rows into Table_ActivityTimeLimitData by reflection. Each column index
 * up to EActivityTimeLimitData.Max names a public field through the enum, and the cell is parsed
 * to that field's type. Records are keyed by the parsed iTableId and read through the indexer or
 * GetAllData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// 活动数据表
/// </summary>
public class ActivityTimeLimit_TableLoader : CTextBaseProcessor
{
    Dictionary<int, Table_ActivityTimeLimitData> m_data = new Dictionary<int, Table_ActivityTimeLimitData>();

    public override void Close()
    {
        if (this.m_data != null)
        {
            m_data.Clear();
        }
    }

    public override string GetTableName()
    {
        return "T_TimeLimitActivity";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object item = new Table_ActivityTimeLimitData();

        Type tmpType = typeof(Table_ActivityTimeLimitData);
        for (int i = 0, len = (int)EActivityTimeLimitData.Max; i < len; i++)
        {
            // Rows shorter than the enum leave their trailing fields at their defaults.
            if (i >= pair.Value.Count)
            {
                continue;
            }
            string cellText = pair.Value[i].ToString();
            var field = tmpType.GetField(((EActivityTimeLimitData)i).ToString());
            if (field != null)
            {
                field.SetValue(item, Utils.Parse(cellText, field.FieldType));
            }
        }

        var tableItem = item as Table_ActivityTimeLimitData;
        // iTableId is set only if a column's enum name matches it as a public field. Otherwise it
        // keeps its default, and repeated keys throw here.
        m_data.Add(tableItem.iTableId, tableItem);
        return item;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_ActivityTimeLimitData tableitem = tmpobj as Table_ActivityTimeLimitData;

        if (tableitem == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 通过条目id找活动数据
    /// </summary>
    public Table_ActivityTimeLimitData this[int id]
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
    /// 获取所有数据
    /// </summary>
    public Dictionary<int, Table_ActivityTimeLimitData> GetAllData()
    {
        // Returns the live dictionary, not a copy.
        return m_data;
    }
}
