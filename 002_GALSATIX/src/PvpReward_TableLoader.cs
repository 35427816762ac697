/*
 * Loads T_PvpReward rows into Table_PVPReward objects keyed by table id, turning up to five reward
 * columns into AddItemInfo entries. The rows are exposed by id, where an unknown id gives null, or
 * as a newly built list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PVPReward_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_PVPReward> _dicData = new Dictionary<int, Table_PVPReward>();

    public override string GetTableName()
    {
        return "T_PvpReward";
    }

    protected override System.Object LoadSingleData(KeyValuePair<int, List<System.Object>> pair)
    {
        Table_PVPReward tmpData = new Table_PVPReward();
        tmpData._iTableId = pair.Key;
        tmpData._listItem = new List<AddItemInfo>();

        string strValue = string.Empty;
        // Reads five consecutive columns starting at EPVPReward.ItemId1. Each cell is
        // "itemId|count", so "1001|3" adds item 1001 with a count of 3. Empty cells and cells
        // without '|' are skipped, so a row can end up with fewer than five entries.
        for (int i = (int)EPVPReward.ItemId1; i < (int)EPVPReward.ItemId1 + 5; i++)
        {
            strValue = pair.Value[i].ToString();
            if (string.IsNullOrEmpty(strValue))
            {
                continue;
            }
            string[] strItem = strValue.Split('|');
            if (strItem.Length < 2)
            {
                continue;
            }

            AddItemInfo addInfo = new AddItemInfo();
            addInfo._iItemTableId = Utils.ToInt32(strItem[0]);
            addInfo._iNum = Utils.ToInt32(strItem[1]);

            tmpData._listItem.Add(addInfo);
        }

        // Dictionary.Add throws on a repeated table id.
        _dicData.Add(tmpData._iTableId, tmpData);
        return tmpData;
    }

    protected override bool checkData(System.Object tmpobj)
    {
        return true;
    }
    public override void Close()
    {
        if (_dicData != null)
            _dicData.Clear();
    }

    public Table_PVPReward this[int id]
    {
        get
        {
            if (_dicData.ContainsKey(id))
            {
                return _dicData[id];
            }
            return null;
        }
    }

    /// <summary>
    /// Builds a new list on each call, so callers can change it without touching the stored table;
    /// the Table_PVPReward objects inside are the stored ones.
    /// </summary>
    public List<Table_PVPReward> GetAll()
    {
        List<Table_PVPReward> list = new List<Table_PVPReward>();
        foreach (var pair in _dicData)
        {
            list.Add(pair.Value);
        }
        return list;
    }
}
