/*
 * Loads T_StaticCarComponent rows into an id-keyed dictionary and offers two linear searches: one
 * by a model name found inside a path string, and one by slot index.
 */
using System;
using System.Collections.Generic;


public class StaticCarComponent_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_StaticCarComponent> m_data = new Dictionary<int, Table_StaticCarComponent>();

    public override string GetTableName()
    {
        return "T_StaticCarComponent";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {

        Table_StaticCarComponent tmpdata = new Table_StaticCarComponent();
        tmpdata._iId = pair.Key;

        tmpdata._strModelName = pair.Value[2].ToString();
        // Convert.ToInt32 throws on non-numeric text, which aborts LoadData.
        tmpdata._iSlotIndex = System.Convert.ToInt32(pair.Value[3].ToString());
        tmpdata._strTexUVName = pair.Value[4].ToString();
       
        // A repeated id throws.
        m_data.Add(tmpdata._iId, tmpdata);

        return tmpdata;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_StaticCarComponent tmpdata = tmpobj as Table_StaticCarComponent;
        return null == tmpdata ? false : true;
    }

    public override void Close()
    {
        if (null != m_data)
        {
            m_data.Clear();
        }
    }


    /// <summary>
    /// Returns the first entry, in dictionary enumeration order, whose model name occurs in
    /// pathString. An empty model name matches any path, and a null pathString throws.
    /// </summary>
    public Table_StaticCarComponent StaticCarComponentMathchingPath(string pathString)
    {
        foreach (KeyValuePair<int, Table_StaticCarComponent> pair in m_data)
        {
            if (pathString.Contains(pair.Value._strModelName))
            {
                return pair.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first entry whose slot index equals type, or null when none does.
    /// </summary>
    public Table_StaticCarComponent GetStaticCarComponentWithType(int type)
    {
        foreach (KeyValuePair<int, Table_StaticCarComponent> pair in m_data)
        {
            if (type == pair.Value._iSlotIndex)
            {
                return pair.Value;
            }
        }
        return null;
    }
}
