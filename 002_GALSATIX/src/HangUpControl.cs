/*
 * HangUpResult reads a hang-up reply: the current stage id, the pass count, the reward car id, and
 * one reward entry per round, each with exp, money and items. GetTotalEXP and GetTotalGold sum
 * over those entries, and GetRewardByIndex reads one entry by its list position.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 挂机返回内容
/// </summary>
public class HangUpResult : ResponseBase
{
    public int tableId;//玩家现在关卡ID
    public int totalCount;//玩家通过的次数
    public UInt64 carId;//玩家奖励的车
    public List<LevelRewardInfo> listReward;

    public HangUpResult()
    { }

    public void InitData_S(RecvMessage rmg)
    {
        tableId = rmg.GetDataI("tableId");
        totalCount = rmg.GetDataI("totalCount");
        carId = rmg.GetDataUL("carId");
        listReward = new List<LevelRewardInfo>();
        RecvMessage msgReward = rmg.GetDataR("HangReward");
        if (msgReward != null)
        {
            // index is incremented before use, so the first reward gets stored index 1 but sits at
            // list position 0. GetRewardByIndex(0) returns that entry.
            int index = 0;
            foreach (RecvMessage msg in msgReward.GetDataO())
            {
                index++;
                listReward.Add(InitLevelReward(msg, index));
            }
        }
    }

    public LevelRewardInfo GetRewardByIndex(int index)
    {
        if (listReward == null)
        {
            return null;
        }
        // An index at or past the count returns null instead of an entry.
        if (listReward.Count <= index)
        {
            return null;
        }
        return listReward[index];
    }

    public int GetTotalEXP()
    {
        if (listReward == null)
        {
            return 0;
        }
        int count = 0;
        // Both totals return 0 when the list is empty or null.
        foreach (LevelRewardInfo info in listReward)
        {
            count += info.exp;
        }
        return count;
    }

    public int GetTotalGold()
    {
        if (listReward == null)
        {
            return 0;
        }
        int count = 0;
        foreach (LevelRewardInfo info in listReward)
        {
            count += info.gold;
        }
        return count;
    }

    private LevelRewardInfo InitLevelReward(RecvMessage rmg, int index)
    {
        LevelRewardInfo data = new LevelRewardInfo();
        data.index = index;
        data.exp = rmg.GetDataI("exp");
        // The server's money field becomes gold.
        data.gold = rmg.GetDataI("money");
        data.listItem = new List<AddItemInfo>();
        RecvMessage msgReward = rmg.GetDataR("ItemReward");
        if (msgReward != null)
        {

            foreach (RecvMessage msg in msgReward.GetDataO())
            {
                AddItemInfo item = new AddItemInfo();
                item._iItemTableId = msg.GetDataI("m_tid_id");
                item._iNum = msg.GetDataI("m_int_num");
                data.listItem.Add(item);
            }
        }
        // The parsed item list is replaced by whatever GlobalUI.GetRewardItem returns.
        data.listItem = GlobalUI.GetRewardItem(data.listItem);
        return data;

    }
}

public class LevelRewardInfo
{
    public int index;
    public int exp;
    public int gold;
    public List<AddItemInfo> listItem;
}
