/*
 * Builds Table_RechargeData entries from T_Recharge rows by fixed column positions, keyed by the
 * row key, and answers purchase-related queries over them. Optional trailing columns are read only
 * when the row is long enough. GetAll lists open entries, GetAllProductIds collects product ids,
 * and GetMonthCardId finds the row of type 0.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// T_Recharge.txt表
/// </summary>
public class Recharge_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_RechargeData> m_data = new Dictionary<int, Table_RechargeData>();

    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    public override string GetTableName()
    {
        return "T_Recharge";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_RechargeData rechargeData = new Table_RechargeData();
        // The id comes from the row key, not a cell. Cells 1 to 13 are read below in an order
        // unrelated to their positions, and a row needs at least 14 cells.
        rechargeData.mTableID = pair.Key;
        rechargeData.mAddDiamond = Utils.ToInt32(pair.Value[6].ToString());
        rechargeData.mADDpercent = Utils.ToInt32(pair.Value[7].ToString());
        rechargeData.mDebug = pair.Value[1].ToString();
        rechargeData.mDiamond = Utils.ToInt32(pair.Value[5].ToString());
        rechargeData.mMarket = pair.Value[9].ToString();
        rechargeData.mNamekey = pair.Value[2].ToString();
        rechargeData.mPicture = pair.Value[8].ToString();
        rechargeData.mRMB = Utils.ToFloat(pair.Value[3].ToString());
        rechargeData.mType = Utils.ToInt32(pair.Value[4].ToString());
        rechargeData.mHotSale = Utils.ToBoolean(pair.Value[10].ToString());
        rechargeData.iOpen = Utils.ToInt32(pair.Value[11].ToString());
        rechargeData.mIsoIs = pair.Value[12].ToString();
        rechargeData.mIsoDebug = pair.Value[13].ToString();

        // Columns 16 and up are optional. Cell 16 needs more than 16 cells and cell 17 more than
        // 17. mTWD (cell 19) and mUSD (cell 18) are set only when there are more than 19 cells,
        // and mProductID (cell 20) needs more than 20. Fields not reached keep whatever they held
        // before.
        if (pair.Value.Count > 16)
        {
            rechargeData.lianXiang = Utils.ToInt32(pair.Value[16].ToString());
            if (pair.Value.Count > 17)
            {
                rechargeData.kuPai = Utils.ToInt32(pair.Value[17].ToString());
                if (pair.Value.Count > 19)
                {
                    rechargeData.mTWD = Utils.ToFloat(pair.Value[19].ToString());
                    if (pair.Value.Count > 18)
                    {
                        rechargeData.mUSD = Utils.ToFloat(pair.Value[18].ToString());
                        if (pair.Value.Count > 20)
                        {
                            rechargeData.mProductID = pair.Value[20].ToString();
                        }
                    }
                }
            }
        }
        m_data.Add(rechargeData.mTableID, rechargeData);

        return rechargeData;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_RechargeData temp = tmpobj as Table_RechargeData;
        if (temp == null)
        {
            return false;
        }
        return true;
    }

    #region 自定义函数

    public Table_RechargeData this[int id]
    {
        get
        {
            try
            {
                // A missing id makes the dictionary throw, and the catch turns that into null.
                return m_data[id];
            }
            catch
            {
                return null;
            }
        }
    }

    public List<int> GetAll()
    {
        List<int> tmplist = new List<int>();
        foreach (KeyValuePair<int, Table_RechargeData> item in m_data)
        {
            // Entries with iOpen 0 are left out; any other value counts as open.
            if (item.Value.iOpen != 0)
            {
                tmplist.Add(item.Key);
            }
        }
        return tmplist;
    }

    /// <summary>
    /// 获取所有的产品id
    /// </summary>
    public List<string> GetAllProductIds()
    {
        List<string> tmplist = new List<string>();
        foreach (var item in m_data)
        {
            // Rows shorter than 21 cells contribute whatever mProductID held before loading.
            if (item.Value != null)
            {
                tmplist.Add(item.Value.mProductID);
            }
        }
        return tmplist;
    }

    /// <summary>
    /// 获取月卡充值的表格ID
    /// </summary>
    public int GetMonthCardId()
    {
        // The first entry of type 0 in enumeration order wins; 0 is returned when none exists.
        foreach (KeyValuePair<int, Table_RechargeData> kvp in m_data)
        {
            if (kvp.Value.mType == 0)
            {
                return kvp.Value.mTableID;
            }
        }
        return 0;
    }


    /// <summary>
    /// 数目
    /// </summary>
    public int Count
    {
        get { return m_data.Count; }
    }




    #endregion
}
