/*
 * Loads server channel rows from the T_SelectLogIn table into an id map, an area-to-channel map
 * and a list of recommended channel ids. Each row is added to all three as it loads. The query
 * methods then build the area list, the channels per area and the newest channel from these
 * collections.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameChannel_TableLoader : CTextBaseProcessor
{
    /// <summary>
    /// Row key to channel row.
    /// </summary>
    private Dictionary<int, Table_GameChannel> m_dic = new Dictionary<int, Table_GameChannel>();
    /// <summary>
    /// Area id to the ids of its channel rows, in load order.
    /// </summary>
    private Dictionary<int, List<int>> m_dicArea = new Dictionary<int, List<int>>();

    /// <summary>
    /// Ids of rows whose iRecommend is 1 or 2, in load order.
    /// </summary>
    private List<int> list_recommend = new List<int>();           // 推荐ChannelId

    public override string GetTableName()
    {
        return "T_SelectLogIn";
    }

    /// <summary>
    /// Clears all three collections together, so they stay in step.
    /// </summary>
    public override void Close()
    {
        m_dic.Clear();
        m_dicArea.Clear();
        list_recommend.Clear();
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_GameChannel table = new Table_GameChannel();

        // Column 0 is not read.
        table.iTableId = pair.Key;
        table.iAreaId = Utils.ToInt32(pair.Value[1].ToString());
        table.sAreaName = pair.Value[2].ToString();
        table.iChannelId = Utils.ToInt32(pair.Value[3].ToString());
        table.sChannelName = pair.Value[4].ToString();
        table.iChannelState = Utils.ToInt32(pair.Value[5].ToString());
        table.iRecommend = Utils.ToInt32(pair.Value[6].ToString());
        // Column 7, the address, is optional. Rows with seven values leave sAddress at its
        // default.
        if (pair.Value.Count > 7)
        {
            table.sAddress = pair.Value[7].ToString();
        }

        // Only values 1 and 2 count as recommended. Any other value leaves the row out of
        // list_recommend.
        if (table.iRecommend == 1 || table.iRecommend == 2)
        {
            list_recommend.Add(table.iTableId);
        }

        // The area's list is created by the first row of that area. Later rows append to it.
        if (m_dicArea.ContainsKey(table.iAreaId))
        {
            m_dicArea[table.iAreaId].Add(table.iTableId);
        }
        else
        {
            List<int> list = new List<int>();
            list.Add(table.iTableId);
            m_dicArea.Add(table.iAreaId, list);
        }

        m_dic.Add(table.iTableId, table);
        return table;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_GameChannel table = tmpobj as Table_GameChannel;
        if (table == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获取table里内容
    /// </summary>
    public Table_GameChannel this[int iTableId]
    {
        get
        {
            try
            {
                return m_dic[iTableId];
            }
            catch
            {
                return null;
            }
        }
    }
    /// <summary>
    /// 获取普通大区个数
    /// </summary>
    public List<int> GetAreaNumber()
    {
        // Example: areas 1 and 3 give [-2, -1, 1, 3]. The two sentinel ids stand in front of the
        // real area ids, in the dictionary's enumeration order.
        List<int> list = new List<int>(m_dicArea.Keys);
        list.Insert(0, -1);         // 手动添加推荐大区
        list.Insert(0, -2);         // 手动添加上次登陆大区
        return list;
    }
    /// <summary>
    /// 根据 AreaId 取ChannelId列表
    /// </summary>
    public List<int> GetChannelByAreaId(int id)
    {
        if (m_dicArea.ContainsKey(id))
        {
            return m_dicArea[id];
        }
        return null;
    }
    /// <summary>
    /// 获取推荐区ChannelId列表
    /// </summary>
    public List<int> GetRecommendChannel()
    {
        return list_recommend;
    }

    /// <summary>
    /// Returns null, not an empty list, when nothing is loaded. Otherwise it returns a new list of
    /// row ids.
    /// </summary>
    public List<int> GetAll()
    {
        List<int> list = null;
        // The test for Count > 0 is what makes the empty case return null.
        if (m_dic.Count > 0)
        {
            list = new List<int>(m_dic.Keys);
        }
        return list;
    }

    public int GetChannelCount()
    {
        return m_dic.Count;
    }

    /// <summary>
    /// Takes the last key in the dictionary's enumeration order. Returns 0 when the map is empty.
    /// </summary>
    public int GetNewGameChannelId()
    {
        if (m_dic.Count > 0)
        {
            List<int> list = new List<int>(m_dic.Keys);
            return list[list.Count - 1];
        }
        return 0;
    }

    /// <summary>
    /// With an empty map, GetNewGameChannelId gives 0, which is not a key, so null is returned.
    /// </summary>
    public Table_GameChannel GetNewChannelInfo()
    {
        int new_id = GetNewGameChannelId();
        if (m_dic.ContainsKey(new_id))
        {
            return m_dic[new_id];
        }
        return null;
    }
}
