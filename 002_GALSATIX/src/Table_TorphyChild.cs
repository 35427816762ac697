public class Table_TorphyChild : Table_DataBase
{
	/// <summary>
	/// ID
	/// </summary>
	public int iTableId;
	
	/// <summary>
	/// 奖杯名字
	/// </summary>
	public string sTorphyName;
	
	/// <summary>
	/// 难道名称
	/// </summary>
	public string sName;
	
	/// <summary>
	/// PvpID
	/// </summary>
	public ulong pvpId;
	
	/// <summary>
	/// 积分隔离值
	/// </summary>
	public int iPRLimit;
	
	/// <summary>
	/// 奖杯图片名称
	/// </summary>
	public string sTorphyPic;
	
	/// <summary>
	/// 奖品是这里TIP
	/// </summary>
	public string sRecommond;
	
	/// <summary>
	/// BUFFID
	/// </summary>
	public string sBuffId;
	
	/// <summary>
	/// 参加奖励
	/// </summary>
	public string sDayFinishReward;
	
	/// <summary>
	/// 1场奖励区间
	/// </summary>
	public string sRewardInterval1;
	
	/// <summary>
	/// 1场奖励
	/// </summary>
	public string sReward1;
	
	/// <summary>
	/// 2场奖励区间
	/// </summary>
	public string sRewardInterval2;
	
	/// <summary>
	/// 2场奖励
	/// </summary>
	public string sReward2;
	
	/// <summary>
	/// 3场奖励区间
	/// </summary>
	public string sRewardInterval3;
	
	/// <summary>
	/// 3场奖励
	/// </summary>
	public string sReward3;
	
	/// <summary>
	/// 4场奖励区间
	/// </summary>
	public string sRewardInterval4;
	
	/// <summary>
	/// 4场奖励
	/// </summary>
	public string sReward4;
	
	/// <summary>
	/// 5场奖励区间
	/// </summary>
	public string sRewardInterval5;
	
	/// <summary>
	/// 5场奖励
	/// </summary>
	public string sReward5;
	
	/// <summary>
	/// 6场奖励区间
	/// </summary>
	public string sRewardInterval6;
	
	/// <summary>
	/// 6场奖励
	/// </summary>
	public string sReward6;
	
	/// <summary>
	/// 7场奖励区间
	/// </summary>
	public string sRewardInterval7;
	
	/// <summary>
	/// 7场奖励
	/// </summary>
	public string sReward7;
	
	/// <summary>
	/// 8场奖励区间
	/// </summary>
	public string sRewardInterval8;
	
	/// <summary>
	/// 8场奖励
	/// </summary>
	public string sReward8;
	
	/// <summary>
	/// 9场奖励区间
	/// </summary>
	public string sRewardInterval9;
	
	/// <summary>
	/// 9场奖励
	/// </summary>
	public string sReward9;
	
	/// <summary>
	/// 10场奖励区间
	/// </summary>
	public string sRewardInterval10;
	
	/// <summary>
	/// 10场奖励
	/// </summary>
	public string sReward10;
}
