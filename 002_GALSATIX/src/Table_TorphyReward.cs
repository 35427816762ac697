using System.Collections.Generic;

//积分赛奖励表
public class Table_TorphyReward : Table_DataBase
{
	/// <summary>
	/// ID
	/// </summary>
	public int tableId;
	
	/// <summary>
	/// 积分赛ID
	/// </summary>
	public int groupId;
	
	/// <summary>
	/// 奖励类型
	/// </summary>
	public int type;
	
	/// <summary>
	/// 排序
	/// </summary>
	public int order;
	
	/// <summary>
	/// 名次
	/// </summary>
	public List<int> listRank;
	
	/// <summary>
	/// 奖励物品
	/// </summary>
	public Dictionary<int,int> dicReward;
	
	/// <summary>
	/// 奖励名称
	/// </summary>
	public string rewardName;
	
	/// <summary>
	/// 奖励描述
	/// </summary>
	public string rewardDesc;
}
