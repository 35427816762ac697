/*
 * Loads T_MobileType rows keyed by ID and answers two questions: whether a device's GPU name
 * matches a configured entry, and which frame level that entry gives. A row matches when the
 * queried name contains the row's GPUName. Rows with an empty GPUName are ignored, and the first
 * match in dictionary enumeration order wins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 手机型号类
/// </summary>
public class MobileType_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_MobileType> m_data = new Dictionary<int, Table_MobileType>();

    public override string GetTableName()
    {
        return "T_MobileType";
    }
    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_MobileType tmpData = new Table_MobileType();
        tmpData.ID = pair.Key;
        tmpData.MobileType = pair.Value[1].ToString();
        tmpData.GPUName = pair.Value[2].ToString();
        tmpData.FrameLevel = Utils.ToInt32(pair.Value[3].ToString());

        m_data.Add(tmpData.ID, tmpData);
        return tmpData;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_MobileType d = tmpobj as Table_MobileType;
        if (d == null)
            return false;
        return true;
    }

    public override void Close()
    {
        if (m_data != null)
            m_data.Clear();
    }
    /// <summary>
    /// 索引器,访问表位置
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Table_MobileType this[int index]
    {
        get
        {
            try
            {
                return m_data[index];
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Returns the live dictionary, so changes made by the caller affect every later lookup, and
    /// Close empties the same instance.
    /// </summary>
    public Dictionary<int, Table_MobileType> GetAllData()
    {
        return m_data;
    }

    public bool ExistGpuName(string gpuName)
    {
        if (m_data != null
            && m_data.Count > 0
            && string.IsNullOrEmpty(gpuName) == false)
        {
            foreach (var kvp in m_data)
            {
                if (string.IsNullOrEmpty(kvp.Value.GPUName))
                    continue;

                // A query of "ABC 500 Pro" matches a row whose GPUName is "ABC 500". A shorter
                // entry such as "ABC" would match too, so with overlapping entries the result
                // depends on enumeration order.
                if (gpuName.Contains(kvp.Value.GPUName))
                    return true;
            }
        }
        return false;
    }

    public int GetFrameLevel(string gpuName)
    {
        if (m_data != null
            && m_data.Count > 0
            && string.IsNullOrEmpty(gpuName) == false)
        {
            foreach (var kvp in m_data)
            {
                if (string.IsNullOrEmpty(kvp.Value.GPUName))
                    continue;

                if (gpuName.Contains(kvp.Value.GPUName))
                    return kvp.Value.FrameLevel;
            }
        }
        // Returns 0 when nothing matches, when the table is empty, or when the queried name is
        // null or empty.
        return 0;
    }
}
