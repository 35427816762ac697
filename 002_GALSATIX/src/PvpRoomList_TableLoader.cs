/*
 * Turns T_PvpRoomList rows into Table_PvpRoomList objects and stores them by iTableId. The first
 * 14 columns are copied into fields named after EPvpRoomList values. Lookups go through the
 * indexer, which returns null for a missing id, and Close clears the store.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class PvpRoomList_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_PvpRoomList> dicData = new Dictionary<int, Table_PvpRoomList>();
    public PvpRoomList_TableLoader()
    {
    }

    public override string GetTableName()
    {
        return "T_PvpRoomList";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object tmpobj = Activator.CreateInstance(typeof(Table_PvpRoomList));
        Type type = typeof(Table_PvpRoomList);

        for (int i = 0, max = 14; i < max; i++)
        {
            string strValue = pair.Value[i].ToString();
            // Casting the column index to EPvpRoomList and taking its name selects the target
            // field. If the enum has no member for that index or the class lacks such a field,
            // GetField yields null and the cell is dropped.
            FieldInfo info = type.GetField(((EPvpRoomList)i).ToString());
            if (info != null)
            {
                info.SetValue(tmpobj, Utils.Parse(strValue, info.FieldType));
            }
        }
        Table_PvpRoomList tmpdata = tmpobj as Table_PvpRoomList;
        // A row shorter than 14 cells throws in the loop above, and a repeated iTableId throws
        // here.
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

    public Table_PvpRoomList this[int iTableId]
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
