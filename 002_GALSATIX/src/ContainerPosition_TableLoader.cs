/*
 * Loads T_ContainerPosition rows into a dictionary by id, parsing an optional single cost and an
 * optional sort column. It offers logged lookup by id plus an enumeration of rows whose position
 * type is 0.
 */
using System;
using System.Collections.Generic;

public class ContainerPosition_TableLoader : CTextBaseProcessor
{
    Dictionary<int, Table_ContainerPosition> dic = new Dictionary<int, Table_ContainerPosition>();

    public ContainerPosition_TableLoader() { }

    public override string GetTableName()
    {
        return "T_ContainerPosition";
    }

    public override void Close()
    {
        dic.Clear();
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_ContainerPosition t = new Table_ContainerPosition();
        t.iTableId = pair.Key;
        t.iPositionType = Utils.ToInt32(pair.Value[1].ToString());
        t.iInitLock = Utils.ToInt32(pair.Value[2].ToString());
        t.iUnlockType = Utils.ToInt32(pair.Value[3].ToString());

        string goodsStr = pair.Value[4].ToString();
        // Column 4 holds "itemId-count": "3-200" adds one cost of 200 of item 3. Text without a
        // '-' adds no cost, and parts after the second are ignored.
        string[] costParts = goodsStr.SplitByChar('-');
        if (costParts.Length >= 2)
        {
            stItemInfo cost = new stItemInfo();
            cost._iItemId = Convert.ToInt32(costParts[0]);
            cost._iItemNum = Convert.ToInt32(costParts[1]);
            t.listCost.Add(cost);
        }

        t.iExistTime = Utils.ToInt32(pair.Value[5].ToString());

        // Column 6 is optional; shorter rows leave iSort at its default.
        if(pair.Value.Count > 6)
        {
            t.iSort = Utils.ToInt32(pair.Value[6].ToString());
        }
        
        dic.Add(t.iTableId, t);
        return t;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_ContainerPosition tmp = tmpobj as Table_ContainerPosition;
        if (tmp == null)
            return false;

        return true;
    }

    public Table_ContainerPosition this[int iTableId]
    {
        get
        {
            try
            {
                return dic[iTableId];
            }
            catch(Exception)
            {
                CAppLogPrint.ErrorFormat("T_ContainerPosition 表不存在Id {0}", iTableId);
                return null;
            }
        }
    }

    /// <summary>
    /// Yields lazily, so dic is read only while the caller iterates, and only rows with
    /// iPositionType 0 are returned.
    /// </summary>
    public IEnumerable<Table_ContainerPosition> GetAll()
    {
        foreach(var item in dic)
        {
            if(item.Value.iPositionType == 0)
            {
                yield return item.Value;
            }
        }
    }
}
