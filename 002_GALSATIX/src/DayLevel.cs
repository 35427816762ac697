/// <summary>
/// Entry rules for day levels: the table row must exist and the player grade must reach
/// _iOpenLevel, after which the whole response is replaced by CheckLevelState's result.
/// </summary>
public class DayLevel : BaseLogic_Level
{
	public DayLevel(string name):base(name)
	{
	}
	
	public override ResponseBase Enter (int iTableId)
	{
		ILevelResponseBase rsp = new ILevelResponseBase();
		rsp.iLevelTableId = iTableId;
		rsp.errorCode = EErrorCode.ErrorCode_Success;
		
		Table_LevelData level = TableInit.LevelData[iTableId];
		if (level == null)
		{
			rsp.errorCode = EErrorCode.ErrorCode_LevelNotExsit;
			return rsp;
		}
		
		if (playerModel.m_baseInfo._PlayerGrade < level._iOpenLevel)
		{
			rsp.errorCode = EErrorCode.ErrorCode_PlayerGradeNotEnough;
			return rsp;
		}
		
		rsp = CheckLevelState(iTableId);
		
		return rsp;
	}
}
