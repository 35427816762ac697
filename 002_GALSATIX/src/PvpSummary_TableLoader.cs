/*
 * Indexes T_PvpSummary rows twice: by ulTableId for direct lookup, and by eType as a list of ids
 * in load order. GetTableId uses the second index to scan one match type's rows. It cross-checks
 * each candidate against the PvpPlay table through TableInit.pvpPlay, so that table must already
 * be loaded when it is called.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

public class PvpSummary_TableLoader : CTextBaseProcessor
{
    private Dictionary<ulong, Table_PvpSummary> m_data = new Dictionary<ulong, Table_PvpSummary>();
    /// <summary>
    /// Each list keeps ids in the order rows were loaded, which decides which row GetTableId
    /// returns first.
    /// </summary>
    private Dictionary<EGameMatchType, List<ulong>> dicData = new Dictionary<EGameMatchType, List<ulong>>();

    public PvpSummary_TableLoader()
    {
    }

    public override string GetTableName()
    {
        return "T_PvpSummary";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object tmpobj = Activator.CreateInstance(typeof(Table_PvpSummary));
        Type type = typeof(Table_PvpSummary);

        for (int i = 0, max = 19; i < max; i++)
        {
            string strValue = pair.Value[i].ToString();
            FieldInfo info = type.GetField(((EPVP_Summary)i).ToString());
            if (info != null)
            {
                info.SetValue(tmpobj, Utils.Parse(strValue, info.FieldType));
            }
        }
        Table_PvpSummary tmpdata = tmpobj as Table_PvpSummary;
        // A list is created the first time a type appears; every later row of that type appends
        // its id.
        if (!dicData.ContainsKey(tmpdata.eType))
        {
            dicData.Add(tmpdata.eType, new List<ulong>());
        }
        dicData[tmpdata.eType].Add(tmpdata.ulTableId);
        m_data.Add(tmpdata.ulTableId, tmpdata);

        return tmpobj;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_PvpSummary tmpdata = tmpobj as Table_PvpSummary;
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
        if (dicData != null)
        {
            dicData.Clear();
        }
    }

    public Table_PvpSummary this[ulong iTableId]
    {
        get
        {
            if (m_data.ContainsKey(iTableId))
            {
                return m_data[iTableId];
            }
            CAppLogPrint.ErrorFormat("PVP总表不存在该数据：{0}", iTableId);
            return null;
        }
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, or null when no row has that type.
    /// </summary>
    public List<ulong> Get(EGameMatchType eType)
    {
        if (dicData.ContainsKey(eType))
        {
            return dicData[eType];
        }
        return null;
    }

    public ulong GetTableId(EGameMatchType eType, int MatchType, int sceneId)
    {
        if (!dicData.ContainsKey(eType))
        {
            return 0;
        }
        List<ulong> lists = dicData[eType];
        Table_PvpSummary tmpItem = null;
        // Takes the first row of the type whose iMapGroup equals sceneId and whose PvpPlay entry,
        // found through iPlayerId, has an eMatchType equal to MatchType. For example, sceneId 3
        // and MatchType 2 match the first row with iMapGroup 3 whose play row has eMatchType 2. No
        // match logs both values and returns 0.
        foreach (var item in lists)
        {
            tmpItem = this[item];
            if (tmpItem.iMapGroup == sceneId)
            {
                Table_PvpPlay pvpPlay = TableInit.pvpPlay[tmpItem.iPlayerId];
                if (pvpPlay != null && (int)pvpPlay.eMatchType == MatchType)
                {
                    return tmpItem.ulTableId;
                }
            }
        }
        CAppLogPrint.ErrorFormat("MatchType: {0} SceneId: {1}", MatchType, sceneId);
        return 0;
    }

}
