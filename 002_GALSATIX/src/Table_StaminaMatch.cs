/*
 * Stamina match row, a plain class not derived from Table_DataBase: type, level, names, icon,
 * animation, prerequisite task, normal and perfect reward dictionaries, player level and PR
 * requirements, match count and time settings.
 */
using System;
using System.Collections.Generic;


public class Table_StaminaMatch
{
	/// <summary>
	/// ID
	/// </summary>
	public int                    tableId;
	
	/// <summary>
	/// 类型
	/// </summary>
	public int                 Type;
	
	/// <summary>
	/// 级别
	/// </summary>
	public int                 Level;
	public string                  Name;
	public string                  MatchName;
	public string                  Icon;
	public string                  AnimName;
	/// <summary>
	/// 描述
	/// </summary>
	public string                  Desc;
	public int                 FrontTask;
	/// <summary>
	/// Both reward dictionaries have no initializer and stay null until assigned.
	/// </summary>
	public Dictionary<int,int>		dicReward;
	public Dictionary<int,int>		PrefectReward;
	public int                 PlayerLevel;
	public int                 PR;

	public int                 PerfectPR;
	
	/// <summary>
	/// 竞赛场数
	/// </summary>
	public int                 Number;
	public int                 Time;
	public int					ACCTime;
	public int					ACCConsumeTime;
}
