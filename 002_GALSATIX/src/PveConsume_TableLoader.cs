/*
 * Loads T_PveConsume rows by reflection. Each EPveConsume member from iTableId up to Max names a
 * public field of Table_PveConsume, and the member's numeric value is the column index to read.
 * Rows are stored under their parsed iTableId field, and the indexer returns null for ids it does
 * not hold.
 */
using System.Collections.Generic;
using System.Reflection;

public class PveConsume_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_PveConsume> dicData = new Dictionary<int, Table_PveConsume>();

    public override string GetTableName()
    {
        return "T_PveConsume";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object objData = new Table_PveConsume();
        System.Type type = typeof(Table_PveConsume);
        // The enum order must match the column order, because member value i reads column i. A
        // member with no matching field is skipped. Utils.Parse converts the cell text to the
        // field's declared type.
        for (int i = (int)EPveConsume.iTableId; i < (int)EPveConsume.Max; i++)
        {
            string strRead = pair.Value[i].ToString();
            FieldInfo field = type.GetField(((EPveConsume)i).ToString());
            if (field != null)
            {
                field.SetValue(objData, Utils.Parse(strRead, field.FieldType));
            }
        }

        Table_PveConsume val = objData as Table_PveConsume;
        // The key comes from the parsed iTableId field, not from pair.Key; a repeated value makes
        // Add throw.
        dicData.Add(val.iTableId, val);

        return objData;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_PveConsume d = tmpobj as Table_PveConsume;
        if (d == null)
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

    public Table_PveConsume this[int index]
    {
        get
        {
            if (dicData.ContainsKey(index))
            {
                return dicData[index];
            }
            return null;
        }
    }
}
