/*
 * Parses each T_Torphy row into a Table_Torphy, using the ToCupReward, ToLimit and ToAIList
 * helpers to split the packed cells. Each row is stored in dicTorphy under its row key, and the
 * distinct trophy picture names are collected along the way. The rank queries read the reward
 * lists that loading builds, so they can only answer after rows are loaded. Close empties both
 * collections.
 */
using System;
using System.Collections.Generic;
public class TorPhy_TableLoader : CTextBaseProcessor
{
	private Dictionary<int, Table_Torphy> dicTorphy = new Dictionary<int, Table_Torphy>();
    /// <summary>
    /// Distinct _sTorphyPic01 values in first-seen order, handed out by GetPicture.
    /// </summary>
    private List<string> listPicture = new List<string>();

	public override string GetTableName()
	{
		return "T_Torphy";
	}

	protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
	{
        Table_Torphy rd = new Table_Torphy();
        rd._iTableId = pair.Key;
        rd._sName = pair.Value[1].ToString();
        // DateTime.Parse follows the current culture and throws FormatException on an empty or
        // malformed cell.
        rd._startDate=DateTime.Parse(pair.Value[2].ToString());
        rd._sEndDate = DateTime.Parse(pair.Value[3].ToString());
        rd.listpvpId = Utils.ToList<ulong>(pair.Value[4].ToString(),'|');
        string alistai = pair.Value[5].ToString();
        rd._listAI =ToAIList(alistai);
        string aLimit = pair.Value[6].ToString();
        rd._dicLimit = ToLimit(aLimit);
        
        // Match reward cells 7 to 9 are optional. Each present cell gets a rank ceiling of 1, 3 or
        // int.MaxValue and an id of 0, 1 or 2. Empty cells are skipped, so a list position can
        // differ from the reward's id.
        string matchReward0 = pair.Value[7].ToString();
        if (!string.IsNullOrEmpty(matchReward0))
        {
            CupRewardInfo cri = ToCupReward(matchReward0, 1, 0);
            rd._listMatchReward.Add(cri);
        }

        string matchReward1 = pair.Value[8].ToString();
        if (!string.IsNullOrEmpty(matchReward1))
        {
            CupRewardInfo cri = ToCupReward(matchReward1, 3, 1);
            rd._listMatchReward.Add(cri);
        }

        string matchReward2 = pair.Value[9].ToString();
        if (!string.IsNullOrEmpty(matchReward2))
        {
            CupRewardInfo cri = ToCupReward(matchReward2, int.MaxValue, 2);
            rd._listMatchReward.Add(cri);
        }
        
        // Rank reward cells 10 to 16 are all required, with ceilings 5, 25, 100, 500, 1000, 5000
        // and 10000. An empty cell splits to a single empty piece, which int.Parse inside
        // ToCupReward rejects with FormatException.
        string moneyReward0 = pair.Value[10].ToString();
        CupRewardInfo moneyRewardInfo = ToCupReward(moneyReward0, 5, 0);
        rd._listRankReward.Add(moneyRewardInfo);


        string moneyReward1 = pair.Value[11].ToString();
        CupRewardInfo moneyRewardInfo1 = ToCupReward(moneyReward1, 25,1);
        rd._listRankReward.Add(moneyRewardInfo1);
        
        string moneyReward2 = pair.Value[12].ToString();
        CupRewardInfo moneyRewardInfo2 = ToCupReward(moneyReward2, 100,2);
        rd._listRankReward.Add(moneyRewardInfo2);

        string moneyReward3 = pair.Value[13].ToString();
        CupRewardInfo moneyRewardInfo3 = ToCupReward(moneyReward3, 500,3);
        rd._listRankReward.Add(moneyRewardInfo3);

        string moneyReward4 = pair.Value[14].ToString();
        CupRewardInfo moneyRewardInfo4 = ToCupReward(moneyReward4, 1000,4);
        rd._listRankReward.Add(moneyRewardInfo4);

        string moneyReward5 = pair.Value[15].ToString();
        CupRewardInfo moneyRewardInfo5 = ToCupReward(moneyReward5, 5000,5);
        rd._listRankReward.Add(moneyRewardInfo5);

        string moneyReward6 = pair.Value[16].ToString();
        CupRewardInfo moneyRewardInfo6 = ToCupReward(moneyReward6, 10000,6);
        rd._listRankReward.Add(moneyRewardInfo6);

        rd._sTorphyPic01 = pair.Value[17].ToString();
        rd.desc = pair.Value[18].ToString();
        rd.torphyReward = Utils.ToInt32(pair.Value[19].ToString());
        rd.listPRLimit = Utils.ToList<int>(pair.Value[20].ToString(), '|');
		// Dictionary.Add throws ArgumentException on a repeated row key, so each id may appear
		// once per load.
		dicTorphy.Add(rd._iTableId, rd);
        // Contains is a linear scan that keeps the picture list free of repeats.
        if (!listPicture.Contains(rd._sTorphyPic01))
        {
            this.listPicture.Add(rd._sTorphyPic01);
        }
		return rd;
	}

	protected override bool checkData(object tmpobj)
	{
		Table_Torphy rd = tmpobj as Table_Torphy;
		if (rd == null)
		{
			return false;
		}
		return true;
	}
    public override void Close()
    {
        dicTorphy.Clear();
        listPicture.Clear();
    }

	/// <summary>
	/// A missing id raises KeyNotFoundException, which is caught here; the id is logged and null is
	/// returned.
	/// </summary>
	public Table_Torphy this [int id]
	{
		get
		{
			try
			{
				return dicTorphy[id];
			}
				catch {
				CAppLogPrint.ErrorFormat("T_Torphy 表不存在改数据 id {0}",id);
				return null;
				}
		}
	}
    /// <summary>
    /// Returns the live dictionary rather than a copy, so a later Close also empties what callers
    /// hold.
    /// </summary>
    public Dictionary<int,Table_Torphy> GetAll()
    {
        return dicTorphy;
    }
    
    public List<string> GetPicture()
    {
        return listPicture;
    }
    /// <summary>
    /// Reads "itemId|count", so "1001|5" gives item 1001 with count 5 and _bIsGold false. Item ids
    /// of 10 or less set _bIsGold. A cell with no '|' throws IndexOutOfRangeException at res[1].
    /// </summary>
    public CupRewardInfo ToCupReward(string reward,int rank,int index)
    {
        string[] res=reward.Split('|');
        
        return new CupRewardInfo()
        {
          
            _bIsGold=int.Parse(res[0])<=10?true:false,
            _iItemId=int.Parse(res[0]),
            _iCount=int.Parse(res[1]),
            _iRank=rank,
            id = index

        };
    }
    /// <summary>
    /// Parses "k|v-k|v" into a dictionary, so "1|20-2|30" gives {1:20, 2:30}. Parsing stops at the
    /// first piece without a '|' and returns what was gathered, so an empty cell yields an empty
    /// dictionary. A repeated key throws on Add.
    /// </summary>
    public Dictionary<int, int> ToLimit(string limit)
    {
        string[] res = limit.Split('-');
        Dictionary<int, int> dic = new Dictionary<int, int>();
        if (res.Length < 1)
            return dic;
        foreach (string str in res)
        {
            string[] stemp=str.Split('|');
            if (stemp.Length <= 1)
                return dic;
            dic.Add(int.Parse(stemp[0]), int.Parse(stemp[1]));

        }
        return dic;


    }
    /// <summary>
    /// Turns "3|7|9" into [3, 7, 9]. Every piece goes through int.Parse, so an empty cell or a
    /// trailing '|' throws FormatException.
    /// </summary>
    public List<int> ToAIList(string ai)
    {
        string[] res =ai.Split('|');
        List<int> listAIId = new List<int>();
        foreach (string str in res)
        {
            listAIId.Add(int.Parse(str));
            
        }
        return listAIId;
    }
    /// <summary>
    /// Returns the positions in _listMatchReward whose rank ceiling is at least iRank. An unknown
    /// id or a rank below 1 returns null. With all three match rewards present, rank 2 yields [1,
    /// 2] (ceilings 3 and int.MaxValue) and rank 1 yields [0, 1, 2].
    /// </summary>
    public List<int> GetMatchRewardByRank(int pvpId,int iRank)
    {
        if (dicTorphy.ContainsKey(pvpId)==false ||iRank<=0)
        {
            return null;
        }
        Table_Torphy torphy = dicTorphy[pvpId];
        List<int> listMatchReward = new List<int>();
        for (int i = 0, len = torphy._listMatchReward.Count; i < len;i++ )
        {
            if (iRank <= torphy._listMatchReward[i]._iRank)
            {
                listMatchReward.Add(i);
            }
        }
        return listMatchReward;

    }

    /// <summary>
    /// Applies the same ceiling test to _listRankReward. Rank 30 yields [2, 3, 4, 5, 6], the
    /// entries with ceilings 100 to 10000. A rank above 10000 yields an empty list rather than
    /// null.
    /// </summary>
    public List<int> GetRankRewardByRank(int pvpId, int iRank)
    {
        if (dicTorphy.ContainsKey(pvpId) == false || iRank <= 0)
        {
            return null;
        }
        Table_Torphy torphy = dicTorphy[pvpId];
        List<int> rankReward = new List<int>();
        for (int i = 0, len = torphy._listRankReward.Count; i < len; i++)
        {
            if (iRank <= torphy._listRankReward[i]._iRank)
            {
                rankReward.Add(i);
            }
        }
        return rankReward;
        
    }
}
