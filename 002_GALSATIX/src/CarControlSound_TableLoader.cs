/*
 * Loads T_CarControlSound rows by reflection and also merges them per control type. Every row
 * keeps its own entry by table id, while all rows sharing a carControlType feed one combined row
 * whose values and sounds lists grow in load order. GetData returns that combined row, so
 * values[i] and sounds[i] come from the same source row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;


public class CarControlSound_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_CarControlSound> dicData = new Dictionary<int, Table_CarControlSound>();

    private Dictionary<ECarControlType, Table_CarControlSound> _data = new Dictionary<ECarControlType, Table_CarControlSound>();

    public override string GetTableName()
    {
        return "T_CarControlSound";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object newData = Activator.CreateInstance(typeof(Table_CarControlSound));
        Type type = typeof(Table_CarControlSound);
        // Column i is written to the public field named after CarControlSound member i; members
        // with no matching field are skipped.
        for (int i = 0, count = (int)CarControlSound.Max; i < count; i++)
        {
            string str = pair.Value[i].ToString();
            FieldInfo dataField = type.GetField(((CarControlSound)i).ToString());
            if (dataField != null)
                dataField.SetValue(newData, Utils.Parse(str, dataField.FieldType));
        }

        Table_CarControlSound tData = newData as Table_CarControlSound;
        dicData.Add(tData.iTableId, tData);

        ECarControlType controlType = tData.carControlType;
        Table_CarControlSound typeRow = null;
        if (_data.ContainsKey(controlType))
        {
            typeRow = _data[controlType];
        }
        else
        {
            // The first row of a type is copied to seed the combined row, which then gets fresh
            // lists for the per-row values.
            typeRow = new Table_CarControlSound();
            typeRow.Copy(tData);
            typeRow.values = new List<float>();
            typeRow.sounds = new List<string>();
            _data[controlType] = typeRow;
        }

        typeRow.values.Add(tData.controlValue);
        typeRow.sounds.Add(tData.soundName);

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

    // 通过Type获取对应的表数据
    public Table_CarControlSound GetData(ECarControlType type)
    {
        // Returns null for a type that no row used.
        if (_data.ContainsKey(type))
        {
            return _data[type];
        }
        return null;
    }
}
