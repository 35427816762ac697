/*
 * Loads T_Vip rows, keyed by the row key, into Table_VIPData from fixed cell positions. Cell 30 is
 * turned into a list of item id and count entries. The indexer logs unknown ids, GetVipMaxLevel
 * derives the top level from the row count, and GetVIPDes reads one row's description key.
 */
using System.Collections.Generic;

public class VIP_TableLoader : CTextBaseProcessor
{
    Dictionary<int, Table_VIPData> m_data = new Dictionary<int, Table_VIPData>();

    public VIP_TableLoader()
	{
	}
    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    public override string GetTableName()
    {
        return "T_Vip";
	}

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_VIPData rd = new Table_VIPData();
        rd.iTableId = pair.Key;
        // Cells 1 to 29 are read in column order. iDiamond alone is parsed as a float, and cells
        // 12, 21, 22, 24 and 25 are read as booleans.
        rd.iDiamond = Utils.ToFloat(pair.Value[1].ToString());
        rd.iCrusade = Utils.ToInt32(pair.Value[2].ToString());
        rd.iGas = Utils.ToInt32(pair.Value[3].ToString());
        rd.iMoney = Utils.ToInt32(pair.Value[4].ToString());
        rd.iKeymap = Utils.ToInt32(pair.Value[5].ToString());
        rd.iBossmap = Utils.ToInt32(pair.Value[6].ToString());
        rd.iTicket = Utils.ToInt32(pair.Value[7].ToString());
        rd.iTicketcri = Utils.ToInt32(pair.Value[8].ToString());
        rd.iHirecar = Utils.ToInt32(pair.Value[9].ToString());
        rd.iMotorcadepiont = Utils.ToInt32(pair.Value[10].ToString());
        rd.iDonate = Utils.ToInt32(pair.Value[11].ToString());
        rd.iBlackshop = Utils.ToBoolean(pair.Value[12].ToString());
        rd.iBlackshoprefresh = Utils.ToInt32(pair.Value[13].ToString());
        rd.iBlackshoprefreshcount = Utils.ToInt32(pair.Value[14].ToString());
        rd.iNormalshoprefresh = Utils.ToInt32(pair.Value[15].ToString());
        rd.iNormalshoprefreshcount = Utils.ToInt32(pair.Value[16].ToString());
        rd.iVIPshoprefresh = Utils.ToInt32(pair.Value[17].ToString());
        rd.iVIPshoprefreshcount = Utils.ToInt32(pair.Value[18].ToString());
        rd.iMedalshoprefresh = Utils.ToInt32(pair.Value[19].ToString());
        rd.iMedalshoprefreshcount = Utils.ToInt32(pair.Value[20].ToString());
        rd.iQuickstrengthen = Utils.ToBoolean(pair.Value[21].ToString());
        rd.iQuickupgrade = Utils.ToBoolean(pair.Value[22].ToString());
        rd.iDaymap = Utils.ToInt32(pair.Value[23].ToString());
        rd.iXilian = Utils.ToBoolean(pair.Value[24].ToString());
        rd.iGuaji = Utils.ToBoolean(pair.Value[25].ToString());
        rd.iTeammap = Utils.ToInt32(pair.Value[26].ToString());

        // When the description cell is empty, iDescKey keeps whatever the new Table_VIPData holds,
        // rather than being set to an empty string; the gift icon in cell 31 is handled the same
        // way.
        if (!string.IsNullOrEmpty(pair.Value[27].ToString()))
        {
            rd.iDescKey = pair.Value[27].ToString();
        }

        rd.iGetGas = Utils.ToInt32(pair.Value[28].ToString());
        rd.iFriend = Utils.ToInt32(pair.Value[29].ToString());

        string strXiangmu = pair.Value[30].ToString();
        stItemInfo itemInfo;

        // Each key/value pair from Utils.TplHelp1 becomes one stItemInfo, with the key as item id
        // and the value as count, appended in the order the helper yields them.
        foreach (var item in Utils.TplHelp1(strXiangmu))
        {
            itemInfo = new stItemInfo();
            itemInfo._iItemId = item.Key;
            itemInfo._iItemNum = item.Value;
            rd.listVipItem.Add(itemInfo);
        }

        if (!string.IsNullOrEmpty(pair.Value[31].ToString()))
        {
            rd.sGiftIcon = pair.Value[31].ToString();
        }

        rd.iGiftPrice = Utils.ToInt32(pair.Value[32].ToString());
        rd.iGiftDisPrice = Utils.ToInt32(pair.Value[33].ToString());
        rd.iGiftId = Utils.ToInt32(pair.Value[34].ToString());
        rd.iGiftEffect = Utils.ToInt32(pair.Value[35].ToString());
        rd.iStarNum = Utils.ToInt32(pair.Value[36].ToString());
        rd.sceneChallenge = Utils.ToInt32(pair.Value[37].ToString());
        rd.sGiftDes = pair.Value[38].ToString();

        // Cells 39 and 40 are skipped. Cell 41 is optional, so rows with 41 or fewer cells leave
        // FreeContainerID as constructed.
        if (pair.Value.Count > 41)
        {
            rd.FreeContainerID = Utils.ToInt32(pair.Value[41].ToString());
        }
        
        // A repeated row key throws ArgumentException on Add.
        m_data.Add(rd.iTableId, rd);

		return rd;
	}

    protected override bool checkData(object tmpobj)
    {
        Table_VIPData rd = tmpobj as Table_VIPData;
        if (rd == null)
        {
            return false;
        }
        return true;
    }

    public Table_VIPData this[int id]
    {
        get
        {
            if (m_data.ContainsKey(id))
            {
                return m_data[id];
            }

            // Logs the missing id and returns null instead of throwing.
            CAppLogPrint.ErrorFormat("T_VIP 不存在 Id " + id);
            return null;
        }
    }
    /// <summary>
    /// 最大VIP等级
    /// </summary>
	public int GetVipMaxLevel
	{
		get{
			// One less than the row count, so 11 rows for levels 0 to 10 give 10. This equals the
			// highest key only when the keys start at 0 and have no gaps.
			return m_data.Count-1;
		}
	}
    
    
    /// <summary>
    /// 获取VIP描述key
    /// </summary>
    /// <returns></returns>
    public string GetVIPDes(int _level )
    {
        string result = null;
        Table_VIPData vipData = null;
        // Returns null for an unknown level. Otherwise it returns iDescKey as loaded, which is
        // unset when the row's description cell was empty.
        if ( !m_data.ContainsKey(_level) )
        { return null; }

        if ( m_data.TryGetValue( _level , out vipData ) )
        {
            result = vipData.iDescKey;
            return result;
        }
        return null;
    }

}
