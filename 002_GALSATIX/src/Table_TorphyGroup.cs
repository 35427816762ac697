using System.Collections.Generic;

//积分赛表
public class Table_TorphyGroup : Table_DataBase
{
	/// <summary>
	/// Table id for this group; listChild holds ids of its child trophy rows.
	/// </summary>
	public int iTableId;

	public string name;

	/// <summary>
	/// 赛段时间领奖类型
	/// </summary>
	public int iStartTimeType;

	/// <summary>
	/// 赛段领奖时间
	/// </summary>
	public string sStartTime;

	/// <summary>
	/// 赛段领奖截至类型
	/// </summary>
	public int iEndTimeType;

	/// <summary>
	/// 赛段领奖截至时间
	/// </summary>
	public string sEndTime;

	/// <summary>
	/// 个人比赛活动开始类型
	/// </summary>
	public int iGiftStartTimeType;

	/// <summary>
	/// 个人比赛活动开始时间
	/// </summary>
	public string sGiftStartTime;

	/// <summary>
	/// 个人比赛活动结束类型
	/// </summary>
	public int iGiftEndTimeType;

	/// <summary>
	/// 个人比赛活动结束时间
	/// </summary>
	public string sGiftEndTime;

	/// <summary>
	/// 积分赛奖杯图片
	/// </summary>
	public string sTorphyPic;

	/// <summary>
	/// 赛段描述
	/// </summary>
	public string sDescribe;

	/// <summary>
	/// 院校PR认知赛列表
	/// </summary>
	public List<int> listChild;
}
