/*
 * Loads the small T_PvpType table into a map keyed by iTableId, filling three columns per row by
 * reflection from EPvpType names.
 */
using System;
using System.Collections.Generic;
using System.Reflection;


public class PvpType_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_PvpType> dicData = new Dictionary<int, Table_PvpType>();

    public PvpType_TableLoader()
    {
    }

    public override string GetTableName()
    {
        return "T_PvpType";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object tmpobj = Activator.CreateInstance(typeof(Table_PvpType));
        Type type = typeof(Table_PvpType);

        // Only columns 0 to 2 are read; extra columns are ignored, but a shorter row throws.
        for (int i = 0, max = 3; i < max; i++)
        {
            string strValue = pair.Value[i].ToString();
            FieldInfo info = type.GetField(((EPvpType)i).ToString());
            if (info != null)
            {
                info.SetValue(tmpobj, Utils.Parse(strValue, info.FieldType));
            }
        }

        Table_PvpType tmpdata = tmpobj as Table_PvpType;
        // Add throws on a repeated iTableId.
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

    public Table_PvpType this[int id]
    {
        get
        {
            if (dicData.ContainsKey(id))
            {
                return dicData[id];
            }
            // A missing id logs an error and returns null, unlike the PvpPlay loader, which
            // returns null silently.
            CAppLogPrint.ErrorFormat("数据表不存在该数据：" + id);
            return null;
        }
    }
}
