/*
 * Two reflection-driven loaders share one approach. Each maps a row's cells by position onto
 * public fields named after the members of eTorphyChild or eTorphyGroup. Each cell's text is
 * converted with Utils.Parse to the field's type, and the record is stored under its parsed
 * iTableId. The indexers return null for an unknown id without logging, and Close empties the
 * store.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
public class TorphyChild_TableLoader:CTextBaseProcessor
{
	private Dictionary<int, Table_TorphyChild> dic = new Dictionary<int, Table_TorphyChild>();
    public override string GetTableName()
	{
		return "T_TorphyChild";
	}
	protected override object LoadSingleData(System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<object>> pair)
	{
		Table_TorphyChild rd = new Table_TorphyChild();
		Type dstType = typeof(Table_TorphyChild);
		// Reads at most 29 cells and stops early on a shorter row, so trailing fields keep their
		// defaults. An enum name with no matching field is skipped.
		for (int i = 0; i < 29; i++)
		{
		    if (pair.Value.Count <= i)
		        break;
			string strVal = pair.Value[i].ToString();
			FieldInfo field = dstType.GetField(((eTorphyChild)i).ToString());
		    if (field != null)
		    {
		        field.SetValue(rd, Utils.Parse(strVal, field.FieldType));
		    }
		}
		Table_TorphyChild item = rd as Table_TorphyChild;
		// The key is the parsed iTableId field, not pair.Key, and a duplicate id throws on Add.
		dic.Add(item.iTableId, item);
		return rd;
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
        if (dic!=null)
        {
            dic.Clear();
        }
            
    }


	public Table_TorphyChild this[int index]
	{
		get
		{
            if (dic.ContainsKey(index))
            {
                return dic[index];
            }
            return null ;
		}
	}
}

public class TorphyGroup_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_TorphyGroup> dic = new Dictionary<int, Table_TorphyGroup>();
    public override string GetTableName()
    {
        return "T_TorphyGroup";
    }

    protected override object LoadSingleData(System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<object>> pair)
    {
        Table_TorphyGroup rd = new Table_TorphyGroup();
        Type dstType = typeof(Table_TorphyGroup);
        // This loop has no row-length check, unlike the child loader, so a row with fewer than 13
        // cells throws ArgumentOutOfRangeException.
        for (int i = 0; i < 13; i++)
        {
            string strVal = pair.Value[i].ToString();
            FieldInfo field = dstType.GetField(((eTorphyGroup)i).ToString());
            if (field != null)
            {
                field.SetValue(rd, Utils.Parse(strVal, field.FieldType));
            }
        }
        Table_TorphyGroup item = rd as Table_TorphyGroup;
        dic.Add(item.iTableId, item);



        return rd;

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
        if (dic != null)
        {
            dic.Clear();
        }

    }


    public Table_TorphyGroup this[int id]
    {
        get
        {
            if (dic.ContainsKey(id))
            {
                return dic[id];
            }
            return null;
        }
    }


    /// <summary>
    /// Returns the live dictionary, so Close also empties what callers hold.
    /// </summary>
    public Dictionary<int, Table_TorphyGroup> GetAll()
    {
        return dic;
    }


}
