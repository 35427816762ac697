/*
 * Fills Table_ActivityButton rows for T_TimeLimitActivityButton by reflection. Each column index
 * is matched to the EActivityButton name with that value, and the public field of the same name is
 * set from the cell. Rows are then indexed by their parsed tableId.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class ActivityButton_TableLoader : CTextBaseProcessor
{
    Dictionary<int, Table_ActivityButton> m_data = new Dictionary<int, Table_ActivityButton>();

    public override void Close()
    {
        if (this.m_data != null)
        {
            m_data.Clear();
        }
    }

    public override string GetTableName()
    {
        return "T_TimeLimitActivityButton";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object item = new Table_ActivityButton();

        Type tmpType = typeof(Table_ActivityButton);
        // There is no cell-count check here, so each row must have at least
        // (int)EActivityButton.Max cells. A column whose enum name has no matching field is
        // skipped silently.
        for (int i = 0, len = (int)EActivityButton.Max; i < len; i++)
        {
            string cellText = pair.Value[i].ToString();
            var field = tmpType.GetField(((EActivityButton)i).ToString());
            if (field != null)
            {
                field.SetValue(item, Utils.Parse(cellText, field.FieldType));
            }
        }

        var tableItem = item as Table_ActivityButton;
        // tableId comes only from the reflected columns, and a repeated value throws from Add.
        m_data.Add(tableItem.tableId, tableItem);
        return item;
    }
    protected override bool checkData(object tmpobj)
    {
        if (tmpobj is Table_ActivityButton)
        {
            return true;
        }
        return false;
    }

    public Table_ActivityButton this[int id]
    {
        get
        {
            // Unknown ids are logged and give null.
            if (m_data.ContainsKey(id))
            {
                return m_data[id];
            }
            CAppLogPrint.ErrorFormat("活动按钮表内不存在该数据: {0}", id);
            return null;
        }
    }
}
