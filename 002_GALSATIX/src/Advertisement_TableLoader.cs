/*
 * Loads T_Advertisement rows by reflection, then serves a per-level queue of ads. IsOpen must be
 * called first: it rebuilds listData from rows whose level range and time window match, resets the
 * cursor and takes maxCount from the first match. GetData then hands out rows in order, IsHas
 * checks both the cursor and the count limit, and ClearData resets the queue.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Advertisement_TableLoader : CTextBaseProcessor
{
    Dictionary<int, Table_Advertisement> dicData = new Dictionary<int, Table_Advertisement>();

    public override void Close()
    {
        if (this.dicData != null)
        {
            dicData.Clear();
        }
    }

    public override string GetTableName()
    {
        return "T_Advertisement";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object item = new Table_Advertisement();

        Type tmpType = typeof(Table_Advertisement);
        for (int i = 0, len = (int)EAdvertisement.Max; i < len; i++)
        {
            if (i > pair.Value.Count - 1)
            {
                continue;
            }
            string cellText = pair.Value[i].ToString();
            if (cellText == null)
            {
                continue;
            }
            var field = tmpType.GetField(((EAdvertisement)i).ToString());
            if (field != null)
            {
                field.SetValue(item, Utils.Parse(cellText, field.FieldType));
            }
        }
        var tableItem = item as Table_Advertisement;
        // A TimeData is built only when timeParameter1 was filled; rows without it have no time
        // limit in IsOpen.
        if (tableItem.timeParameter1 != null)
        {
            tableItem.timeData = new TimeData(tableItem.timeParameter1, tableItem.timeCheckType);
        }
        dicData.Add(tableItem.tableId, tableItem);
        return item;
    }

    protected override bool checkData(object tmpobj)
    {
        if (tmpobj is Table_Advertisement)
        {
            return true;
        }
        return false;
    }

    private int index = 0;
    private int maxCount = 0;
    private List<Table_Advertisement> listData;

    public bool IsOpen(int level)
    {
        index = 0;
        listData = new List<Table_Advertisement>();
        foreach (var item in dicData.Values)
        {
            // Both level bounds are inclusive: minLevel 3 and maxLevel 5 match levels 3, 4 and 5.
            if (item.minLevel <= level && item.maxLevel >= level)
            {
                DateTime _now = NetTime.GetCurTime();
                if (item.timeData != null && !item.timeData.CheckTime(_now))
                {
                    continue;
                }
                listData.Add(item);
            }
        }
        if (listData.Count > 0)
        {
            // Only the first matching row's maxCount limits the queue.
            maxCount = listData[0].maxCount;
            return true;
        }
        return false;
    }

    public Table_Advertisement GetData()
    {
        // listData is created by IsOpen, so GetData, ClearData and IsHas need an IsOpen call
        // first.
        if (index >= listData.Count)
        {
            return null;
        }
        Table_Advertisement item = listData[index];
        index++;
        return item;
    }

    public void ClearData()
    {
        listData.Clear();
        index = 0;
        maxCount = 0;
    }

    public bool IsHas()
    {
        // With three matches and maxCount 2, IsHas is true at index 0 and 1 and false at 2.
        if (index >= maxCount)
        {
            return false;
        }
        if (index >= listData.Count)
        {
            return false;
        }
        return true;
    }

}
