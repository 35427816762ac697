/*
 * Loads T_Achievement rows into Table_AchievementData records keyed by row id, parsing title,
 * name, icon, content, condition, goal, money rewards, experience and type columns. Records are
 * read back one at a time through the indexer or all together through GetData, and Close empties
 * the store.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;

public class Achievement_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_AchievementData> m_data = new Dictionary<int, Table_AchievementData>();
    public override string GetTableName()
    {
        return "T_Achievement";
    }
    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_AchievementData achievement = new Table_AchievementData();
        achievement._iId = pair.Key;
        achievement._sTitle = pair.Value[1].ToString();
        achievement._sName = pair.Value[2].ToString();
        achievement._sIcon = pair.Value[3].ToString();
        achievement._sContent = pair.Value[4].ToString();
        // Convert.ToInt32 throws on an empty or non-numeric cell, which ends the row load.
        achievement._eCondition = (EAchievementConditionType)System.Convert.ToInt32(pair.Value[5].ToString());
        achievement._igoal = System.Convert.ToInt32(pair.Value[6].ToString());
        string _strReward = pair.Value[7].ToString();
       
        // Each pair from Utils.TplHelp1 becomes one reward: the key is cast to EEconomic_Type and
        // the value is the amount.
        foreach (KeyValuePair<int, int> rewardPair in Utils.TplHelp1(_strReward))
        {
            MoneyList reward = new MoneyList();
            reward._eType = (EEconomic_Type)rewardPair.Key;
            reward._iNum = rewardPair.Value;
            achievement._iRewardMoney.Add(reward);
        }
        achievement._iExp = System.Convert.ToInt32(pair.Value[8].ToString());       
        achievement._eAchievementType = (EAchievementType)Utils.ToInt32(pair.Value[9].ToString());       
        // A repeated id throws from Add.
        m_data.Add(achievement._iId, achievement);
        return achievement;
    }
    protected override bool checkData(object tmpobj)
    {
        Table_AchievementData tableitem = tmpobj as Table_AchievementData;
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

    public Table_AchievementData this[int id]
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
    /// <summary>
    /// A lazy iterator over the live dictionary. Each enumeration sees the current contents, and
    /// changing m_data during an enumeration throws.
    /// </summary>
    public IEnumerable<Table_AchievementData> GetData()
    {       
        foreach (var tmp in m_data)
        {
            yield return tmp.Value;
        }
    }
}
