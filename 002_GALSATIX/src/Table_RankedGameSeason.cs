using System;
using System.Collections.Generic;

/// <summary>
/// Ranked season row; startTime and endTime bound the season.
/// </summary>
public class Table_RankedGameSeason : Table_DataBase
{
	/// <summary>
	/// 可用ID
	/// </summary>
	public int tableId;
	
	/// <summary>
	/// 名称
	/// </summary>
	public string name;
	
	/// <summary>
	/// 背景图片
	/// </summary>
	public string backgroundPath;
	
	/// <summary>
	/// Logo图片
	/// </summary>
	public string logoPath;
	
	/// <summary>
	/// 描述
	/// </summary>
	public string desc;
	
	/// <summary>
	/// 赛季开启时间
	/// </summary>
	public DateTime startTime;
	
	/// <summary>
	/// 赛季结束时间
	/// </summary>
	public DateTime endTime;
	
	/// <summary>
	/// 赛制表段位组
	/// </summary>
	public int gradId;
	
	/// <summary>
	/// 进入限制
	/// </summary>
	public int openLimitLogic;
	
	/// <summary>
	/// 赛季PR段位界面显示
	/// </summary>
	public Dictionary<int,int> dicLimitParam;
	
	/// <summary>
	/// 结算奖励
	/// </summary>
	public int rewardLogic;
	
	/// <summary>
	/// 按段位奖励
	/// </summary>
	public int rewardParam;
	
	/// <summary>
	/// 结算奖励
	/// </summary>
	public Dictionary<int,int> dicRewardGift;
	
	/// <summary>
	/// 守成赛KEEP名次次数
	/// </summary>
	public int positionTimes;
	
	/// <summary>
	/// 守成赛KEEP胜点
	/// </summary>
	public int positionPoint;
	
	/// <summary>
	/// 赛季详细
	/// </summary>
	public string desc2;
}
