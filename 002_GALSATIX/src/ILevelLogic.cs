using System.Collections.Generic;


/// <summary>
/// Entry response; errorCode defaults to success and checks overwrite it.
/// </summary>
public class ILevelResponseBase : ResponseBase 
{
	public int 		iLevelTableId;
	public ILevelResponseBase()
	{
		errorCode = EErrorCode.ErrorCode_Success;
	}
	
	public ILevelResponseBase(int tblId)
	{
		errorCode = EErrorCode.ErrorCode_Success;
		iLevelTableId = tblId;
	}
}

public class ILevelResponse : ILevelResponseBase
{
	public int 		iRank;
	public float		iPrefPoints;
	public string	sCarName;
	public int  iMatchFinishTime;
	
	/// <summary>
	/// One entry per level task, index matching the table task list; only three slots exist.
	/// </summary>
	public List<int> listStar = new List<int>{0,0,0};	//所有任务的状态，0 未完成，1已完成
	public int		curStar;//本次完成
	
	/// <summary>
	/// Defaults to true; the balancing shown never sets it.
	/// </summary>
	public bool 	bNewRecord = true;
	
	public bool		isWin;
	
	public int		iEXP;
	public int		iGold;
	
	public int		titleId;					//礼包ID

	public List<AddItemInfo> listRewardItem;	//礼包道具 
	
	//记录最佳时间计算
	public float 	fSingleWrapTime;	//单圈纪录
	public float 	fAllWrapTime;		//总圈数纪录
	public ulong 	ulBestLapUseCarID;	//最好记录使用赛车
	public float	fMaxSpeed;			//最大速度
	
	public bool		isSuccess;
	public bool		isFirstFinish;
	public ENUM_LevelStatus		levelStatus;
	public uint			lastTime;
	/// <summary>
	/// Entry count for the current day, reset to 1 on the first win of a new day.
	/// </summary>
	public int			enterTimes;
	
	public ILevelResponse()
	{
		errorCode = EErrorCode.ErrorCode_Success;
	}
	
	public ILevelResponse(int tblId)
	{
		errorCode = EErrorCode.ErrorCode_Success;
		iLevelTableId = tblId;
	}
}
