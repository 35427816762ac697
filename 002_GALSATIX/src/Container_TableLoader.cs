/*
 * Loads T_Container rows into a dictionary by id, parsing a '|'-separated list of shown items and
 * an optional sell price. Lookup by id returns null without logging when the id is missing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Container_TableLoader : CTextBaseProcessor
{
    Dictionary<int, Table_Container> dic = new Dictionary<int, Table_Container>();

    public Container_TableLoader() { }

    public override string GetTableName()
    {
        return "T_Container";
    }

    public override void Close()
    {
        dic.Clear();
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_Container t = new Table_Container();
        t.iTableId = pair.Key;
        t.iContainerType = Utils.ToInt32(pair.Value[1].ToString());
        t.sDebug = pair.Value[2].ToString();
        t.iFirstDraw = Utils.ToInt32(pair.Value[3].ToString());
        t.sRuntineDraw = pair.Value[4].ToString();
        t.iUnlockTime = Utils.ToInt32(pair.Value[5].ToString());
        t.iBuyUnlockTime = Utils.ToInt32(pair.Value[6].ToString());
        t.sIcon = pair.Value[7].ToString();
        t.sTopIcon = pair.Value[8].ToString();
        // Column 9 is required in every row and is split on '|' into ints.
        t.listShowItems = Utils.ToList<int>(pair.Value[9].ToString(), '|');
        // Column 10, when present, holds "type-price": "2-500" sets the economic type cast from 2
        // and a price of 500. Any other number of parts leaves both fields at their defaults.
        if (pair.Value.Count > 10)
        {
            string[] sellPrice = pair.Value[10].ToString().Split('-');
            if (sellPrice != null && sellPrice.Length == 2)
            {
                t.eSellEconomic_Type = (EEconomic_Type)Utils.ToInt32(sellPrice[0]);
                t.iSellPrice = Utils.ToInt32(sellPrice[1]);
            }
        }
        dic.Add(t.iTableId, t);
        return t;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_Container tmp = tmpobj as Table_Container;
        if (tmp == null)
            return false;

        return true;
    }

    /// <summary>
    /// Unlike the shop and position loaders, a missing id is not logged here.
    /// </summary>
    public Table_Container this[int iTableId]
    {
        get
        {
            try
            {
                return dic[iTableId];
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
