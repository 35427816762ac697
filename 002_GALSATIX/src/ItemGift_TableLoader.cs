/*
 * Loads the T_ItemGift table into a lookup keyed by the id in column 0. Each gift's item list is
 * built from the id-to-count map that Utils.TplHelp1 returns for column 3. The indexer returns
 * null for an unknown id, and CheckIsItemGift reports whether an id is in the table.
 */
using System.Collections.Generic;


public class ItemGift_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_ItemGift> m_data = new Dictionary<int, Table_ItemGift>();

    #region Base Include
    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }
    
    public override string GetTableName()
    {
        return "T_ItemGift";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_ItemGift data = new Table_ItemGift();
        // The key is read from column 0 rather than from pair.Key, so column 0 alone decides
        // lookups.
        data.iTableId = Utils.ToInt32(pair.Value[0].ToString());
        data.sDebug = pair.Value[1].ToString();
        data.iType = Utils.ToInt32(pair.Value[2].ToString());

        string listItemInfo = pair.Value[3].ToString();

        Dictionary<int, int> itemInfo = Utils.TplHelp1(listItemInfo);
        // One stItemInfo is added per item id, in the map's enumeration order.
        foreach (KeyValuePair<int, int> itor in itemInfo)
        {
            stItemInfo info = new stItemInfo();
            info._iItemId = itor.Key;
            info._iItemNum = itor.Value;
            data.listItem.Add(info);
        }
        data.iTriggerEvent = Utils.ToInt32(pair.Value[4].ToString());
        data.iTriggerParam = Utils.ToInt32(pair.Value[5].ToString());

        // Dictionary.Add throws when two rows share a column 0 id.
        m_data.Add(data.iTableId, data);

        return data;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_ItemGift data = (tmpobj as Table_ItemGift);
        if (data == null)
        {
            return false;
        }
        return true;
    }

    public Table_ItemGift this[int id]
    {
        get
        {
            if (m_data.ContainsKey(id))
            {
                return m_data[id];
            }
            return null;
        }
    }

    public bool CheckIsItemGift(int iTableId)
    {
        if (m_data.ContainsKey(iTableId))
        {
            return true;
        }
        return false;
    }
    #endregion
}
