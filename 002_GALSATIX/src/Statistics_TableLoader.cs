/*
 * Loads T_Statistics rows into an id-keyed dictionary of name, category and type, exposed through
 * an indexer and a lazy enumeration.
 */
using System;
using System.Collections.Generic;


public class Statistics_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_StatisticsData> m_data = new Dictionary<int, Table_StatisticsData>();

    public Statistics_TableLoader()
    {
    }

    public override string GetTableName()
    {
        return "T_Statistics";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair) 
    {
        Table_StatisticsData tmpdata = new Table_StatisticsData();

        tmpdata._iId = pair.Key;
        tmpdata._sName = pair.Value[1].ToString();
        // Type comes from column 3 and category from column 2, so the two are read in swapped
        // order.
        tmpdata._iType  = (ENUM_GameStatisticsType)System.Convert.ToInt32(pair.Value[3].ToString());
        tmpdata._iCategory = (ENUM_GameStatisticsClassify)System.Convert.ToInt32(pair.Value[2].ToString());
        
        // A repeated id throws, which aborts LoadData.
        m_data.Add(tmpdata._iId, tmpdata);

        return tmpdata;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_StatisticsData tmpdata = tmpobj as Table_StatisticsData;
        if (tmpdata == null)
        {
            return false;
        }

        return true;
    }

    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    public Table_StatisticsData this[int id]
    {
        get
        {
            // Missing ids are caught and return null.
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
    /// Yields values lazily from the live dictionary, so the sequence reflects m_data at
    /// enumeration time rather than at the time of the call.
    /// </summary>
    public IEnumerable<Table_StatisticsData> GetData()
    {
        foreach (KeyValuePair<int, Table_StatisticsData> tmp in m_data)
        {
            yield return tmp.Value;
        }
    }
}
