/*
 * Loads T_CarOperatingParameter rows by reflection into Table_CarParams objects, stores them by
 * table id and returns them through an indexer that gives null for an unknown id.
 */
using System.Collections.Generic;
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class CarParams_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_CarParams> dicData = new Dictionary<int, Table_CarParams>();

    public override string GetTableName()
    {
        return "T_CarOperatingParameter";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object newData = Activator.CreateInstance(typeof(Table_CarParams));
        Type type = typeof(Table_CarParams);
        // Reads the first 22 columns. Column i goes to the public field named after ECarParams
        // member i, a name with no matching field is skipped, and Utils.Parse converts the text to
        // that field's type.
        for (int i = 0, count = 22; i < count; i++)
        {
            string str = pair.Value[i].ToString();
            FieldInfo dataField = type.GetField(((ECarParams)i).ToString());
            if (dataField != null)
                dataField.SetValue(newData, Utils.Parse(str, dataField.FieldType));
        }

        Table_CarParams tData = newData as Table_CarParams;
        dicData.Add(tData.iTableId, tData);

        return newData;
    }

    protected override bool checkData(object tmpobj)
    {
        return true;
    }

    public override void Close()
    {
        if (dicData != null)
            dicData.Clear();
    }

    // 表索引器
    public Table_CarParams this[int id]
    {
        get
        {
            if (dicData.ContainsKey(id))
            {
                return dicData[id];
            }
            return null;
        }

    }

}
