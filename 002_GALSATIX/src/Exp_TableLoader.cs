/*
 * Loads the level experience table into an id-keyed dictionary and a list. Once loading is done,
 * it builds a running total of experience from that list. LoadSingleData fills both collections
 * one row at a time, and OnLoaded then sorts the list and computes the totals. GetExpStart reads
 * the totals by index. GetExpBetween sums per-row experience straight from the dictionary. The
 * totals exist only after OnLoaded has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Exp_TableLoader : CTextBaseProcessor
{
    /// <summary>
    /// Holds rows by table id, for the indexer and GetExpBetween.
    /// </summary>
    private Dictionary<int, Table_ExpData> m_data = new Dictionary<int, Table_ExpData>();
    /// <summary>
    /// Holds the same rows as m_data, in load order until OnLoaded sorts them by id.
    /// </summary>
    private List<Table_ExpData> m_list = new List<Table_ExpData>();
    /// <summary>
    /// Only m_data is cleared here; m_list and startExp keep their contents.
    /// </summary>
    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    public override string GetTableName()
    {
        return "T_Exp";
    }

    //上一个需要的升级经验
    private List<int> startExp = new List<int>();

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_ExpData expData = new Table_ExpData();
        expData.mTableID = pair.Key;
        // Column 0 is not read, since the id comes from the row key.
        expData.mExp = Utils.ToInt32(pair.Value[1].ToString());
        expData.mGus = Utils.ToInt32(pair.Value[2].ToString());
        expData.mGetGus = Utils.ToInt32(pair.Value[3].ToString());
        expData.mNormalShop = Utils.ToInt32(pair.Value[4].ToString());
        expData.mVipShop = Utils.ToInt32(pair.Value[5].ToString());
        expData.mBlackShop = Utils.ToInt32(pair.Value[6].ToString());
        expData.mTeamShop = Utils.ToInt32(pair.Value[7].ToString());
        expData.mNormalDraw = Utils.ToInt32(pair.Value[8].ToString());
        expData.mTenNormalDraw = Utils.ToInt32(pair.Value[9].ToString());
        expData.mFristNormalDraw = Utils.ToInt32(pair.Value[10].ToString());
        expData.mDiamondDraw = Utils.ToInt32(pair.Value[11].ToString());
        expData.mTenDiamondDraw = Utils.ToInt32(pair.Value[12].ToString());
        expData.mFristDiamondDraw = Utils.ToInt32(pair.Value[13].ToString());
        expData.mMedalDraw = Utils.ToInt32(pair.Value[14].ToString());
        expData.mMedalShop = Utils.ToInt32(pair.Value[15].ToString());
        expData.mGuideNo = Utils.ToInt32(pair.Value[16].ToString());
        expData.mTicket = Utils.ToInt32(pair.Value[17].ToString());
        expData.iFirstTenNormalDraw = Utils.ToInt32(pair.Value[18].ToString());
        expData.iFirstTwenDiamondDraw = Utils.ToInt32(pair.Value[19].ToString());
        expData.mquickMatchPlayer = Utils.ToInt32(pair.Value[20].ToString());
        // Columns 21 to 27 hold float lists joined by '-'. Column 28 uses '|' instead.
        expData.listPlayerPR = Utils.ToList<float>(pair.Value[21].ToString(), '-');
        expData.listAIPR1 = Utils.ToList<float>(pair.Value[22].ToString(), '-');
        expData.AIBrainLevel1 = Utils.ToInt32(pair.Value[23].ToString());
        expData.listAIPR2 = Utils.ToList<float>(pair.Value[24].ToString(), '-');
        expData.AIBrainLevel2 = Utils.ToInt32(pair.Value[25].ToString());
        expData.listAIPR3 = Utils.ToList<float>(pair.Value[26].ToString(), '-');
        expData.AIBrainLevel3 = Utils.ToInt32(pair.Value[27].ToString());
        expData.listVOD = Utils.ToList<float>(pair.Value[28].ToString(), '|');
        // Columns 29 and 30 are read only when the row has at least 31 values. Shorter rows leave
        // both fields at their defaults.
        if (pair.Value.Count > 30)
        {
            expData.mDrawPoint = Utils.ToInt32(pair.Value[29].ToString());
            expData.mDrawCertificate = Utils.ToInt32(pair.Value[30].ToString());
        }

        // Dictionary.Add throws ArgumentException on a repeated id.
        m_data.Add(expData.mTableID, expData);
        m_list.Add(expData);
        return expData;
    }

    //检查数据
    protected override bool checkData(object tmpobj)
    {
        Table_ExpData data = tmpobj as Table_ExpData;
        if (data == null)
        {
            return false;
        }
        return true;
    }

    //数据加载完成
    protected override void OnLoaded()
    {
        base.OnLoaded();
        //确保升序
        m_list.Sort(delegate(Table_ExpData a, Table_ExpData b)
        {
            // Subtracting the ids gives ascending order by mTableID, so the running totals follow
            // id order rather than file order.
            return a.mTableID - b.mTableID;
        });
        int listlen = m_list.Count;
        int tmpExp = 0;
        // Two zeros are added first, so index 0 and index 1 both give 0, and the total of the
        // first k rows sits at index k+1.
        startExp.Add(0);
        startExp.Add(0);

        // Example: sorted rows with mExp 100, 200 and 300 give startExp = [0, 0, 100, 300, 600],
        // so GetExpStart(3) returns 300.
        for (int i = 0; i < listlen; i++)
        {
            Table_ExpData expData = m_list[i];
            tmpExp += expData.mExp;
            startExp.Add(tmpExp);
        }
    }

    //获取数据
    public Table_ExpData this[int id]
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

    //获取升级需求经验
    public int GetExpStart(int level)
    {
        // Reads the running total built in OnLoaded. A level outside 0 to row count + 1 makes the
        // List indexer throw ArgumentOutOfRangeException.
        return startExp[level];
    }

    /// <summary>
    /// Sums mExp for ids from start up to but not including end. Ids missing in between are
    /// skipped.
    /// </summary>
    public int GetExpBetween(int start, int end)
    {

        // Returns -1 if either end id is not a row. If start >= end, the loop does not run and the
        // result is 0. Example: ids 1, 2 and 3 with mExp 10, 20 and 30 give GetExpBetween(1, 3) =
        // 30.
        if (!m_data.ContainsKey(start) || !m_data.ContainsKey(end))
        {
            return -1;
        }
        int totalexp = 0;
        for (int i = start; i < end; i++)
        {
            if (!m_data.ContainsKey(i))
            {
                continue;
            }
            Table_ExpData expData = m_data[i];
            totalexp += expData.mExp;
        }
        return totalexp;
    }

    /// <summary>
    /// Index 0, 1 or 2 picks the first, second or third AI list. Any other index falls back to the
    /// first.
    /// </summary>
    private List<float> GetAIRange(Table_ExpData expData, int index)
    {
        List<float> listpr = null;
        switch (index)
        {
            case 0:
                listpr = expData.listAIPR1;
                break;
            case 1:
                listpr = expData.listAIPR2;
                break;
            case 2:
                listpr = expData.listAIPR3;
                break;
            default:
                listpr = expData.listAIPR1;
                break;
        }
        return listpr;
    }
}
