/*
 * Reads T_PvpPlay rows into Table_PvpPlay objects and indexes them by iTableId. The first 11
 * columns are copied by reflection into fields named after EPvpPlay values. The indexer returns
 * null for an unknown id without logging, and the summary loader checks for that null before using
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class PvpPlay_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_PvpPlay> dicData = new Dictionary<int, Table_PvpPlay>();
    public PvpPlay_TableLoader()
    {
    }

    public override string GetTableName()
    {
        return "T_PvpPlay";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object tmpobj = Activator.CreateInstance(typeof(Table_PvpPlay));
        Type type = typeof(Table_PvpPlay);

        for (int i = 0, max = 11; i < max; i++)
        {
            string strValue = pair.Value[i].ToString();
            // The column index cast to EPvpPlay names the target field. An index with no enum
            // member, or a name with no matching field, makes GetField return null, and that cell
            // is dropped.
            FieldInfo info = type.GetField(((EPvpPlay)i).ToString());
            if (info != null)
            {
                info.SetValue(tmpobj, Utils.Parse(strValue, info.FieldType));
            }
        }
        Table_PvpPlay tmpdata = tmpobj as Table_PvpPlay;
        // Add throws on a repeated iTableId, so each id must appear once in the table.
        dicData.Add(tmpdata.iTableId, tmpdata);

        return tmpobj;
    }

    protected override bool checkData(object tmpobj)
    {
        if (tmpobj == null)
        {
            return false;
        }
        return true;
    }


    public override void Close()
    {
        if (dicData != null)
        {
            dicData.Clear();
        }
    }

    public Table_PvpPlay this[int iTableId]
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

}
