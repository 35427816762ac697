/*
 * Loads T_LevelTask rows by reflection. Each of the first nine columns is written into the field
 * of Table_LevelTask whose name is the ELevelTask value with the same index, converted by
 * Utils.Parse to that field's type. Entries are keyed by the tableId field that this fills in. The
 * indexer logs an error and returns null for an unknown id.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class LevelTask_TableLoader : CTextBaseProcessor
{
    Dictionary<int, Table_LevelTask> dicTask = new Dictionary<int, Table_LevelTask>();

    #region Base Include

    public override string GetTableName()
    {
        return "T_LevelTask";
    }

    public override void Close()
    {
        if (dicTask != null)
        {
            dicTask.Clear();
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
        Object instance = Activator.CreateInstance<Table_LevelTask>();
        Type vType = typeof(Table_LevelTask);

        for (int i = 0, iMax = 9; i < iMax; ++i)
        {
            string strValue = pair.Value[i].ToString();
            // Column i maps to the field named after (ELevelTask)i. A name with no matching public
            // field is skipped, and that field keeps its default.
            FieldInfo field = vType.GetField(((ELevelTask)i).ToString());
            if (field != null)
            {
                field.SetValue(instance, Utils.Parse(strValue, field.FieldType));
            }
        }

        Table_LevelTask data = instance as Table_LevelTask;
        // Dictionary.Add throws when two rows produce the same tableId.
        dicTask.Add(data.tableId, data);

        return instance;
    }

    public Table_LevelTask this[int iTableId]
    {
        get
        {
            if (dicTask.ContainsKey(iTableId))
            {
                return dicTask[iTableId];
            }

            CAppLogPrint.ErrorFormat("T_LevelTask 不存在 Id {0}",iTableId);
            return null;
        }
    }
    #endregion
}
