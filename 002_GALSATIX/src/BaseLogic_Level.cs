/*
 * Base for the level-kind logics: each instance is handed to BaseGameLogic under a name, and
 * subclasses override Enter to add entry checks. Balance builds the end-of-race response in a
 * fixed order. It stores gameLevel and mySelf in fields, decides the win, counts stars, merges
 * records and updates entry counts. Models and controls are fetched lazily and cached.
 */
using System.Collections.Generic;


public class BaseLogic_Level : ILevelLogic
{
	#region extern
	private LevelManagerModel			_tmplevelModel;
	private InGamingControl				_tmpInControl;
	private PlayerAttriModel			_tmpPlayerModel;
	
	//extern values
	public LevelManagerModel levelModel
	{
		// Each getter looks up its model or control on first use and reuses it afterwards.
		get {
			if(_tmplevelModel == null)
			{
				_tmplevelModel = ModelManager.GetModel<LevelManagerModel>();
			}
			return _tmplevelModel;
		}
	}
	public InGamingControl inControl
	{
		get {
			if(_tmpInControl == null)
			{
				_tmpInControl = ControlManager.GetControl<InGamingControl> ();
			}
			return _tmpInControl;
		}
	}
	public PlayerAttriModel playerModel
	{
		get {
			if(_tmpPlayerModel == null)
			{
				_tmpPlayerModel = ModelManager.GetModel<PlayerAttriModel>();
			}
			return _tmpPlayerModel;
		}
	}
	#endregion

	#region life cycle

	public GameLevel  gameLevel;
	public Character_Me mySelf;
	
	public BaseLogic_Level(string name)
	{
		new BaseGameLogic<ILevelLogic>(EGameLogicType.GameLogicType_Level,name,this);
	}		
	
	public static void LoadAllLogic()
	{
		// Each constructor passes its instance to BaseGameLogic, so nothing here keeps a
		// reference.
		new NormalLevel("Level_Normal");
		new KeyLevel("Level_Key");
		new BossLevel("Level_Boss");
		new DayLevel("Level_Day");
		new GuideLevel("Level_Guide");
	}
	
	public virtual ResponseBase Enter(int iTableId)
	{
		return new ILevelResponseBase{
			iLevelTableId = iTableId,
			errorCode = EErrorCode.ErrorCode_Success,
		};
	}
	
	public virtual ResponseBase Balance(int iTableId)
	{
		// IsSuccesWatch reads both fields and CalLevelStar reads mySelf, so they must be set
		// first.
		gameLevel = levelModel.GetGameLevelByTableId(iTableId);
		mySelf = inControl.sceneModel._MySelf;		
		
		ILevelResponse rsp = new ILevelResponse();
		rsp.iLevelTableId = iTableId;
		rsp.errorCode = EErrorCode.ErrorCode_Success;
		//排名
		rsp.iRank = inControl.sceneModel._MySelf.GetCarRanking();
		// isWin must be known before CalLevelStar and CalEnterTimes, which skip their work when it
		// is false.
		rsp.isWin = IsSuccesWatch(rsp.iRank, rsp);
		CalLevelStar(gameLevel, rsp);
		RecordLevelInfo(rsp, gameLevel);
		if (rsp.isWin)
		{
			rsp.isSuccess = true;
		}
		
		CalEnterTimes(gameLevel, rsp);
		return rsp;
	}
	#endregion
	
	
	#region other function
	
	protected bool CheckMoney(EEconomic_Type type, int num)
	{
		return playerModel.CheckMoney(type, num);
	}
	
	
	protected ILevelResponseBase CheckLevelState(int iTableId)
	{
		ILevelResponseBase rsp = new ILevelResponseBase();
		rsp.iLevelTableId = iTableId;
		
		// Checks run in order: table row, every cost, current car, then each level limit; the
		// first failure sets its error code and returns.
		Table_LevelData level = TableInit.LevelData[iTableId];
		if (level == null)
		{
			rsp.errorCode = EErrorCode.ErrorCode_LevelNotExsit;
			return rsp;
		}
		
		foreach (var item in level._dicCostEconomic)
		{
			if(!CheckMoney(item.Key, item.Value))
			{
				rsp.errorCode = GlobalUI.GetMoneyErrorType(item.Key);
				return rsp;
			}
		}
		
		CarItem carItem = playerModel.GetCurCarItem();
		if (carItem == null)
		{
			rsp.errorCode =  EErrorCode.ErrorCode_CurCarNotExsits;
			return rsp;
		}
		
		List<LevelLimit> listDetail = TableInit.LevelData.CheckLevelLimit(level._dicLimit, carItem);
		
		foreach (var item in listDetail)
		{
			if (!item.bCan)
			{
				rsp.errorCode =  GlobalUI.CheckLevelLimit(item.type);
				return rsp;
			}
		}
		
		
		rsp.errorCode = EErrorCode.ErrorCode_Success;
		return rsp;
	}
	
	/// <summary>
	/// 是否正常的游戏结束，过线和挑战成功失败无关
	/// </summary>
	/// <param name="iRank"></param>
	/// <param name="response"></param>
	/// <returns></returns>
	protected bool IsSuccesWatch(int iRank, ILevelResponse response)
	{
		if(gameLevel == null)
			return false;
		if(mySelf != null && mySelf.bFinishGame == false)
		{
			return false;
		}
		
		Table_LevelData table = gameLevel._tableLevelData;
		if (table == null)
			return false;
		// Only the first task decides the win; no tasks, a non-positive task id, or a missing task
		// or player gives false.
		if (table.listTask != null && table.listTask.Count > 0)
		{
			int iTask = table.listTask[0];
			if(iTask > 0)
			{
				Table_LevelTask task = TableInit.levelTask[iTask];
				if (task != null && mySelf != null)
				{
					// A task with param 10 is read as a flag; any other task compares the player's
					// value for task.type against task.reach.
					if(task.param == 10)
					{
						return mySelf.GetBool(task.type);
					}
					
					float fActual = mySelf._currentCharacterData.GetValue(task.type);
					if( GlobalUI.IsOpearate(task.param, fActual, task.reach) )
					{
						return true;
					}
					return false;
				}
			}
		}
		return false;
	}

	protected void CalLevelStar(GameLevel gameLevel, ILevelResponse response)
	{
		Table_LevelData table = gameLevel._tableLevelData;
		if (table == null || !response.isWin)
		{
			response.curStar = 0;
			return;
		}
		
		int star = 0;
		if (table.listTask != null && table.listTask.Count > 0)
		{
			// Each task marks its own slot: with three tasks where the first and third pass,
			// listStar becomes 1,0,1 and curStar 2.
			for(int i = 0, imax = table.listTask.Count; i < imax; i ++)
			{
				int iTask = table.listTask[i];
				if(iTask > 0)
				{
					Table_LevelTask task = TableInit.levelTask[iTask];
					if (task != null  && mySelf != null)
					{
						if(task.param == 10)
						{
							bool bFinish = mySelf.GetBool(task.type);
							if (bFinish)
							{
								response.listStar[i] = 1;
								star ++;
							}
						}
						else
						{
							float fActual = mySelf._currentCharacterData.GetValue(task.type);
							if( GlobalUI.IsOpearate(task.param, fActual, task.reach) )
							{
								response.listStar[i] = 1;
								star ++;
							}
						}
					}
				}
			}
		}
		
		response.curStar = star;
	}
	
	protected void RecordLevelInfo(ILevelResponse response, GameLevel gameLevel)
	{
		// On any end other than SuccessEnd the record fields are left untouched.
		if (inControl._eGameEndState != EGameEndState.SuccessEnd)
		{
			return;
		}
		
		Character_Me myself = inControl.sceneModel._MySelf;
		
		float wrapTime = myself.GetMaxBestLap();
		
		// A zero lap time never replaces the stored record; otherwise the lower lap time is kept.
		if (wrapTime > 0 && (gameLevel._fSingleWrapTime <= 0 || wrapTime < gameLevel._fSingleWrapTime))
		{
			response.fSingleWrapTime = wrapTime;
		}
		else
		{
			response.fSingleWrapTime = gameLevel._fSingleWrapTime;
		}
		
		float allWrapTime = myself._currentCharacterData._fTotal_FinishMathTime;
		
		// A zero total never replaces the stored record; otherwise the lower total is kept, and the
		// current car is recorded with it.
		if(myself.bFinishGame && allWrapTime > 0 && (gameLevel._fAllWrapTime <= 0 || allWrapTime < gameLevel._fAllWrapTime))
		{
			response.fAllWrapTime = allWrapTime;
			response.ulBestLapUseCarID = playerModel.GetCurrentCarUniqueID();
		}
		else
		{
			response.fAllWrapTime = gameLevel._fAllWrapTime;
			response.ulBestLapUseCarID = gameLevel._ulBestLapUseCarID;
		}
			
		float speed = myself._currentCharacterData._fMaxSpeed;
		if (speed > gameLevel._fMaxSpeed)
		{
			response.fMaxSpeed = speed;
		}
		else
		{
			response.fMaxSpeed = gameLevel._fMaxSpeed;
		}
	}
	
	protected void CalEnterTimes(GameLevel gameLevel, ILevelResponse response)
	{
		response.enterTimes = gameLevel._iEnterTimes;
		
		
		// A win on a NotEnter level is reported as a first finish and moves its status to Open.
		response.levelStatus = gameLevel._eLevelStatus;
		//通关成功
		if (response.isWin)
		{
			//第一次通关
			if(gameLevel._eLevelStatus == ENUM_LevelStatus.NotEnter)
			{
				response.levelStatus = ENUM_LevelStatus.Open;
				response.isFirstFinish = true;
			}
			else
			{
				response.isFirstFinish = false;
			}
			
			//若是主线，不用计算通关
			ELevelType type	= gameLevel.GetLevelType();
			// Main levels return here, so enterTimes stays the stored count and lastTime is not
			// set.
			if(type == ELevelType.Level_Main)
				return;
			
			//计算时间
			if(NetTime.GetNowDate() > gameLevel._uiLastTime)
			{
				
				//直接跨天了，之前的任务进度不要了。清零
				response.lastTime = (uint)NetTime.GetNowDate();
				response.enterTimes = 1;
			}
			else
			{
				response.enterTimes = gameLevel._iEnterTimes + 1;
			}
		}
	}
	#endregion
}
