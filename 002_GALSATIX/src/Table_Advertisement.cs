/*
 * Describes an advertisement table row with level bounds, a maximum count, a resource path and a
 * time rule; TimeData parses that rule from text and tests a moment against it. The constructor
 * splits a '|' separated string into start and end lists according to TimeCheckType. CheckTime
 * then scans those lists for any entry that contains the given time. Type all skips parsing and
 * always matches.
 */
using System;
using System.Collections.Generic;

public class Table_Advertisement : Table_DataBase
{
    public int tableId;
    public int minLevel;
    public int maxLevel;
    public int maxCount;
    public string resPath;
    public TimeCheckType timeCheckType;
    public string timeParameter1;
    public TimeData timeData;
}
public class TimeData
{
    /// <summary>
    /// The lists are filled from the last item to the first; order does not matter because
    /// CheckTime accepts any match. int.Parse and DateTime.Parse throw on text they cannot read.
    /// </summary>
    public TimeData(string value, TimeCheckType type)
    {
        this._type = type;
        if (this._type == TimeCheckType.all)
            return;
        if(type == TimeCheckType.date)//类型为时间
        {
            startDate = new List<DateTime>();
            endDate = new List<DateTime>();
        }
        else
        {
            start = new List<int>();
            end = new List<int>();
        }
        //以上赋值很特殊 为8：00-20：00这样形式
        string[] strArray = value.Split("|".ToCharArray());
        int length = strArray.Length;
        while (length-- > 0)
        {
            string item = strArray[length];
            // dayOfWeek items are single numbers, and only the start list is used.
            if (this._type == TimeCheckType.dayOfWeek)
            {
                //时间类型为 周
                this.start.Add(int.Parse(item));
            }
            else
            {
                // Range items must split into exactly two parts on '-', so an item whose bound
                // itself contains a hyphen is skipped.
                string[] bounds = item.Split("-".ToCharArray());
                if (bounds.Length != 2)
                {
                    continue;
                }
                if (type == TimeCheckType.date)
                {
                    this.startDate.Add(DateTime.Parse(bounds[0]));//时间类型为 时间
                    this.endDate.Add(DateTime.Parse(bounds[1]));
                }
                else
                {
                    this.start.Add(int.Parse(bounds[0]));//时间类型为 秒
                    this.end.Add(int.Parse(bounds[1]));
                }
            }
        }
    }

    public bool CheckTime(DateTime now)
    {
        int i = 0;
        if (this._type == TimeCheckType.all)
        {
            return true;
        }
        if (this._type == TimeCheckType.dayOfWeek)
        {
            i = this.start.Count;
            while (i-- > 0)
            {
                // Compared with DayOfWeek as an int, where Sunday is 0 and Saturday is 6.
                if (this.start[i] == (int)now.DayOfWeek)
                {
                    return true;
                }
            }
        }
        else if (this._type == TimeCheckType.secondFromDayZero)
        {
            i = this.start.Count;
            while (i-- > 0)
            {
                int startSecond = this.start[i];
                int endSecond = this.end[i];
                double timeNow = now.TimeOfDay.TotalSeconds;
                // Both bounds are exclusive. For "28800-72000", a time of exactly 28800 seconds
                // fails and 28801 passes.
                if (timeNow > startSecond && timeNow < endSecond)
                {
                    return true;
                }
            }
        }
        else if (this._type == TimeCheckType.date)
        {
            i = this.startDate.Count;
            while (i-- > 0)
            {
                DateTime startDate =this.startDate[i];
                DateTime endDate = this.endDate[i];
                double timeNow = now.TimeOfDay.TotalSeconds;
                if (now > startDate && now < endDate)
                {
                    return true;
                }
            }
        }
        // An unknown type, or no matching entry, gives false.
        return false;
    }

    private TimeCheckType _type;
    private List<int> start;
    private List<int> end;
    private List<DateTime> startDate;
    private List<DateTime> endDate;
}
