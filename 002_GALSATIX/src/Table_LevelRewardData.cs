/*
 * Level reward row: money type and amount, experience, a drop id, and a sweep reward dictionary
 * keyed by int that starts empty for each row.
 */
using System.Collections.Generic;

public class Table_LevelRewardData : Table_DataBase 
{
	public int                  _iRewardId { get; set; }
	
	public EEconomic_Type       _eEconomicMoney { get; set; }
	
	/// <summary>
	/// 金钱
	/// </summary>
	public int                  _iMoneyNum { get; set; }
	
	/// <summary>
	/// 说明
	/// </summary>
	public int                  _iEXP { get; set; }
	
	public Dictionary<int, int> _dSweepRewardId         = new Dictionary<int, int>();	// 扫荡奖励
	
	public int                  _iDropId { get; set; }       //关卡掉落 掉落ID
}
