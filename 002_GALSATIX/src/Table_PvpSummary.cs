using System.Collections.Generic;

/// <summary>
/// Summary row for one PvP event, keyed by a ulong id.
/// </summary>
public class Table_PvpSummary : Table_DataBase
{
	/// <summary>
	/// 时间台ID
	/// </summary>
	public ulong ulTableId;
	
	/// <summary>
	/// 难度类型，单机，赛事
	/// </summary>
	public EGameMatchType eType;
	
	/// <summary>
	/// 玩家ID
	/// </summary>
	public int iPlayerId;
	
	/// <summary>
	/// 赛事类型
	/// </summary>
	public int iMapGroup;
	
	/// <summary>
	/// 广播大厅时间
	/// </summary>
	public int iDestroyTime;
	
	/// <summary>
	/// 人机匹配间隔时间
	/// </summary>
	public int iFrequency;
	
	/// <summary>
	/// 进入消费
	/// </summary>
	public int iConsumeId;
	
	/// <summary>
	/// 结算奖励
	/// </summary>
	public int iReward;
	
	/// <summary>
	/// PVP多人
	/// </summary>
	public int iOffLine;
	
	/// <summary>
	///　房间选场界面 
	/// </summary>
	public int iRoomSelect;
	
	/// <summary>
	/// 房间挂单界面 
	/// </summary>
	public int iRoomListing;
	
	/// <summary>
	/// 倒计时器
	/// </summary>
	public int prGroup;
	
	/// <summary>
	/// 倒计限制
	/// </summary>
	public int prLimit;

	/// <summary>
	/// Room-selection screen setting, the same name as the field in the level and track tables.
	/// </summary>
	public int				roomScreen;
	/// <summary>
	/// 赛事GROUP
	/// </summary>
	public int              pvpGroup;

	/// <summary>
	/// Ids used when play type or map is swapped, matching the changePlayType and changeMap flags
	/// in Table_PvpPlay.
	/// </summary>
	public List<int>		listChangePlayType;

	public List<int>		listChangeMap;
}
