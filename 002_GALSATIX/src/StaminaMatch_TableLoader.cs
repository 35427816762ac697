/*
 * Loads T_StaminaMatch by reflection: column i is written to the Table_StaminaMatch field whose
 * name equals the EStaminMatch member with value i. Rows are indexed by tableId and grouped by
 * Type. maxLevel tracks the highest Level among rows of type EStaminType.eMatch.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class StaminaMatch_TableLoader : CTextBaseProcessor
{
    /// <summary>
    /// Only raised during loading. Close does not reset it, so it keeps its value across reloads.
    /// </summary>
    public int maxLevel;
    private Dictionary<int, List<Table_StaminaMatch>> typeData = new Dictionary<int, List<Table_StaminaMatch>>();
    private Dictionary<int, Table_StaminaMatch> dicData = new Dictionary<int, Table_StaminaMatch>();

    public override string GetTableName()
    {
        return "T_StaminaMatch";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object obj = new Table_StaminaMatch();
        Type T = typeof(Table_StaminaMatch);
        // Reads columns 0 to EStaminMatch.MaxValue - 1; for example, a MaxValue of 5 reads columns
        // 0 to 4. Enum members with no matching public field are skipped.
        for (int i = 0, max = (int)EStaminMatch.MaxValue; i < max; i++)
        {
            string str = pair.Value[i].ToString();
            FieldInfo info = T.GetField(((EStaminMatch)i).ToString());
            if (info != null)
            {
                // Utils.Parse converts the cell text to the field's declared type before the field
                // is set.
                info.SetValue(obj, Utils.Parse(str, info.FieldType));
            }
        }
        Table_StaminaMatch node = obj as Table_StaminaMatch;
        // Keys come from the parsed tableId field, not from the row key. A repeated key throws.
        dicData.Add(node.tableId, node);
        if (typeData.ContainsKey(node.Type))
        {
            typeData[node.Type].Add(node);
        }
        else
        {
            List<Table_StaminaMatch> list = new List<Table_StaminaMatch>();
            list.Add(node);
            typeData[node.Type] = list;
        }
        if (node.Type == (int)EStaminType.eMatch)
        {
            if (node.Level > maxLevel)
            {
                maxLevel = node.Level;
            }
        }

        return obj;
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
        if (typeData != null)
        {
            typeData.Clear();
        }
    }

    public Table_StaminaMatch this[int iTableId]
    {
        get
        {
            if (dicData.ContainsKey(iTableId))
            {
                return dicData[iTableId];
            }
            else
            {
                // Unknown ids are logged and return null.
                CAppLogPrint.ErrorFormat("T_StaminaMatch 表内不存在该Id {0}", iTableId);
                return null;
            }
        }
    }

    public List<Table_StaminaMatch> GetListByType(int type)
    {
        if (typeData.ContainsKey(type))
        {
            return typeData[type];
        }
        else
        {
            // The indexer and GetListByType hand out the stored objects themselves, so a caller's
            // changes to a returned list affect later lookups. Unknown types are logged and return
            // null.
            CAppLogPrint.ErrorFormat("T_StaminaMatch 不存在该类型的数据 {0}", type);
            return null;
        }
    }

}
