using System.Collections.Generic;

/// <summary>
/// One rank tier in a ranked season; gradingPointMin and gradingPointMax bound the points held in
/// this tier.
/// </summary>
public class Table_RankedGameGrading : Table_DataBase
{
	/// <summary>
	/// 可用ID
	/// </summary>
	public int tableId;
	
	/// <summary>
	/// 组ID
	/// </summary>
	public int groupId;
	
	/// <summary>
	/// 名称
	/// </summary>
	public string name;

	/// <summary>
	/// 赛制
	/// </summary>
	public int gradingSet;
	
	/// <summary>
	/// 胜点(最小值)
	/// </summary>
	public int gradingPointMin;
	
	/// <summary>
	/// 胜点(最大值)
	/// </summary>
	public int gradingPointMax;

	/// <summary>
	/// 进入限制
	/// </summary>
	public Dictionary<int,int> dicLimit;

	/// <summary>
	/// 晋级赛限制局数
	/// </summary>
	public int riseTime;

	/// <summary>
	/// 晋级赛限制排名
	/// </summary>
	public int riseRanking;

	/// <summary>
	/// 晋级赛限制达到次数
	/// </summary>
	public int riseReachTimes;

	/// <summary>
	/// 晋级赛成功胜点
	/// </summary>
	public int riseSucceedPoint;

	/// <summary>
	/// 晋级赛失败胜点
	/// </summary>
	public int riseFailPoint;

	/// <summary>
	/// 降级赛限制局数
	/// </summary>
	public int declineTime;

	/// <summary>
	/// 降级赛限制排名
	/// </summary>
	public int declineRanking;

	/// <summary>
	/// 降级赛限制达到次数
	/// </summary>
	public int declineReachTimes;

	/// <summary>
	/// 降级赛成功胜点
	/// </summary>
	public int declineSucceedPoint;


	/// <summary>
	/// 降级赛失败胜点
	/// </summary>
	public int declineFailPoint;

	/// <summary>
	/// 玩法ID
	/// </summary>
	public int playId;

	/// <summary>
	/// 赛末继承(最大值)
	/// </summary>
	public int nextSeasonPoint;

	/// <summary>
	/// Gift given on promotion, as int-to-int pairs.
	/// </summary>
	public Dictionary<int,int> riseGift;

    /// <summary>
    /// 积分
    /// </summary>
    public int integra;

	/// <summary>
	/// 段位icon图片
	/// </summary>
	public string                  gradeIcon;

	/// <summary>
	/// 段位名称图片
	/// </summary>
	public string                  nameIcon;

	/// <summary>
	/// AIscore改变
	/// </summary>
	public List<string>                  listAIScore;


}
