/*
 * Loads T_LevelSortShow rows by reflection. Each of the first three columns is written into the
 * field of Table_LevelSortShow whose name is the ELevelSortShow value with the same index,
 * converted by Utils.Parse to that field's type. Entries are keyed by the tableId field that this
 * fills in. The indexer logs an error and returns null for an unknown id.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/*
 * 关卡称号 
 */

public class LevelSortShow_TableLoader : CTextBaseProcessor
{
    Dictionary<int, Table_LevelSortShow> dicData = new Dictionary<int, Table_LevelSortShow>();

    #region Base Include

    public override string GetTableName()
    {
        return "T_LevelSortShow";
    }

    public override void Close()
    {
        if (dicData != null)
        {
            dicData.Clear();
        }
    }

    protected override bool checkData(object tmpobj)
    {
        if (tmpobj == null)
        {
            return false;
        }

        return true;
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Object instance = Activator.CreateInstance<Table_LevelSortShow>();
        Type vType = typeof(Table_LevelSortShow);

        for (int i = 0, iMax = 3; i < iMax; ++i)
        {
            string strValue = pair.Value[i].ToString();
            // Column i maps to the field named after (ELevelSortShow)i. A name with no matching
            // public field is skipped, and that field keeps its default.
            FieldInfo field = vType.GetField(((ELevelSortShow)i).ToString());
            if (field != null)
            {
                field.SetValue(instance, Utils.Parse(strValue, field.FieldType));
            }
        }

        Table_LevelSortShow data = instance as Table_LevelSortShow;

        // Dictionary.Add throws when two rows produce the same tableId.
        dicData.Add(data.tableId, data);

        return instance;
    }

    public Table_LevelSortShow this[int id]
    {
        get
        {
            if (dicData.ContainsKey(id))
            {
                return dicData[id];
            }

            CAppLogPrint.ErrorFormat("关卡称号表不存在：{0}",id);
            return null;
        }
    }
    #endregion
}
