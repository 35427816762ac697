/// <summary>
/// Entry rules for boss levels: the shared CheckLevelState checks run first. A level in HangUpState
/// is refused, and an already entered level is refused once its entry count reaches the table's
/// _iEnterCountLimit.
/// </summary>
public class BossLevel : BaseLogic_Level
{
	public BossLevel(string name):base(name)
	{
	}
	
	public override ResponseBase Enter (int iTableId)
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
	}
}
