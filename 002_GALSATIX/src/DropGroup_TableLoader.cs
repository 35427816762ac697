/*
 * Builds, per drop group id, the list of its table rows plus two item lookups gathered from the
 * drop lists those rows point to. Each row names a group and up to six rate/list-id pairs, and
 * every complete pair must name an entry that TableInit.DropList returns as non-null, so that
 * table has to be loaded first. _dicNeedTotalizeDrop keeps, per group, the items whose _iTotalize
 * is above zero, and _dicGroupAllDrop keeps every item id reached; in both, the first value
 * recorded for an item stays. Lookups with an unknown group id return null instead of throwing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// [掉落表]
/// </summary>
public class DropGroup_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, List<DropGroupData>> _dicGroupData = new Dictionary<int, List<DropGroupData>>();
    private Dictionary<int, Dictionary<int, int>> _dicNeedTotalizeDrop = new Dictionary<int, Dictionary<int, int>>();
    private Dictionary<int, Dictionary<int, int>> _dicGroupAllDrop = new Dictionary<int, Dictionary<int, int>>();
    public DropGroup_TableLoader()
	{

	}

    #region 覆盖自己加载类的解析函数
    public override string GetTableName()
    {
        return "T_DropGroup";
    }

    /// <summary>
    /// Several rows may share a group id; the row key itself is not kept on the data.
    /// </summary>
    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        DropGroupData data = new DropGroupData();
        data._iGroupId = Convert.ToInt32(pair.Value[3 - 1].ToString());
        data._iOutPutCount = Convert.ToInt32(pair.Value[4 - 1].ToString());
        data._iOutPutType = Convert.ToInt32(pair.Value[5 - 1].ToString());

        data._iOutPutListRate = Convert.ToInt32(pair.Value[6 - 1].ToString());

        // j steps 0, 2, ... 10, reading the rate at Value[6 + j] and the list id at Value[7 + j]:
        // j = 0 reads indexes 6 and 7, j = 10 reads 16 and 17. A pair is used only when both cells
        // are non-empty.
        for (int iMaxCount = 12, j = 0; j < iMaxCount; j += 2)
        {
            DropListInfo info = new DropListInfo();

            int count = 0;
            if (!string.IsNullOrEmpty(pair.Value[7 - 1 + j].ToString()))
            {
                info._iDropListRate = Convert.ToInt32(pair.Value[7 - 1 + j].ToString());
                count++;
            }
            if (!string.IsNullOrEmpty(pair.Value[7 - 1 + j + 1].ToString()))
            {
                info._iDropListID = Convert.ToInt32(pair.Value[7 - 1 + j + 1].ToString());
                count++;
            }
            if (count == 2)
            {
                if (TableInit.DropList[info._iDropListID] == null)
                {
                    // Returning here leaves every group lookup untouched for this row.
                    return null;
                }
                data._DropListInfo.Add(info);
            }
        }

        List<DropGroupData> temlistinfo = null;
        // Appends the row to its group's list, creating the list for the group's first row.
        if (_dicGroupData.ContainsKey(data._iGroupId))
        {
            _dicGroupData.TryGetValue(data._iGroupId, out temlistinfo);
            if (temlistinfo != null)
            {
                temlistinfo.Add(data);
            }
        }
        else
        {
            temlistinfo = new List<DropGroupData>();
            temlistinfo.Add(data);
            _dicGroupData.Add(data._iGroupId, temlistinfo);
        }

        

        // Collects, across this row's drop lists, items with a positive _iTotalize; an item
        // already recorded for the group keeps its earlier value.
        Dictionary < int, int> NeedTotalizeinfo = null;
        if (_dicNeedTotalizeDrop.ContainsKey(data._iGroupId))
        {
            _dicNeedTotalizeDrop.TryGetValue(data._iGroupId, out NeedTotalizeinfo);
            foreach (DropListInfo temdroplist in data._DropListInfo)
            {
                foreach (stListInfo item in TableInit.DropList[temdroplist._iDropListID]._DropList)
                {
                    if (item._iTotalize > 0 && !NeedTotalizeinfo.ContainsKey(item._iItemId))
                    {
                        NeedTotalizeinfo.Add(item._iItemId, item._iTotalize);
                    }
                }
            }
        }
        else
        {
            NeedTotalizeinfo = new Dictionary<int, int>();
            foreach (DropListInfo temdroplist in data._DropListInfo)
            {
                foreach (stListInfo item in TableInit.DropList[temdroplist._iDropListID]._DropList)
                {
                    if (item._iTotalize > 0 && !NeedTotalizeinfo.ContainsKey(item._iItemId))
                    {
                        NeedTotalizeinfo.Add(item._iItemId, item._iTotalize);
                    }
                }
            }
            _dicNeedTotalizeDrop.Add(data._iGroupId, NeedTotalizeinfo);
        }


        // Records each item id from this row's drop lists once per group; later rows add only ids
        // not yet present.
        Dictionary<int, int> AllDropItemId = null;
        if (_dicGroupAllDrop.ContainsKey(data._iGroupId))
        {
            _dicGroupAllDrop.TryGetValue(data._iGroupId, out AllDropItemId);
            foreach (DropListInfo temdroplist in data._DropListInfo)
            {
                foreach (stListInfo item in TableInit.DropList[temdroplist._iDropListID]._DropList)
                {
                    if (!AllDropItemId.ContainsKey(item._iItemId))
                    {
                        AllDropItemId.Add(item._iItemId, item._iTotalize);
                    }
                }
            }
        }
        else
        {
            AllDropItemId = new Dictionary<int,int>();
            foreach (DropListInfo temdroplist in data._DropListInfo)
            {
                foreach (stListInfo item in TableInit.DropList[temdroplist._iDropListID]._DropList)
                {
                    if (!AllDropItemId.ContainsKey(item._iItemId))
                    {
                        AllDropItemId.Add(item._iItemId, item._iRate);
                    }
                }
            }
            _dicGroupAllDrop.Add(data._iGroupId, AllDropItemId);
        }

        return data;
    }

    protected override bool checkData(object tmpobj)
    {
        DropGroupData data = tmpobj as DropGroupData;
        if (data == null)
        {
            return false;
        }
        return true;
    }

    public override void Close()
    {
        if (_dicGroupData != null)
        {
            _dicGroupData.Clear();
        }
        if (_dicNeedTotalizeDrop != null)
        {
            _dicNeedTotalizeDrop.Clear();
        }
        if (_dicGroupAllDrop != null)
        {
            _dicGroupAllDrop.Clear();
        }
    }
    #endregion
    
    public List<DropGroupData> this[int id]
    {
        get
        {
            try
            {
                return _dicGroupData[id];
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Returns the group's item-to-totalize map, or null for an unknown group.
    /// </summary>
    public Dictionary<int, int> GetNeedTotalize(int iTableId)
    {
        try
        {
            return _dicNeedTotalizeDrop[iTableId];
        }
        catch
        {
            return null;
        }
    }

    public Dictionary<int, int> GetAllDropItemID(int iTableId)
    {
        try
        {
            return _dicGroupAllDrop[iTableId];
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Searches the group's rows in load order, then each row's drop lists, and returns true with
    /// the first entry whose _iItemId matches; info is a default stListInfo when it returns false.
    /// </summary>
    public bool GetListInfoById(int iTableId, int iItemTableId, out stListInfo info)
    {
        info = new stListInfo();
        List<DropGroupData> temdropgroup = this[iTableId];
        if (temdropgroup == null)
        {
            return false;
        }
        foreach (DropGroupData temgroupdata in temdropgroup)
        {
            foreach (DropListInfo templistinfo in temgroupdata._DropListInfo)
            {
                foreach (stListInfo item in TableInit.DropList[templistinfo._iDropListID]._DropList)
                {
                    if (item._iItemId == iItemTableId)
                    {
                        info = item;
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
