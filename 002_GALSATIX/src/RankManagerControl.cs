/*
 * Requests leaderboard data from the server and fills RankManagerModel with the reply, keeping
 * state per type so that repeated views can reuse cached lists. dicRankBool records whether a type
 * has loaded data, and dicLateRefreshTime records when it was last requested. IsClearData clears
 * any type older than RefreshTime and marks it unloaded. A request stores the caller's callback,
 * opens a loading dialog and sends SearchRankInfo. SendRankInfoFromWeb then rebuilds the list,
 * finds the player's own entry and answers the stored callback. PostInit and InitDataInfo create
 * the model references and dictionaries, so they must run before any request.
 */
using System;
using System.Collections.Generic;
using static EventManager;

public class RankManagerControl : ControlBase
{
	RankManagerModel rankModel;
	PlayerAttriModel playerModel;
	Dictionary<ERankType, uint> dicLateRefreshTime;
	Dictionary<ERankType, bool> dicRankBool;
	/// <summary>
	/// Overwritten in InitDataInfo from the RankRefreshTime constant, and compared against
	/// differences of NetTime.uNetTime.
	/// </summary>
	int RefreshTime = 3;

	public override void PostInit()
	{
		base.PostInit();

		rankModel = ModelManager.GetModel<RankManagerModel>();
		playerModel = ModelManager.GetModel<PlayerAttriModel>();
	}

	public override void InitDataInfo()
	{
		base.InitDataInfo();

		dicLateRefreshTime = new Dictionary<ERankType, uint>();
		dicRankBool = new Dictionary<ERankType, bool>();
		RefreshTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.RankRefreshTime);
	}
	/// <summary>
	/// RankBar是否已经刷新数据
	/// </summary>
	public bool IsLoaded(ERankType type)
	{
		// A type that was never requested counts as not loaded.
		if (!dicRankBool.ContainsKey(type))
		{
			return false;
		}
		return dicRankBool[type];
	}
	/// <summary>
	/// 检测并发送协议
	/// </summary>
	public void CheckSendNetRank(ERankType type, int index, Action<ResponseBase> action)
	{
		if (dicRankBool.ContainsKey(type))
		{
			// Data that is already loaded answers the callback at once with a default ResponseBase
			// and sends nothing.
			if (dicRankBool[type])
			{
				action.Invoke(new ResponseBase());
				return;
			}
		}
		int StartIndex = 0;
		// The request time is recorded before sending so that IsClearData can expire the list
		// later; entries 0 to 99 are requested.
		dicLateRefreshTime[type] = NetTime.uNetTime;
		int StopIndex = 99;
		UIPublicManager.OpenDialogLoading("NetConnect_24", 1);
		_NetClientCall = action;

		if (StartIndex > 0)
		{
			StartIndex += 1;
		}
		SendRankInfo((int)type, StartIndex, StopIndex);
	}
	/// <summary>
	/// 检测并发送协议
	/// </summary>
	public void Send_ListRank(Action<ResponseBase> action, ERankType type, int startIndex, int stopIndex)
	{
		int BarNum = 0;
		// Expires stale types first, so a cached type older than RefreshTime is fetched again
		// instead of answered from cache.
		IsClearData();
		if (dicRankBool.ContainsKey(type))
		{
			if (dicRankBool[type])
			{
				action.Invoke(new ResponseBase());
				return;
			}
		}
		
		if (BarNum >= stopIndex)
		{
			action.Invoke(new ResponseBase());
			return;
		}
		
		_NetClientCall = action;
		UIPublicManager.OpenDialogLoading("NetConnect_24", 1);
		SendRankInfo((int)type, startIndex, stopIndex);
	}
	#region /*- 协议定义 -*/
	private void SendRankInfo(int type, int startindex, int stopindex)
	{
		LogInfo("发送- 排行信息：type:{0} startIndex:{1} endIndex:{2}",type,startindex,stopindex);
		m_packet.AddPacket("type", type);
		m_packet.AddPacket("startindex", startindex);
		m_packet.AddPacket("stopindex", stopindex);
		m_packet.SendPacket("SearchRankInfo", false);
	}
	public void SendRankInfoFromWeb(RecvMessage rmg)
	{
		LogInfo("接收-排行信息：{0}", rmg.LogInfo());
		ERankType type = (ERankType)rmg.GetDataI("type");
		// The type is marked loaded as soon as any reply arrives, even one without rankInfo.
		if (dicRankBool.ContainsKey(type))
		{
			dicRankBool[type] = true;
		}
		else
		{
			dicRankBool.Add(type, true);
		}
		int MyRank = rmg.GetDataI("myrank");
		RecvMessage RankInfo = rmg.GetDataR("rankInfo");
		RankBaseInfo MeInfo = null;
		if (RankInfo != null)
		{
			rankModel.Clear(type);
			foreach (var info in RankInfo.GetDataO())
			{
				// MeInfo takes each added entry and drops it again unless the player id matches.
				// Once the player's own entry is found, it is kept, because later entries no
				// longer replace it.
				if (MeInfo == null)
				{
					MeInfo = AddRankInfo(type, info);
				}
				else
				{
					AddRankInfo(type, info);
				}
				//找自己
				if (null != MeInfo && MeInfo.ulPlayerId != playerModel.GetPlayerId())
				{
					MeInfo = null;
				}
			}
			rankModel.Sort(type);
		}
		//没有找到自己
		if (MeInfo == null)
		{
			MeInfo = GetRankByType(type);
			MeInfo.InitMySelf(MyRank);
		}

		rankModel.AddMeRankInfo(type, MeInfo);

		// Answers the callback stored by the request with a success response.
		OnNetActionCall(new ResponseBase(EErrorCode.ErrorCode_Success));
	}
	public void ReceiveFirstName(RecvMessage akb)
	{
		LogInfo("接收-榜首信息：{0}", akb.LogInfo());

		ERankType type = ERankType.Max;
		foreach(var info in akb.GetDataO())
		{
			type = (ERankType)info.GetDataI("type");
			string name = info.GetDataS("name");
			rankModel.AddFirstName(type,name);
		}

	}
	#endregion
	private RankBaseInfo AddRankInfo(ERankType type, RecvMessage rmg)
	{
		// The server rank is shifted up by one, so a server value of -1 becomes 0 and the row is
		// skipped; a row with an empty playerId is skipped too.
		int iRank = rmg.GetDataI("rank")+1;
		if (iRank == 0)
		{
			return null;
		}
		string sPlayerId = rmg.GetDataS("playerId");
		if (sPlayerId == string.Empty)
		{
			return null;
		}
		RankBaseInfo rankItemInfo = GetRankByType(type); 
		
		rankItemInfo.InitData_S(rmg);

		rankModel.AddRankInfo(type, rankItemInfo);

		return rankItemInfo;
	}
	#region /*- 功能 -*/
	//检测数据刷新
	public bool IsClearData()
	{
		// Expired types are gathered first and their timestamps reset after the loop, because
		// changing a dictionary while enumerating it throws.
		var enumerator = dicLateRefreshTime.GetEnumerator();
		List<ERankType> refreshType = new List<ERankType>();
		while (enumerator.MoveNext())
		{
			//检测刷新时间，给数据情况
			if ((NetTime.uNetTime - enumerator.Current.Value) > RefreshTime)
			{
				rankModel.Clear(enumerator.Current.Key);
				refreshType.Add(enumerator.Current.Key);
				if (dicRankBool.ContainsKey(enumerator.Current.Key))
				{
					dicRankBool[enumerator.Current.Key] = false;
				}
			}
		}

		if (refreshType.Count > 0)
		{
			foreach (var item in refreshType)
			{
				dicLateRefreshTime[item] = NetTime.uNetTime;
			}
		}
		return true;
	}

	public void ResetTimer(ERankType eType)// 排行界面查看排行时间 在强制刷新 进入游戏时使用
	{
		if (dicLateRefreshTime.ContainsKey(eType))
		{
			// A time of 0 makes the next IsClearData treat the type as expired.
			dicLateRefreshTime[eType] = 0;
		}
		if (dicRankBool.ContainsKey(eType))
		{
			dicRankBool[eType] = false;
		}
	}

	/// <summary>
	/// Maps each type to its RankBaseInfo subclass; types not listed give null.
	/// </summary>
	public RankBaseInfo GetRankByType(ERankType eType)
	{
		RankBaseInfo rankInfo = null;
		switch (eType)
		{
			case ERankType.LevelRank:
				rankInfo = new RankLevelInfo();
				break;
			case ERankType.CarRank:
				rankInfo = new RankCarInfo();
				break;
			case ERankType.ERankedGameLocalS:
			case ERankType.ERankedGameFriend:
				rankInfo = new RankedGameInfo();
				break;
			case ERankType.ERankType_CarPerformance:
				rankInfo = new RankGarageInfo();
				break;
			case ERankType.ERankType_Normal_Star:
			case ERankType.ERankType_High_Star:
			case ERankType.ERankType_Star:
				rankInfo = new RankChapterInfo();
				break;
			default:
			break;
		}
		return rankInfo;
	}
	#endregion
}
