/*
 * Loads T_Announcement rows into Table_NoticeData keyed by id and serves them by id or as a lazy
 * sequence. The numeric columns go through Convert, so a blank or non-numeric cell throws during
 * load. The server column is a '|'-separated list of ids parsed with Utils.ToInt32.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 公告类
/// </summary>
public class Notice_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_NoticeData> m_data = new Dictionary<int, Table_NoticeData>();

    public override string GetTableName()
    {
        return "T_Announcement";
    }
    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_NoticeData tmpData = new Table_NoticeData();
        tmpData._iId = pair.Key;
        tmpData._iPrior = Convert.ToInt32(pair.Value[1].ToString());
        tmpData._iSort = Convert.ToInt32(pair.Value[2].ToString());
        tmpData._ulStartTime = Convert.ToUInt64(pair.Value[3].ToString());
        tmpData._ulEndTiem = Convert.ToUInt64(pair.Value[4].ToString());
        tmpData._iTimes = Convert.ToInt32(pair.Value[5].ToString());
        tmpData._iInterval = Convert.ToInt32(pair.Value[6].ToString());
        string server = pair.Value[7].ToString();
        // "1|2|3" adds 1, 2 and 3 to _effectiveServer.
        string[] serveres = server.Split('|');
        foreach (var member in serveres)
        {
            tmpData._effectiveServer.Add(Utils.ToInt32(member));
        }

        tmpData._sText = pair.Value[8].ToString();
        m_data.Add(tmpData._iId, tmpData);
        return tmpData;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_NoticeData d = tmpobj as Table_NoticeData;
        if (d == null)
            return false;
        return true;
    }

    public override void Close()
    {
        if (m_data != null)
            m_data.Clear();
    }

    /// <summary>
    /// 返回所有的Notice数据
    /// </summary>
    /// <returns></returns>
    public IEnumerable<Table_NoticeData> GetNoticeData()
    {
        foreach (var tmp in m_data)
        {
            yield return tmp.Value;
        }
    }

    /// <summary>
    /// 索引器
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Table_NoticeData this[int id]
    {
        get
        {
            // A missing id is caught and answered with null without logging.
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
}
