/*
 * Loads T_TorphyReward rows by reflection into Table_TorphyReward objects. It keeps two views of
 * them: a list per groupId in load order, and single rows by tableId. The indexer serves the group
 * view and Get serves the single-row view. Close clears both.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
public class TorphyReward_TableLoader : CTextBaseProcessor
{
	private Dictionary<int, List<Table_TorphyReward>> dicData = new Dictionary<int, List<Table_TorphyReward>>();
    private Dictionary<int, Table_TorphyReward> dicReward = new Dictionary<int, Table_TorphyReward>();
    public override string GetTableName()
	{
		return "T_TorphyReward";
	}
	protected override object LoadSingleData(System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<object>> pair)
	{
		Table_TorphyReward rd = new Table_TorphyReward();
		Type dstType = typeof(Table_TorphyReward);
        // Exactly 8 cells are read, each assigned to the field named by the ETorphyReward member
        // at that position. A shorter row throws.
        for (int i = 0, max = 8; i < max; i++)
		{
			string strVal = pair.Value[i].ToString();
			FieldInfo field = dstType.GetField(((ETorphyReward)i).ToString());
		    if (field != null)
		    {
		        field.SetValue(rd, Utils.Parse(strVal, field.FieldType));
		    }
		}
		Table_TorphyReward item = rd as Table_TorphyReward;
        if (!this.dicData.ContainsKey(item.groupId))
	    {
            this.dicData.Add(item.groupId, new List<Table_TorphyReward>());
        }
	    // Every row joins its group's list. For a repeated tableId, however, only the first row is
	    // kept in dicReward.
	    this.dicData[item.groupId].Add(item);

        //添加到dic中
        if (!this.dicReward.ContainsKey(item.tableId))
        {
            this.dicReward.Add(item.tableId, item);
        }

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
        if (this.dicData != null)
        {
            this.dicData.Clear();
        }

        if (this.dicReward != null)
        {
            this.dicReward.Clear();
        }
    }


    /// <summary>
    /// The argument is matched against groupId keys, returning that group's rows or null.
    /// </summary>
    public List<Table_TorphyReward> this[int iTableId]
	{
		get
		{
            if (this.dicData.ContainsKey(iTableId))
            {
                return this.dicData[iTableId];
            }
            return null;
		}
	}


    public Table_TorphyReward Get(int Id)
    {
        if (this.dicReward.ContainsKey(Id))
        {
            return this.dicReward[Id];
        }
        return null;
    }
}
