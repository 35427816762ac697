/// <summary>
/// Entry rules for normal levels: after the shared CheckLevelState checks, any level whose status
/// is not NotEnter is refused, so each normal level can be entered only once.
/// </summary>
public class NormalLevel : BaseLogic_Level
{
	public NormalLevel(string name) : base(name)
	{
	}
	
	public override ResponseBase Enter (int iTableId)
	{
		ILevelResponseBase rsp		= CheckLevelState(iTableId);
		if (rsp.errorCode != EErrorCode.ErrorCode_Success)
		{
			return rsp;
		}
		
		//普通关不可重复挑战
		GameLevel gameLevel = levelModel.GetGameLevelByTableId(iTableId);
		if (gameLevel._eLevelStatus != ENUM_LevelStatus.NotEnter)
		{
			rsp.errorCode = EErrorCode.ErrorCode_NormalLevelOnlyOpenOneTimes;
			return rsp;
		}
		
		return rsp;
		
	}
}
