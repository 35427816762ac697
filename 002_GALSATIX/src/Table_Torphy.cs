/*
 * Trophy row: id, name, start and end dates, PVP ids, picture, description, reward id, PR limits,
 * AI list, entry limits, and match and rank reward lists.
 */
using System;
using System.Collections.Generic;

public class Table_Torphy:Table_DataBase
{
	public int	_iTableId{get;set;}
	public string _sName{get;set;}
	public DateTime _startDate{get;set;}
	public DateTime _sEndDate{get;set;}

	/// <summary>
	/// listpvpId and listPRLimit have no initializer and stay null until assigned. The other lists
	/// and the dictionary start empty.
	/// </summary>
	public List<ulong>		listpvpId{get;set;}

	public string _sTorphyPic01{get;set;}

	public string				        desc;

	public int					        torphyReward;//调试奖励

	public List<int>			        listPRLimit;//调试积分

    public List<int>                    _listAI                 = new List<int>();
    
    public Dictionary<int, int>         _dicLimit               = new Dictionary<int, int>();


	public List<CupRewardInfo> _listMatchReward = new List<CupRewardInfo>();
	
	public List<CupRewardInfo> _listRankReward = new List<CupRewardInfo>();
}
