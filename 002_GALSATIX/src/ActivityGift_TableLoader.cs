/*
 * Holds two table loaders. One reads T_TaskActiveGift, mapping each row to an active-point
 * threshold and a reward list. The other reads T_TimeLimitActivityOpen, filling records by
 * reflection and grouping them by ViewStyle. The second adds each stored record to its style group
 * during LoadSingleData and sorts every group by sort in OnLoaded, so Get hands out ordered lists.
 * Both clear their collections in Close.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// 连续签到，领取奖励表
/// </summary>
public class ActivityGift_TableLoader : CTextBaseProcessor
{
    public Dictionary<int , Table_ActivityGift> dic = new Dictionary<int,Table_ActivityGift>();
    public override string GetTableName()
    {
        return "T_TaskActiveGift";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_ActivityGift tableActivityGift = new Table_ActivityGift();
        tableActivityGift.iTableId = pair.Key;
        tableActivityGift.iActivePoint = Utils.ToInt32(pair.Value[1].ToString());
        
        string strReward = pair.Value[2].ToString();
        // Rewards are "id-num" pairs joined by '|'. "1001-5|1002-2" gives two items; a part with
        // fewer than two pieces is skipped, and pieces after the second are ignored.
        string[] arrItem = ExtendString.SplitByChar(strReward, '|');
        string[] arrItemDetail = null;
        AddItemInfo itemInfo = null;
        for (int i = 0; i < arrItem.Length; i++)
        {
            arrItemDetail = ExtendString.SplitByChar(arrItem[i], '-');
            if (arrItemDetail.Length < 2)
            {
                continue;
            }
            itemInfo = new AddItemInfo();
            itemInfo._iItemTableId = Utils.ToInt32(arrItemDetail[0]);
            itemInfo._iNum = Utils.ToInt32(arrItemDetail[1]);
            tableActivityGift.listReward.Add(itemInfo);
        }

        // dic is public, and a repeated table id throws here.
        dic.Add(tableActivityGift.iTableId, tableActivityGift);
        return tableActivityGift;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_ActivityGift tableitem = tmpobj as Table_ActivityGift;
        if (tableitem == null)
        {
            return false;
        }
        return true;
    }

    public override void Close()
    {
        dic.Clear();
    }

    public Table_ActivityGift this[int iTableId]
    {
        get
        {
            try
            {
                return dic[iTableId];
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
    /// <summary>
    /// 获取所有条数
    /// </summary>
    /// <returns></returns>
    public List<int> GetAllGiftId() {
        // Returns a copy of the keys, so callers can change it without touching dic. The order
        // follows the dictionary.
        return new List<int>(dic.Keys);
    }
}
/// <summary>
/// 活动界面表
/// </summary>
public class ActivityTimeLimitOpen_TableLoader : CTextBaseProcessor
{
    Dictionary<int, Table_ActivityTimeLimitOpen> m_data = new Dictionary<int, Table_ActivityTimeLimitOpen>();

    Dictionary<ViewStyle, List<Table_ActivityTimeLimitOpen>> dicView = new Dictionary<ViewStyle, List<Table_ActivityTimeLimitOpen>>();

    public override void Close()
    {
        if (this.m_data != null)
        {
            m_data.Clear();
        }
        if (this.dicView != null)
        {
            dicView.Clear();
        }
    }

    public override string GetTableName()
    {
        return "T_TimeLimitActivityOpen";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object item = new Table_ActivityTimeLimitOpen();

        Type tmpType = typeof(Table_ActivityTimeLimitOpen);
        // Only the first 19 columns are mapped. Columns past the row's end are skipped, leaving
        // those fields at their defaults.
        for (int i = 0, len = 19; i < len; i++)
        {
            if (i > pair.Value.Count - 1)
            {
                continue;
            }
            string cellText = pair.Value[i].ToString();
            var field = tmpType.GetField(((ETimeLimitActivityOpen)i).ToString());
            if (field != null)
            {
                field.SetValue(item, Utils.Parse(cellText, field.FieldType));
            }
        }

        var tableItem = item as Table_ActivityTimeLimitOpen;
        // With ConfigData.IOS_ShenHe set, rows 13 and 14 are returned but never stored or grouped,
        // so the indexer, GetAll and Get all miss them.
        if (ConfigData.IOS_ShenHe)
        {
            if (tableItem.iTableId == 13 || tableItem.iTableId == 14)
            {
                return item;
            }
        }
        InitStyle(tableItem);

        m_data.Add(tableItem.iTableId, tableItem);
        return item;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_ActivityTimeLimitOpen tableitem = tmpobj as Table_ActivityTimeLimitOpen;

        if (tableitem == null)
        {
            return false;
        }
        return true;
    }

    protected override void OnLoaded()
    {
        base.OnLoaded();

        // Groups are sorted in place, so the lists that Get returns are the sorted ones.
        foreach (var item in dicView)
        {
            Sort(item.Value);
        }
    }

    /// <summary>
    /// 按活动id获取活动界面配置数据
    /// </summary>
    public Table_ActivityTimeLimitOpen this[int id]
    {
        get
        {
            try
            {
                return m_data[id];
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>
    /// 获取活动界面表的所有数据
    /// </summary>
    public Dictionary<int, Table_ActivityTimeLimitOpen> GetAll()
    {
        // Returns the live dictionary, not a copy; changes made by callers alter the loader's
        // data.
        return m_data;
    }

    /// <summary>
    /// 获取一个界面上是适配的所有活动界面
    /// </summary>
    public List<Table_ActivityTimeLimitOpen> Get(ViewStyle style)
    {
        // Returns null, not an empty list, when no row uses the style.
        if (dicView.ContainsKey(style))
        {
            return dicView[style];
        }
        return null;
    }

    private void Sort(List<Table_ActivityTimeLimitOpen> list)
    {
        if (list == null || list.Count < 2)
        {
            return;
        }
        // Ascending by sort; the sort is not stable, so rows with equal sort values come in
        // no fixed order.
        list.Sort((t1, t2) => t1.sort.CompareTo(t2.sort));
    }

    /// <summary>
    /// 初始化界面数据
    /// </summary>
    private void InitStyle(Table_ActivityTimeLimitOpen table)
    {
        if (!dicView.ContainsKey(table.viewStyle))
        {
            dicView.Add(table.viewStyle, new List<Table_ActivityTimeLimitOpen>());
        }
        dicView[table.viewStyle].Add(table);
    }
}
