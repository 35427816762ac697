/*
 * Loads T_Applique rows into TableAppliqueData records keyed by row id. It reads icon, name key,
 * texture name and VIP limit from columns 3 to 6; columns 1 and 2 are not read. The indexer
 * returns null for unknown ids, and Close clears the store.
 */
using UnityEngine;
using System.Collections.Generic;

public class Applique_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, TableAppliqueData> m_data = new Dictionary<int, TableAppliqueData>();
    public override string GetTableName()
    {
        return "T_Applique";
    }
    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        TableAppliqueData applique = new TableAppliqueData();
        applique._iId = pair.Key;
        applique._strIconName = pair.Value[3].ToString();
        applique._strNameTextKey = pair.Value[4].ToString();
        applique._strTex2dName = pair.Value[5].ToString();
        applique._vipLimit = Utils.ToInt32(pair.Value[6].ToString());

        // A repeated id throws from Add.
        m_data.Add(applique._iId, applique);
        return applique;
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
