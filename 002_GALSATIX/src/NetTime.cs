using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Server time. InitTime sets the server's Unix seconds; uNetTime then runs on from it with the
/// game's real time. Before the first InitTime the device clock stands in. Dates are local time;
/// a day number is yyyyMMdd, e.g. 20180301.
/// </summary>
public static class NetTime
{
    private static readonly DateTime m_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private static bool m_bInited = false;
    private static uint m_uServerTime = 0;
    private static float m_fInitRealTime = 0f;

    public static void InitTime(uint serverTime)
    {
        m_uServerTime = serverTime;
        m_fInitRealTime = Time.realtimeSinceStartup;
        m_bInited = true;
    }

    /// <summary>
    /// Server Unix seconds now.
    /// </summary>
    public static uint uNetTime
    {
        get
        {
            if (!m_bInited)
            {
                return Utils.GetNowTime();
            }
            float fPassed = Time.realtimeSinceStartup - m_fInitRealTime;
            return m_uServerTime + (uint)Mathf.Max(0f, fPassed);
        }
    }

    /// <summary>
    /// Unix seconds as local time.
    /// </summary>
    public static DateTime ToDateTime(uint unixSeconds)
    {
        return m_epoch.AddSeconds(unixSeconds).ToLocalTime();
    }

    private static uint ToUnixTime(DateTime time)
    {
        return (uint)(time.ToUniversalTime() - m_epoch).TotalSeconds;
    }

    public static DateTime GetCurTime()
    {
        return ToDateTime(uNetTime);
    }

    public static int GetYear()
    {
        return GetCurTime().Year;
    }

    public static int GetMonth()
    {
        return GetCurTime().Month;
    }

    /// <summary>
    /// The month of a yyyyMMdd day number.
    /// </summary>
    public static int GetMonth(int date)
    {
        return date / 100 % 100;
    }

    public static int GetDay()
    {
        return GetCurTime().Day;
    }

    public static int GetHour()
    {
        return GetCurTime().Hour;
    }

    /// <summary>
    /// Today as yyyyMMdd, so a later day is a larger number.
    /// </summary>
    public static int GetNowDate()
    {
        return ToDate(GetCurTime());
    }

    /// <summary>
    /// The yyyyMMdd day number days after date: GetNextDate(20180228, 1) gives 20180301.
    /// </summary>
    public static int GetNextDate(int date, int days)
    {
        DateTime day = new DateTime(date / 10000, date / 100 % 100, date % 100);
        return ToDate(day.AddDays(days));
    }

    private static int ToDate(DateTime time)
    {
        return time.Year * 10000 + time.Month * 100 + time.Day;
    }

    /// <summary>
    /// Seconds since today's midnight.
    /// </summary>
    public static int GetCurDayseconds()
    {
        return (int)GetCurTime().TimeOfDay.TotalSeconds;
    }

    /// <summary>
    /// Unix seconds of today at the given hour.
    /// </summary>
    public static uint GetCurrentDateSpecificHour(int hour)
    {
        DateTime now = GetCurTime();
        DateTime at = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0, DateTimeKind.Local).AddHours(hour);
        return ToUnixTime(at);
    }

    public static bool CheckTheDayIsTheLastDayOfMonth(int day)
    {
        DateTime now = GetCurTime();
        return day == DateTime.DaysInMonth(now.Year, now.Month);
    }

    /// <summary>
    /// Unix seconds as "yyyy-MM-dd HH:mm:ss".
    /// </summary>
    public static string FormatTime(uint unixSeconds)
    {
        return ToDateTime(unixSeconds).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Unix seconds given as text, as "yyyy-MM-dd HH:mm:ss".
    /// </summary>
    public static string ToConvertTimeYMDHMS(string unixSeconds)
    {
        return FormatTime(Utils.ToUInt32(unixSeconds));
    }
}
