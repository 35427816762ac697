/*
 * Loads T_PlacementGrading rows into Table_RankedGameGrading objects and indexes them by tableId
 * and by groupId then gradingSet. Id lookups fall back to row 10001. GetTable scans all rows for
 * the grade whose point range holds a score. GetListRank and GetCount read the nested index, and
 * IsMax asks whether a higher grade follows a given one in its group.
 */
using System;
using System.Reflection;
using System.Collections.Generic;




/// <summary>
/// T_PlacementGrading.txt表
/// </summary>
public class RankedGrading_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_RankedGameGrading> dicData = new Dictionary<int, Table_RankedGameGrading>();

    /// <summary>
    /// Maps groupId to gradingSet to the rows with that set, in load order.
    /// </summary>
    private Dictionary<int, Dictionary<int, List<Table_RankedGameGrading>>> dicTemp = new Dictionary<int, Dictionary<int, List<Table_RankedGameGrading>>>();


    public RankedGrading_TableLoader()
    {

    }

    public override string GetTableName()
    {
        return "T_PlacementGrading";
    }


    public override void Close()
    {
        if (dicData != null)
        {
            dicData.Clear();
        }
        if (dicTemp != null)
        {
            dicTemp.Clear();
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
        object tmpobj = Activator.CreateInstance(typeof(Table_RankedGameGrading));
        Type tmptype = typeof(Table_RankedGameGrading);

        for (int i = 0, max = 28; i < max; i++)
        {
            string strValue = pair.Value[i].ToString();
            FieldInfo info = tmptype.GetField(((ERankedGameGrade)i).ToString());
            if (info != null)
            {
                info.SetValue(tmpobj, Utils.Parse(strValue, info.FieldType));
            }
        }

        Table_RankedGameGrading table = tmpobj as Table_RankedGameGrading;
        // An empty nameIcon is set to the fixed value "123", so an empty cell never leaves that
        // field empty after loading.
        if (table.nameIcon == string.Empty)
        {
            table.nameIcon = "123";
        }
        dicData.Add(table.tableId, table);

        // Inner dictionaries and lists are created on first use, so each row lands in exactly one
        // list.
        if (!dicTemp.ContainsKey(table.groupId))
        {
            dicTemp.Add(table.groupId, new Dictionary<int, List<Table_RankedGameGrading>>());
        }
        if (!dicTemp[table.groupId].ContainsKey(table.gradingSet))
        {
            dicTemp[table.groupId].Add(table.gradingSet, new List<Table_RankedGameGrading>());
        }
        dicTemp[table.groupId][table.gradingSet].Add(table);
       return tmpobj;
    }





    #region 自定义函数

    public Table_RankedGameGrading this[int id]
    {
        get
        {
            if (dicData.ContainsKey(id))
            {
                return dicData[id];
            }
            // An unknown id returns row 10001 when it exists, without logging. Only when that row
            // is also absent is an error logged and null returned.
            if (dicData.ContainsKey(10001))
            {
                return dicData[10001];
            }
            CAppLogPrint.ErrorFormat("T_PlacementGrading 表内不存在 id : {0}", id);
            return null;
        }
    }

    public List<Table_RankedGameGrading> GetListRank(int group ,int index)
    {
        // Returns null when either the group or the gradingSet is absent; otherwise it returns the
        // stored list itself.
        if (!dicTemp.ContainsKey(group))
        {
            return null;
        }
        if (dicTemp[group].ContainsKey(index))
        {
            return dicTemp[group][index];
        }
        return null;
    }


    public Table_RankedGameGrading GetTable(int groupId, int score)
    {
        Table_RankedGameGrading tmp = null;
        foreach (KeyValuePair<int, Table_RankedGameGrading> item in dicData)
        {
            // Bounds are inclusive: with gradingPointMin 100 and gradingPointMax 199, scores 100
            // and 199 both match. If ranges in a group overlap, the first row met in enumeration
            // wins.
            if (item.Value.groupId == groupId
                && score >= item.Value.gradingPointMin
                && score <= item.Value.gradingPointMax)
            {
                tmp = item.Value;
                break;
            }
        }
        if (tmp == null)
        {
            CAppLogPrint.ErrorFormat("排位赛徽章数据显示出错,{0} {1} ", groupId, score);
        }
        return tmp;
    }

    public int GetCount(int group)
    {
        int tmpCount = 0;
        if (!dicTemp.ContainsKey(group))
        {
            return tmpCount;
        }
        Dictionary<int, List<Table_RankedGameGrading>> tmpDic = dicTemp[group];
        if (tmpDic == null)
        {
            return tmpCount;
        }
        foreach (var item in tmpDic)
        {
            // Counts gradingSet keys above zero, so a set numbered 0 or below is left out: keys 0,
            // 1, 2 and 3 give 3.
            if (item.Key > 0)
            {
                tmpCount++;
            }
        }
        return tmpCount;
    }


    public bool IsMax(Table_RankedGameGrading table)
    {
        bool isMax = true;
        foreach (KeyValuePair<int, Table_RankedGameGrading> item in dicData)
        {
            // A row counts as higher when it is in the same group, has an equal or greater
            // gradingSet and starts at or above this grade's maximum. For a grade ending at 299,
            // any such row starting at 300 makes it not the max.
            if (item.Value.groupId == table.groupId
                && item.Value.gradingSet >= table.gradingSet
                && item.Value.gradingPointMin >= table.gradingPointMax)
            {
                isMax = false;
                break;
            }
        }
        return isMax;
    }

    #endregion

}
