/*
 * Loads T_PlacementSeason rows keyed by tableId and builds a countdown text to an upcoming season.
 * GetNearRankedGame compares each row's startTime with NetTime's current time and turns the gap
 * into a localized string through Language keys.
 */
using System;
using System.Reflection;
using System.Collections.Generic;



/// <summary>
/// T_PlacementSeason.txt表
/// </summary>
public class RankedSeason_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_RankedGameSeason> dicData = new Dictionary<int, Table_RankedGameSeason>();

    public RankedSeason_TableLoader()
    {

    }

    public override void Close()
    {
        if (dicData != null)
        {
            dicData.Clear();
        }
    }

    public override string GetTableName()
    {
        return "T_PlacementSeason";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object tmpobj = Activator.CreateInstance(typeof(Table_RankedGameSeason));
        Type tmptype = typeof(Table_RankedGameSeason);

        for (int i = 0, max = 16; i < max; i++)
        {
            string strValue = pair.Value[i].ToString();
            FieldInfo info = tmptype.GetField(((ERankedSeason)i).ToString());
            if (info != null)
            {
                info.SetValue(tmpobj, Utils.Parse(strValue, info.FieldType));
            }
        }
        Table_RankedGameSeason table = tmpobj as Table_RankedGameSeason;
        // A missing desc2 falls back to desc, so both description fields hold text whenever desc
        // does.
        if (string.IsNullOrEmpty(table.desc2))
        {
            table.desc2 = table.desc;
        }

        // Add throws on a repeated tableId.
        dicData.Add(table.tableId, table);

        return tmpobj;
    }

    protected override bool checkData(object tmpobj)
    {
        if (tmpobj == null)
        {
            return false;
        }
        return true;
    }


    

    #region 自定义函数

    public string GetNearRankedGame()
    {
        DateTime now = NetTime.GetCurTime();
        // Returns for the first row, in dictionary enumeration order, whose startTime is still
        // ahead; an empty string means no future season.
        foreach (KeyValuePair<int, Table_RankedGameSeason> item in dicData)
        {
            if (item.Value.startTime > now)
            {
                TimeSpan ts = item.Value.startTime - now;
                // Only the largest nonzero unit is shown. A gap of 1 day 3 hours gives
                // time_days_001 with 1, and 45 minutes 10 seconds gives time_days_003 with 45;
                // anything under a minute falls through to seconds.
                if (ts.Days > 0)
                {
                    return Language.ValueForKey("time_days_001", ts.Days);
                }
                if (ts.Hours > 0)
                {
                    return Language.ValueForKey("time_days_002", ts.Hours);
                }
                if (ts.Minutes > 0)
                {
                    return Language.ValueForKey("time_days_003", ts.Minutes);
                }
                return Language.ValueForKey("time_days_004", ts.Seconds);
            }
        }
        return string.Empty;
    }

    public Table_RankedGameSeason this[int id]
    {
        get
        {
            if (dicData.ContainsKey(id))
            {
                return dicData[id];
            }
            CAppLogPrint.ErrorFormat("T_PlacementSeason 内不存在该Id ：{0}", id);
            return null;
        }
    }
    #endregion

}
