/*
 * Loads T_PushInfo rows into Table_PushInfo objects keyed by table id, splitting the time column
 * into an hour and a minute. The rows are exposed by id or as the whole dictionary.
 */
using System.Collections.Generic;
using System;

public class PushInfo_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_PushInfo> m_data = new Dictionary<int, Table_PushInfo>();
    public override void Close()
    {
        if (m_data != null)
            m_data.Clear();
    }

    public override string GetTableName()
    {
        return "T_PushInfo";
    }

    protected override bool checkData(object tmpobj)
    {
        Table_PushInfo d = tmpobj as Table_PushInfo;
        if (d == null)
            return false;
        return true;
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_PushInfo tmp = new Table_PushInfo();
        tmp._iTableId = pair.Key;
        tmp._iTimeType = Utils.ToInt32(pair.Value[1].ToString());
        string timetemp = pair.Value[2].ToString();
        // The time is "hour:minute", so "20:30" gives 20 and 30. Any value without exactly one ':'
        // leaves both fields at their defaults.
        string[] secondTemp = timetemp.Split(':');
        if (null != secondTemp && secondTemp.Length == 2)
        {
            tmp._iHour = Utils.ToInt32(secondTemp[0]);
            tmp._iMin = Utils.ToInt32(secondTemp[1]);
        }
        tmp._sTitle = pair.Value[3].ToString();
        tmp._sContext = pair.Value[4].ToString();
        tmp._sAndtoid_int = pair.Value[5].ToString();
        tmp._sIos_int = pair.Value[6].ToString();

        m_data.Add(tmp._iTableId, tmp);
        return tmp;
    }

    public Table_PushInfo this[int id]
    {
        get
        {
            // A missing id returns null through the ContainsKey check, without throwing an
            // exception.
            if (null != m_data
                && m_data.ContainsKey(id))
            {
                return m_data[id];
            }
            return null;
        }
    }

    /// <summary>
    /// 获取push，框架结构方便其他的，不方便下载
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, Table_PushInfo> GetAllPushInfo()
    {
        // Hands out the live dictionary. Close clears this same instance, so a reference a caller
        // is holding becomes empty too.
        return m_data;
    }
}
