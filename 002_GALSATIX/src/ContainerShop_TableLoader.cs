/*
 * Loads T_ContainerShop rows into a dictionary by id, reading columns 1 to 10 and an optional
 * picture list from column 13. It offers lookup by id, which logs and returns null for a missing
 * id, and a list of every loaded id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ContainerShop_TableLoader : CTextBaseProcessor
{
    Dictionary<int, Table_ContainerShop> dic = new Dictionary<int, Table_ContainerShop>();

    public ContainerShop_TableLoader() { }

    public override string GetTableName()
    {
        return "T_ContainerShop";
    }

    public override void Close()
    {
        dic.Clear();
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_ContainerShop t = new Table_ContainerShop();
        t.iTableId = pair.Key;
        t.sDebug = pair.Value[1].ToString();
        t.iMaxFreeTimes = Utils.ToInt32(pair.Value[2].ToString());
        t.iFreeInterval = Utils.ToInt32(pair.Value[3].ToString());
        t.iGoodsId = Utils.ToInt32(pair.Value[4].ToString());
        t.iContainerType = Utils.ToInt32(pair.Value[5].ToString());
        t.iSort = Utils.ToInt32(pair.Value[6].ToString());
        t.sTitle = pair.Value[7].ToString();
        t.sTitleDes = pair.Value[8].ToString();
        t.sDescribe = pair.Value[9].ToString();
        t.sNameIcon = pair.Value[10].ToString();
        // Columns 11 and 12 are not read. Column 13 is taken only when the row has more than 13
        // cells and is split on '|'; otherwise listShowPic keeps its default.
        if (pair.Value.Count > 13)
        {
            t.listShowPic = Utils.ToList<string>(pair.Value[13].ToString(), '|');
        }
        dic.Add(t.iTableId, t);
        return t;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_ContainerShop tmp = tmpobj as Table_ContainerShop;
        if (tmp == null)
            return false;

        return true;
    }

    public Table_ContainerShop this[int iTableId]
    {
        get
        {
            try
            {
                return dic[iTableId];
            }
            catch (Exception)
            {
                CAppLogPrint.ErrorFormat("T_ContainerShop 表数据不存在：id {0}", iTableId);
                return null;
            }
        }
    }

    /// <summary>
    /// Returns null, not an empty list, when nothing is loaded, so callers must check for it.
    /// Otherwise it returns a new list copied from the keys, which later changes to dic do not
    /// affect.
    /// </summary>
    public List<int> GetAllContainerId()
    {
        List<int> re = null;
        if(dic != null && dic.Count > 0)
            re = new List<int>(dic.Keys);
        return re;
    }
}
