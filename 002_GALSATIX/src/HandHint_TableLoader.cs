/*
 * Loads the T_HandHint table into a lookup keyed by row id. Each entry is built from the four
 * cells in columns 2 to 5, each passed to the entry's AddToDic. The indexer returns null for an
 * unknown id.
 */
using System.Collections.Generic;
using UnityEngine;

public class HandHint_TableLoader : CTextBaseProcessor
{
    Dictionary<int, Table_HandHint> dicData = new Dictionary<int, Table_HandHint>();

    #region Base Include

    public override string GetTableName()
    {
        return "T_HandHint";
    }

    public override void Close()
    {
        if (dicData != null)
        {
            dicData.Clear();
        }
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_HandHint data = new Table_HandHint();
        data._iId = pair.Key;

        // Each entry starts with a new empty url list before the four AddToDic calls.
        data._sObjUrlList = new List<string>();
        data.AddToDic(pair.Value[2].ToString());
        data.AddToDic(pair.Value[3].ToString());
        data.AddToDic(pair.Value[4].ToString());
        data.AddToDic(pair.Value[5].ToString());

        // When an id repeats, the lookup keeps the first row's entry, although the new object is
        // still returned.
        if (!dicData.ContainsKey(data._iId))
        {
            dicData.Add(data._iId, data);
        }

        return data;
    }

    protected override bool checkData(object tmpobj)
    {
        if (tmpobj == null)
        {
            return false;
        }

        return true;
    }

    public Table_HandHint this[int iTableId]
    {
        get
        {
            if (dicData.ContainsKey(iTableId))
            {
                return dicData[iTableId];
            }

            return null;
        }
    }
    #endregion
}
