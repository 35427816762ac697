using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads decal rows keyed by id; columns 1 and 2 are not read.
/// </summary>
public class Applique_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, TableAppliqueData> m_data = new Dictionary<int, TableAppliqueData>();
    public override string GetTableName()
    {
        return "T_Applique";
    }
    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        TableAppliqueData _temp = new TableAppliqueData();
        _temp._iId = pair.Key;
        _temp._strIconName = pair.Value[3].ToString();
        _temp._strNameTextKey = pair.Value[4].ToString();
        _temp._strTex2dName = pair.Value[5].ToString();
        _temp._vipLimit = Utils.ToInt32(pair.Value[6].ToString());

        // A duplicate id throws here.
        m_data.Add(_temp._iId, _temp);
        return _temp;
    }
    protected override bool checkData(object tmpobj)
    {
        TableAppliqueData tableitem = tmpobj as TableAppliqueData;
        if (tableitem == null)
        {
            return false;
        }
        return true;
    }
    public override void Close()
    {
        if (this.m_data != null)
        {
            m_data.Clear();
        }
    }

    public TableAppliqueData this[int id]
    {
        get
        {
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
