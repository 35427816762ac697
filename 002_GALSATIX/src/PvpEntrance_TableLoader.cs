/*
 * Loads T_PvpEntrance rows by reflection into Table_PvpEntrance objects keyed by their tableId
 * field. GetAll returns only rows whose isShow is set, in a new list. isEnter reports whether an
 * entry's state allows entering.
 */
using System.Collections.Generic;
using System.Reflection;
using System;


public class PvpEntrance_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_PvpEntrance> dicData = new Dictionary<int, Table_PvpEntrance>();

    public override void Close()
    {
        if (dicData != null)
        {
            dicData.Clear();
        }
    }

    public override string GetTableName()
    {
        return "T_PvpEntrance";
    }

    /// <summary>
    /// Accepts every result, including null.
    /// </summary>
    protected override bool checkData(object tmpobj)
    {
        return true;
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object objData = new Table_PvpEntrance();
        Type type = typeof(Table_PvpEntrance);
        // Uses the same column-to-field mapping as the PvE loader: EPvpEntrance member values are
        // column indices, and member names are field names. Members without a matching field are
        // skipped.
        for (int i = (int)EPvpEntrance.tableId; i < (int)EPvpEntrance.Max; i++)
        {
            string strRead = pair.Value[i].ToString();
            FieldInfo field = type.GetField(((EPvpEntrance)i).ToString());
            if (field != null)
            {
                field.SetValue(objData, Utils.Parse(strRead, field.FieldType));
            }
        }

        Table_PvpEntrance val = objData as Table_PvpEntrance;
        dicData.Add(val.tableId, val);

        return objData;
    }

    public Table_PvpEntrance this[int id]
    {
        get
        {

            if (dicData.ContainsKey(id))
            {
                return dicData[id];
            }
            // An unknown id is logged with its value and answered with null.
            CAppLogPrint.ErrorFormat("T_PvpEntrance 表内不存在该数据:{0}", id);
            return null;
        }
    }

    public List<Table_PvpEntrance> GetAll()
    {
        List<Table_PvpEntrance> list = new List<Table_PvpEntrance>();
        foreach (var pair in dicData)
        {
            if (pair.Value.isShow)
            {
                list.Add(pair.Value);
            }
        }
        return list;
    }

    /// <summary>
    /// Only state 1 counts as enterable; 0, 2 or any other value returns false.
    /// </summary>
    public bool isEnter(Table_PvpEntrance tableData)
    {
        if (tableData.state == 1)
        {
            return true;
        }
        return false;
    }
}
