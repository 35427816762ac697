using System;
using System.Globalization;

/// <summary>
/// A fixed time from a table cell, e.g. "2018-05-01 10:00:00"; Utils.Parse builds it through Parse.
/// </summary>
public class TimeFormat
{
    public DateTime time;

    public static TimeFormat Parse(string str)
    {
        TimeFormat format = new TimeFormat();
        format.time = DateTime.Parse(str, CultureInfo.InvariantCulture);
        return format;
    }
}
