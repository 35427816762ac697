/*
 * Loads the T_SceneProp table into a dictionary keyed by row key, reading columns 2 to 5 of each
 * row, and exposes the rows through an int indexer.
 */
using System.Collections.Generic;

using GALSATIX;

public class SceneProp_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_SceneProp> m_data = new Dictionary<int, Table_SceneProp>();

    public override string GetTableName()
    {
        return "T_SceneProp";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {

        Table_SceneProp tmpdata = new Table_SceneProp();

        tmpdata.iTableId = pair.Key;
        // Column 1 is not read.
        tmpdata.bAutoReply = Utils.ToBoolean(pair.Value[2].ToString());
        tmpdata.fAutoRelayNeedTime = Utils.ToFloat(pair.Value[3].ToString());
        tmpdata.iAutoRelayTimes = Utils.ToInt32(pair.Value[4].ToString());
        tmpdata.iPropNum = Utils.ToInt32(pair.Value[5].ToString());

        // Add throws ArgumentException on a repeated key, and the exception propagates out of
        // LoadData.
        m_data.Add(tmpdata.iTableId, tmpdata);

        return tmpdata;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_SceneProp tmpdata = tmpobj as Table_SceneProp;
        if (tmpdata == null)
        {
            return false;
        }

        return true;
    }

    public override void Close()
    {
        // Called by LoadData before parsing, so a reload starts from an empty dictionary.
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    public Table_SceneProp this[int id]
    {
        get
        {
            try
            {
                // A missing id raises KeyNotFoundException, which is caught so the indexer returns
                // null.
                return m_data[id];
            }
            catch
            {
                return null;
            }
        }
    }
}
