/*
 * Registers the loader for T_Playerdata. Each row yields a new Table_PlayerData with no columns
 * read, and the indexer serves m_data, logging and returning null for any id it does not hold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PlayerData_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_PlayerData> m_data = new Dictionary<int, Table_PlayerData>();

    public override string GetTableName()
    {
        return "T_Playerdata";
    }

    protected override System.Object LoadSingleData(KeyValuePair<int, List<System.Object>> pair)
    {
        Table_PlayerData tmpData = new Table_PlayerData();

        return tmpData;
    }

    protected override bool checkData(System.Object tmpobj)
    {
        Table_PlayerData d = tmpobj as Table_PlayerData;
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
    /// 索引器
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Table_PlayerData this[int id]
    {
        get
        {
            // A missing id raises KeyNotFoundException, which is caught; the id is logged and null
            // is returned.
            try
            {
                return m_data[id];
            }
            catch
            {
                CAppLogPrint.ErrorFormat("当前ID的玩家数据不存在:" + id);
                return null;
            }
        }
    }
}
