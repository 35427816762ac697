/*
 * Loads T_Refresh rows and returns them by id. Each row holds a type string, a time-type number
 * and a time string, keyed by the row key.
 */
using System.Collections.Generic;




/// <summary>
/// T_Refresh.txt表
/// </summary>
public class Refresh_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_Refresh> m_data = new Dictionary<int, Table_Refresh>();

    public Refresh_TableLoader()
    {

    }

    public override string GetTableName()
    {
        return "T_Refresh";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_Refresh tmpRefresh = new Table_Refresh();
        tmpRefresh.iTableId = pair.Key;
        tmpRefresh.sType = pair.Value[1].ToString();
        // Utils.ToInt32 parses the time-type cell; columns past 3 are ignored.
        tmpRefresh.iTimeType = Utils.ToInt32(pair.Value[2].ToString());
        tmpRefresh.sTime = pair.Value[3].ToString();

        // Add throws on a repeated row key.
        m_data.Add(tmpRefresh.iTableId, tmpRefresh);

        return tmpRefresh;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_Refresh temp = tmpobj as Table_Refresh;
        if (temp == null)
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

    #region 自定义函数

    public Table_Refresh this[int id]
    {
        get
        {
            // An unknown id throws inside the dictionary and is returned as null by the catch.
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
    #endregion

}
