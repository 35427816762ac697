/*
 * Builds three lookups from the T_Guide table as each row is loaded: guide steps by id, steps
 * grouped by group id, and the distinct group ids under each big group id. LoadSingleData fills
 * all three for every row, so the queries give complete answers only after all rows have been
 * loaded, and Close empties all three. Rows whose hide value is 2 are left out of the id lookup,
 * so the indexer and IsInGuide do not find them. They still appear in their group's list and still
 * register their group under its big group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Guide_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_Guide> _dicData = new Dictionary<int, Table_Guide>();
    /// <summary>
    /// Steps are kept in load order within each group, and hidden rows are included.
    /// </summary>
    private Dictionary<int, List<Table_Guide>> _dicGuideGroup = new Dictionary<int, List<Table_Guide>>();
    /// <summary>
    /// Each list holds a group id at most once, because the IndexOf check in LoadSingleData stops
    /// repeats when many rows share a group.
    /// </summary>
    private Dictionary<int, List<int>> _dicGuideBigGroup=new Dictionary<int,List<int>>();

    #region Base Include

    public override string GetTableName()
    {
        return "T_Guide";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_Guide result = new Table_Guide();
        result.iTabeleId = pair.Key;
        result.sDebug = pair.Value[1].ToString();
        result.iHide = Utils.ToInt32(pair.Value[2].ToString());
        result.iGroupId = Utils.ToInt32(pair.Value[3].ToString());
        result.iNextId = Utils.ToInt32(pair.Value[4].ToString());
        result.iRollBack = Utils.ToInt32(pair.Value[5].ToString());
        result.iIsBreak = Utils.ToInt32(pair.Value[6].ToString());
        result.eType = (EGuideType)Utils.ToInt32(pair.Value[7].ToString());
        result.iTextId = Utils.ToInt32(pair.Value[8].ToString());
        result.iLevel = Utils.ToInt32(pair.Value[9].ToString());
        result.iSkipType = Utils.ToInt32(pair.Value[11].ToString());
        result.iSavePoint = Utils.ToInt32(pair.Value[10].ToString());
        result.iExtraMark = Utils.ToInt32(pair.Value[12].ToString());
        result.fDelayTime = Utils.ToFloat(pair.Value[13].ToString());
        result.fThrumbRotation = Utils.ToFloat(pair.Value[14].ToString());
        result.sObjUrl = pair.Value[15].ToString();
        result.iBigGroupId = Utils.ToInt32(pair.Value[19].ToString());
        if (result.iHide!=2)
        {
            // Dictionary.Add throws if two rows that are not hidden share an id.
            _dicData.Add(result.iTabeleId, result);
        }
        if (_dicGuideGroup.ContainsKey(result.iGroupId))
        {
            _dicGuideGroup[result.iGroupId].Add(result);
        }
        else
        {
            _dicGuideGroup.Add(result.iGroupId, new List<Table_Guide>());
            _dicGuideGroup[result.iGroupId].Add(result);
        }

        // The first row of a big group creates its list with that row's group. Later rows add
        // their group only if it is not already listed. For example, rows in groups 5, 5 and 7
        // under big group 1 give the list [5, 7].
        if (!_dicGuideBigGroup.ContainsKey(result.iBigGroupId))
        {
            _dicGuideBigGroup.Add(result.iBigGroupId, new List<int>());
            _dicGuideBigGroup[result.iBigGroupId].Add(result.iGroupId);
        }
        else if(_dicGuideBigGroup[result.iBigGroupId].IndexOf(result.iGroupId)<0)
        {
            _dicGuideBigGroup[result.iBigGroupId].Add(result.iGroupId);
        }

        return result;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_Guide data = (tmpobj as Table_Guide);
        if (data == null)
        {
            return false;
        }
        return true;
    }

    public override void Close()
    {
        if (_dicData != null)
        {
            _dicData.Clear();
        }

        if (_dicGuideGroup != null)
        {
            _dicGuideGroup.Clear();
        }

        if (_dicGuideBigGroup != null)
        {
            _dicGuideBigGroup.Clear();
        }
    }

    /// <summary>
    /// 通过小的引导组Id，获得大的引导组的ID
    /// </summary>
    public int GetBigGroupByGroupId(int groupId)
    {
        // Scans every big group in turn and returns the first one whose list contains the group.
        // It returns -1 when no big group does.
        foreach(KeyValuePair<int,List<int>> itor in _dicGuideBigGroup)
        {
            if (itor.Value.IndexOf(groupId) >= 0)
            {
                return itor.Key;
            }
        }
        return -1;
    }

    public List<Table_Guide> GetGuideGroup(int iGroupId)
    {
        if(_dicGuideGroup.ContainsKey(iGroupId))
        {
            // Returns the stored list itself, so any change a caller makes alters the loaded data.
            return _dicGuideGroup[iGroupId];
        }
        return null;
    }

    public bool IsInGuide(int iGuideId)
    {
        if (_dicData != null && _dicData.ContainsKey(iGuideId))
        {
            return true;
        }
        return false;
    }	

    public Table_Guide this[int id]
    {
        get
        {
            try
            {
                // A missing or hidden id gives null rather than an exception.
                if (!_dicData.ContainsKey(id))
                {
                    return null;
                }
                return _dicData[id];
            }
            catch
            {
                return null;
            }
        }
    }
    #endregion
}
