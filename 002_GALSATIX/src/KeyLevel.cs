/*
 * Entry rules for key levels, matching boss levels: shared CheckLevelState checks, then refusal in
 * HangUpState or at the entry limit for an already entered level.
 */
using System;

public class KeyLevel : BaseLogic_Level
{
	public KeyLevel(string name) : base(name)
	{
	}
	
	public override ResponseBase Enter (int iTableId)
	{
		try 
		{
			
			ILevelResponseBase rsp = CheckLevelState(iTableId);
			if (rsp.errorCode != EErrorCode.ErrorCode_Success)
			{
				return rsp;
			}
			
			
			GameLevel gameLevel = levelModel.GetGameLevelByTableId(iTableId);
			if (gameLevel._eLevelStatus == ENUM_LevelStatus.HangUpState)
			{
				rsp.errorCode = EErrorCode.ErrorCode_LevelHangUpStateNotEnter;
				return rsp;
			}
			
			//判断这一天是否还可以在进入
			if (gameLevel._eLevelStatus != ENUM_LevelStatus.NotEnter 
				&& gameLevel._iEnterTimes >= gameLevel._tableLevelData._iEnterCountLimit)
			{
				rsp.errorCode = EErrorCode.ErrorCode_LevelOvertopDayTimesLimit;
				return rsp;
			}

			return rsp;
		}catch(Exception ex)
		{
			CAppLogPrint.logicAnomalyToNet(ex, "KeyLevel Enter:" + iTableId);
		}
		// After an exception is logged with the table id, callers receive null instead of a
		// response.
		return null;
	}
}
