/// <summary>
/// Guide level logic with lighter rules: Enter only requires the table row and a player grade of at
/// least _iOpenLevel, skipping cost, car and limit checks. Balance returns a bare success response
/// without rank, stars, records or entry counts, so isWin and isSuccess keep their defaults.
/// </summary>
public class GuideLevel : BaseLogic_Level
{
	public GuideLevel(string name):base(name)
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
		
		PlayerAttriModel userModel = ModelManager.GetModel<PlayerAttriModel>();
		
		if (userModel.m_baseInfo._PlayerGrade < level._iOpenLevel)
		{
			rsp.errorCode = EErrorCode.ErrorCode_PlayerGradeNotEnough;
			return rsp;
		}		
		return rsp;
	}
	
	/// <summary>
	/// 新手关通过，喊什么都没有
	/// </summary>
	/// <param name="iTableId"></param>
	/// <returns></returns>
	public override ResponseBase Balance (int iTableId)
	{
		return new ILevelResponse()
		{
			iLevelTableId = iTableId,
			errorCode = EErrorCode.ErrorCode_Success
		};
	}
}
