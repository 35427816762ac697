/*
 * Loads T_LevelReward rows into a lookup keyed by row id. Each entry holds a money type and
 * amount, experience, a drop id and a sweep reward map copied from the id-to-count map that
 * Utils.TplHelp1 returns for column 6. The indexer catches the missing-key exception and returns
 * null.
 */
using System.Collections.Generic;

public class LevelReward_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_LevelRewardData> m_data = new Dictionary<int, Table_LevelRewardData>();

    #region Base Include

    public override string GetTableName()
    {
        return "T_LevelReward";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        //这里用于跳过备注
        Table_LevelRewardData data = new Table_LevelRewardData();
        data._iRewardId = pair.Key;
        data._eEconomicMoney = (EEconomic_Type)Utils.ToInt32(pair.Value[2].ToString());
        data._iMoneyNum = Utils.ToInt32(pair.Value[3].ToString());
        data._iEXP = Utils.ToInt32(pair.Value[4].ToString());
        data._iDropId = Utils.ToInt32(pair.Value[5].ToString());

        string packs = pair.Value[6].ToString();
        Dictionary<int, int> dicPack = Utils.TplHelp1(packs);
        // Each id-to-count pair from column 6 is copied one by one into the entry's own sweep
        // reward collection.
        foreach (var itor in dicPack)
        {
            data._dSweepRewardId.Add(itor.Key,itor.Value);
        }

        // Dictionary.Add throws when two rows share an id.
        m_data.Add(data._iRewardId, data);

        return data;
    }

    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    protected override bool checkData(object tmpobj)
    {
        Table_LevelRewardData data = (tmpobj as Table_LevelRewardData);
        if (data == null)
        {
            return false;
        }
        return true;
    }
    
    public Table_LevelRewardData this[int id]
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
    #endregion
}
