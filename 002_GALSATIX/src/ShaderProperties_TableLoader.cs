/*
 * Loads the T_ShaderProperties table into an id-keyed dictionary holding shader name, property key
 * and serialized data strings. Entries are reached by indexer or through DicData.
 */
using System.Collections.Generic;

public class ShaderProperties_TableLoader : CTextBaseProcessor
{
    /// <summary>
    /// GetTableName reads this static field on each call, so changing it before LoadData switches
    /// the table for every instance.
    /// </summary>
    public static string ShaderPropertiesFileName = "T_ShaderProperties";
    private Dictionary<int, Table_ShaderProperties> m_data = new Dictionary<int, Table_ShaderProperties>();
    public ShaderProperties_TableLoader()
    {
    }

    public Dictionary<int, Table_ShaderProperties> DicData 
    {
        // Returns the live dictionary, so callers see later reloads and also see Close clearing
        // it.
        get { return m_data; }
    }

    public override string GetTableName()
    {
        return ShaderPropertiesFileName;
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_ShaderProperties tmpdata = new Table_ShaderProperties();

        tmpdata._iId = pair.Key;
        tmpdata._strShaderName = pair.Value[1].ToString();
        tmpdata._strPropertyKey = pair.Value[2].ToString();
        tmpdata._strSeriableData = pair.Value[3].ToString();

        // A repeated key throws, which aborts LoadData.
        m_data.Add(tmpdata._iId, tmpdata);

        return tmpdata;
    }

    

    protected override bool checkData(object tmpobj)
    {
        Table_ShaderProperties tmpdata = tmpobj as Table_ShaderProperties;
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

    public Table_ShaderProperties this[int id]
    {
        get
        {
            // Missing ids are caught and mapped to null.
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
