/*
 * Drives the client side of level play: entering a level, reporting its result, auto-run
 * ("hang-up") runs, chapter and boss first-win rewards, and buying extra entries. Most request
 * methods store the caller's callback in _NetClientCall, often open a loading dialog, fill
 * m_packet and send a named packet. The matching FromWeb or Recv_ handler reads the RecvMessage,
 * updates GameLevel or LevelChapter state through LevelManagerModel, and passes a ResponseBase to
 * OnNetActionCall. PostInit has to run first, because it fetches the models and InGamingControl
 * that every other method uses. A new request overwrites the stored callback, and Balance arms a
 * timeout that FinishLevelFromWeb cancels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelManagerControl : ControlBase
{
    /// <summary>
    /// Filled in by PostInit and null before it, so no request or reply method may run until
    /// PostInit has run.
    /// </summary>
    LevelManagerModel levelModel = null;

    PlayerAttriModel playerModel = null;
    GameBagManagerModel bagModel = null;

    InGamingControl inControl = null;
    /// <summary>
    /// Non-null only while a settlement reply is awaited. Both the timeout lambda in Balance and
    /// FinishLevelFromWeb test and clear it, so whichever runs first wins.
    /// </summary>
    vp_Timer.Handle timerHandle = null;

    #region public 方法
    public LevelManagerControl()
    {
    }

    public override void PostInit()
    {
        base.PostInit();
        // Resolves the shared control and models once. Every method below reads them without null
        // checks.
        inControl = ControlManager.GetControl<InGamingControl>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        levelModel = ModelManager.GetModel<LevelManagerModel>();

        // Registers this control to be notified when a scene switch finishes.
        EventManager.RegisterEvent(eEventDefine.EventType_SwitchingSceneFinish, this);
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();

    }

    #endregion


    #region 进入关卡
    /// <summary>
    /// 进入关卡副本 
    /// </summary>
    public void Enter(int  iTableId, Action<ResponseBase> action)
    {
        // The callback is stored before the local check, so an early failure is still reported to
        // the caller through OnNetActionCall.
        _NetClientCall = action;
        Table_LevelData tableMap = TableInit.LevelData[iTableId];
        // The level table row's logic object runs the local entry checks. Only its errorCode
        // decides whether a Join packet is sent.
        ILevelResponseBase response= tableMap._ILogic.Enter(iTableId) as ILevelResponseBase;
        // On a local failure the server is never contacted, no loading dialog opens, and no
        // analytics begin event is logged.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            OnNetActionCall(response);
            return;
        }

        //发送进入关卡到服务器
        UIPublicManager.OpenDialogLoading("NetConnect_13");
        // The analytics begin event is recorded before the Join packet leaves. The reply arrives
        // in JoinLevelFromWeb.
        DCLevel_Info(iTableId, Enum_DCLevel.EDCLevel_begin);
        SendJoinLevel(iTableId);
    }


    
    /// <summary>
    /// 数据分析-关卡
    /// </summary>
    /// <param name="_iLevelTableId"></param>
    /// <param name="eType"></param>
    /// <param name="strEtern"></param>
    public void DCLevel_Info(int _iLevelTableId, Enum_DCLevel eType, string strEtern = "")
    {
        // Builds the analytics id as "<tableId>---<level name>", for example 1005 with name N
        // gives "1005---N". Any Enum_DCLevel value other than begin, complete or fail does
        // nothing, and strEtern is only used for fail.
        var tall = TableInit.LevelData[_iLevelTableId];
        string strLevelID = _iLevelTableId + "---" + tall.GetLevelTotleName();
        if (eType == Enum_DCLevel.EDCLevel_begin)
        {
            StatisticsAnalysisManager.getInstance().StartLevel(strLevelID, _iLevelTableId);
            CAppLogPrint.DCInfoFormat("DCLevels.begin--{0}", strLevelID);
        }
        else if (eType == Enum_DCLevel.EDCLevel_complete)
        {
            StatisticsAnalysisManager.getInstance().FinishLevel(strLevelID, _iLevelTableId);
            CAppLogPrint.DCInfoFormat("DCLevels.complete--{0}", strLevelID);
        }
        else if (eType == Enum_DCLevel.EDCLevel_fail)
        {
            StatisticsAnalysisManager.getInstance().FailLevel(strLevelID, strEtern, _iLevelTableId);
            CAppLogPrint.DCInfoFormat("DCLevels.fail---{0}----{1}", strLevelID, strEtern);
        }
    }
    #endregion

    #region 结算
    /// <summary>
    /// 发送关卡结算请求
    /// </summary>
    public void Balance(int  iTableId, ILevelResponse response, Action<ResponseBase> action)
    {
        // The callback and loading dialog are set before the error check, so a failed local result
        // is still handed to OnNetActionCall.
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty);
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            OnNetActionCall(response);
            return;
        }
        LogInfo("发送PVE结算的请求: {0} ", iTableId);
        // An exception while building or sending the Finish packet is only logged. Execution falls
        // through, so the timeout below is still armed.
        try
        {
            SendFinishLevel(iTableId, response);
        }
        catch (Exception e)
        {
            CAppLogPrint.ErrorFormat("请求关卡结算时，发生了异常错误。" + e.Message + "\n" + e.StackTrace);
        }

        // A fresh handle replaces any earlier one, and vp_Timer binds the delayed call to it.
        // FinishLevelFromWeb cancels it through this field when the reply arrives.
        timerHandle = new vp_Timer.Handle();
        // After 30 seconds with no reply, the pending callback is cleared and the match is left
        // through ExceptionExit.
        vp_Timer.In(30, () =>
            {
                // A reply that already came in has nulled the handle, so a late timer firing does
                // nothing.
                if (timerHandle == null)
                {
                    return;
                }
                Debug.LogError("发送PVE结算的请求: errorCode ");
                ClearNetAction();
                timerHandle = null;
                inControl._initMatch.ExceptionExit();

            }, timerHandle);
    }
  
    /// <summary>
    /// 获取进度奖励请求结果
    /// </summary>
    public void GetChapterReward(int iChapterId, int index, Action<ResponseBase> action)
    {
        // The reply arrives in GetChapterRewardRetFromWeb. It decodes the chapter id that is sent
        // here unchanged.
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty);
        m_packet.AddPacket("chapter", iChapterId);
        m_packet.AddPacket("index", index);
        m_packet.SendPacket("GetChapterReward");
    }

    //表明退出了一个关卡游戏。
    public void ExitLevelGame(int tableId)
    {
        // Sends and forgets: no callback is stored and no loading dialog opens.
        m_packet.AddPacket("levelId", tableId);
        m_packet.SendPacket("Exit");
    }
    #endregion

    #region SendHangUp -- 关卡挂机请求
    /// <summary>
    /// 发送-关卡挂机
    /// </summary>
    /// <param name="action"></param>
    public void Send_HangUp(int iTableId, int times, ulong carId, Action<ResponseBase> action)
    {
        // The reply is handled by Recv_HangUp, which adjusts the level's entry count.
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading("NetConnect_12");
        LogInfo("发送-关卡挂机 iTableId:{0} times:{1} carId:{2} ", iTableId, times, carId);
        m_packet.AddPacket("levelId", iTableId);
        m_packet.AddPacket("num", times);
        m_packet.AddPacket("carId", carId);
        m_packet.SendPacket("Start_HangUp");
    }

    /// <summary>
    /// 接收-关卡挂机
    /// </summary>
    /// <param name="rmg"></param>
    public void Recv_HangUp(RecvMessage rmg)
    {
        LogInfo("接收-关卡挂机 {0}", rmg.LogInfo());
        EErrorCode errCode = (EErrorCode)rmg.GetDataI("ret");
        if (errCode != EErrorCode.ErrorCode_Success)
        {
            // When entries run short the server may report left_count. The local entered count is
            // set to the table limit minus what is left, for example limit 5 and 2 left gives 3.
            // It is skipped if the level is unknown or the key is missing.
            if (errCode == EErrorCode.ErrorCode_HangUpNotEnough)
            {
                int levelId = rmg.GetDataI("levelId");
                if (levelId > 0)
                {
                    GameLevel level = levelModel.GetGameLevelByTableId(levelId);
                    if (rmg.ContainsKey("left_count") && level != null)
                    {

                        int count = rmg.GetDataI("left_count");
                        count = level._tableLevelData._iEnterCountLimit - count;
                        level.SetEnterTimes(count);
                    }
                }
            }
            // On any failure the caller receives only the error code.
            OnNetActionCall(new ResponseBase(errCode));
        }
        else
        {
            // On success the run count is added to the entered times, for example 1 already
            // entered plus 3 runs gives 4.
            HangUpResult mRst = new HangUpResult();
            mRst.InitData_S(rmg);
            GameLevel level = levelModel.GetGameLevelByTableId(mRst.tableId);
            if (level != null)
            {
                level.SetEnterTimes(level._iEnterTimes + mRst.totalCount);
            }
            OnNetActionCall(mRst);
        }
    }
    #endregion

    #region 发送，接受   Web
    public void SendJoinLevel(int iTalbeId)
    {
        //当前carid
        GameItem _gameItem = bagModel.GetItemByUniqueID(playerModel.GetCurrentCarUniqueID());
        int carId = 0;
        if (_gameItem != null)
        {
            carId = _gameItem.GetItemTableId();
        }

        m_packet.AddPacket("levelId", iTalbeId);
        m_packet.AddPacket("carId", carId);

        m_packet.SendPacket("Join");
    }

    public void SendFinishLevel(int iTableId, ILevelResponse response)
    {
        // This may be null. It is only needed for the star merge below, which then falls back to
        // "0|0|0".
        GameLevel gameLevel = levelModel.GetGameLevelByTableId(iTableId);

        m_packet.AddPacket("levelId", iTableId);

        m_packet.AddPacket("rank", response.iRank);
        m_packet.AddPacket("MaxSpeed", response.fMaxSpeed);
        m_packet.AddPacket("SingleWrapTime", response.fSingleWrapTime);
        m_packet.AddPacket("AllWrapTime", response.fAllWrapTime);
        m_packet.AddPacket("BestLapUseCarID", response.ulBestLapUseCarID);

        m_packet.AddPacket("EnterTimes", response.enterTimes);
        m_packet.AddPacket("LastTime", response.lastTime);
        m_packet.AddPacket("Status", (int)response.levelStatus);
        m_packet.AddPacket("bSuccess", response.isSuccess ? 1 : 0);
        m_packet.AddPacket("IsWin", response.isWin ? 1 : 0);
        m_packet.AddPacket("carId", playerModel.GetCurrentCarUniqueID());
        // Merges the three star slots. A slot counts when either this run or the stored level has
        // a value above 0. For example, run [1,0,0] and stored [0,0,1] give "1|0|1" with starNum
        // 2. Either list being missing or shorter than 3 sends "0|0|0" and 0.
        int newStarCount = 0;
        if (response.listStar != null && response.listStar.Count >= 3
            && gameLevel != null && gameLevel.listStar != null && gameLevel.listStar.Count >= 3)
        {

            List<int> listData = new List<int>() { 0, 0, 0 };

            for (int i = 0; i < 3; ++i)
            {
                if (response.listStar[i] > 0 || gameLevel.listStar[i] > 0)
                {
                    listData[i] = 1;
                    ++newStarCount;
                }
            }
            m_packet.AddPacket("newStar", string.Format("{0}|{1}|{2}", listData[0], listData[1], listData[2]));
        }
        else
        {
            m_packet.AddPacket("newStar", "0|0|0");
        }
        m_packet.AddPacket("starNum", newStarCount);

        // The statistics below are keyed by the integer value of each MethodPost entry, written as
        // a decimal string.
        CharacterCurrentData charData = inControl.sceneModel._MySelf._currentCharacterData;

        //关卡数据上报
        m_packet.AddPacket(((int)MethodPost.Level_TotalPlayerNum).ToString(), inControl._CompetitionRule.allPlayerCount);
        m_packet.AddPacket(((int)MethodPost.Level_MyCarID).ToString(), playerModel.GetCurrentCarUniqueID());
        m_packet.AddPacket(((int)MethodPost.Level_MyCarGrade).ToString(), (int)playerModel.GetCurCarItem().GetItemBaseData()._Quality);
        m_packet.AddPacket(((int)MethodPost.Level_MyCarZhanDouLi).ToString(), playerModel.GetCurCarItem().GetZHScorePoint());
        m_packet.AddPacket(((int)MethodPost.Level_AsynToCoreTimeMS).ToString(), inControl.switchSceneTotalTime);
        m_packet.AddPacket(((int)MethodPost.Level_RunAvgFPS).ToString(), inControl.averageFPSNumber);
        m_packet.AddPacket(((int)MethodPost.Level_RunMinFPS).ToString(), inControl.minFPSNumber);
        m_packet.AddPacket(((int)MethodPost.Level_RunMaxFPS).ToString(), inControl.maxFPSNumber);
        m_packet.AddPacket(((int)MethodPost.Level_RunMaxMemoryMB).ToString(), (float)inControl.maxUsedMemory);
        m_packet.AddPacket(((int)MethodPost.Level_RunAvgMemoryMB).ToString(), (float)inControl.averageUsedMemory);
        m_packet.AddPacket(((int)MethodPost.Level_RunFinishTime).ToString(), 0);
        m_packet.AddPacket(((int)MethodPost.Level_NitroBlueCount).ToString(), charData.nitroBlue);
        m_packet.AddPacket(((int)MethodPost.Level_TinyMapCount).ToString(), charData._iTotal_CastDown);
        m_packet.AddPacket(((int)MethodPost.Level_NitroGreenCount).ToString(), charData._iTotal_PefectNitrogen);
        m_packet.AddPacket(((int)MethodPost.Level_DriftDistanceCount).ToString(), charData._fTotal_DriftDistance);
        m_packet.AddPacket(((int)MethodPost.Level_FlySkyRunningTime).ToString(), charData._fTotal_RiseSkyTime);
        m_packet.AddPacket(((int)MethodPost.Level_BarrelRollCount).ToString(), charData._iTotal_BarrelRoll);
        m_packet.AddPacket(((int)MethodPost.Level_BombCitiesCount).ToString(), charData._iTotal_CityDestroy);
        m_packet.AddPacket(((int)MethodPost.Level_BlockTrafficCount).ToString(), charData._iTotal_TrafficControl);
        m_packet.AddPacket(((int)MethodPost.Level_SuspendTrafficCount).ToString(), charData._iTotal_TrafficParalysis);
        m_packet.AddPacket(((int)MethodPost.Level_PerfectLapCount).ToString(), charData._iTotal_PefectDrive);
        m_packet.AddPacket(((int)MethodPost.Level_MaxPerfectLapCount).ToString(), charData._iTotal_BestSingleCricle);
        m_packet.AddPacket(((int)MethodPost.Level_PerfectTwoCirclesCount).ToString(), charData._iTotal_PefectSingleCricle);
        m_packet.AddPacket(((int)MethodPost.Level_FreeHitCount).ToString(), charData._iTotal_FreeHit);
        m_packet.AddPacket(((int)MethodPost.Level_PerfectGreenBufferRunningTime).ToString(), charData.pefectNitroTime);
        m_packet.AddPacket(((int)MethodPost.Level_YellowBufferRunningTime).ToString(), charData.nitroYellow);
        m_packet.AddPacket(((int)MethodPost.Level_ResurgenceCount).ToString(), charData._iTotal_ReLive);
        m_packet.AddPacket(((int)MethodPost.Level_HitWallCount).ToString(), charData._iTotal_HitWall);
        // The finish time is converted to milliseconds and truncated, for example 83.4567 becomes
        // 83456.
        m_packet.AddPacket(((int)MethodPost.Level_RunAllOverTime).ToString(), (int)(charData._fTotal_FinishMathTime * 1000));
        m_packet.AddPacket(((int)MethodPost.Level_RacecarCode).ToString(), iTableId);
        m_packet.AddPacket(((int)MethodPost.Level_IsPass).ToString(), response.isWin ? 1 : 0);
        m_packet.AddPacket(((int)MethodPost.Level_Ranking).ToString(), response.iRank);
        m_packet.AddPacket(((int)MethodPost.Level_BrakeTime).ToString(), charData.brakeTime);
        m_packet.AddPacket(((int)MethodPost.Level_JumpNum).ToString(), charData.skyCount);
        m_packet.AddPacket(((int)MethodPost.Level_SpeedUp).ToString(), charData.nitroSpeedCount);
        m_packet.AddPacket(((int)MethodPost.Level_SpeedUpTime).ToString(), charData.nirtroSpeedTime);
        m_packet.SendPacket("Finish");
    }

    /// <summary>
	/// 发送关卡对话
	/// </summary>
	/// <param name="talk"></param>
	/// <param name="levelId"></param>
	public void SendLevelTalk(string talk, int levelId)
    {
        // Sends and forgets: no callback and no loading dialog.
        m_packet.AddPacket("talk", talk);
        m_packet.AddPacket("levelId", levelId);
        m_packet.SendPacket("SaveLevelTalk");
    }

    public void JoinLevelFromWeb(RecvMessage mes)
    {
        // This is the reply to SendJoinLevel. Every path ends in OnNetActionCall with the level id
        // and error code.
        ILevelResponseBase resultData = new ILevelResponseBase();
        resultData.iLevelTableId = mes.GetDataI("levelId");
        resultData.errorCode = (EErrorCode)mes.GetDataI("ret");
        if (resultData.errorCode == EErrorCode.ErrorCode_Success)
        {
            GameLevel level = levelModel.GetGameLevelByTableId(resultData.iLevelTableId);
            if (level != null)
            {
                // On success the level's entry timing is reset locally before the caller is told.
                level.ResetEnterTime();
            }
        }
        else if (resultData.errorCode == EErrorCode.ErrorCode_HangUpNotEnough)
        {
            // Uses the same left_count rule as Recv_HangUp: entered times become the limit minus
            // the remaining count.
            int levelId = mes.GetDataI("levelId");
            if (levelId > 0)
            {
                GameLevel level = levelModel.GetGameLevelByTableId(levelId);
                if (mes.ContainsKey("left_count") && level != null)
                {

                    int count = mes.GetDataI("left_count");
                    count = level._tableLevelData._iEnterCountLimit - count;
                    level.SetEnterTimes(count);
                }
            }
        }
        OnNetActionCall(resultData);
    }

    public void FinishLevelFromWeb(RecvMessage mes)
    {
        LogInfo("PVE关卡结算的回调: {0}", mes.LogInfo());
        // With no armed timer, either the timeout has already fired or no Balance is pending, so
        // the reply is dropped without reaching any callback.
        if (timerHandle == null)
        {
            return;
        }
        // The timer is cancelled and nulled first, so it cannot also fire ExceptionExit after this
        // reply.
        timerHandle.Cancel();
        timerHandle = null;

        EErrorCode errCode = (EErrorCode)mes.GetDataI("ret");
        if (errCode != EErrorCode.ErrorCode_Success)
        {
            // On a server error the callback is cleared rather than called, so the caller hears
            // nothing and only the error name is shown as warning text.
            ClearNetAction();
            UIPublicManager.OpenDialogWarnText(errCode.ToString());
            return;
        }

        ILevelResponse response = new ILevelResponse();

        response.errorCode = errCode;
        response.iLevelTableId = mes.GetDataI("levelId");
        response.iRank = mes.GetDataI("rank");
        response.iEXP = mes.GetDataI("exp");
        response.iGold = mes.GetDataI("gold");

        response.titleId = mes.GetDataI("titleId");//服务端临时直接给出称号
        // The reward sub-message is optional. Without it listRewardItem keeps its default.
        RecvMessage tempMsg = mes.GetDataR("reward");
        if (tempMsg != null)
        {
            response.listRewardItem = Utils.ParseReward(tempMsg);
        }

        OnNetActionCall(response);
    }

    /// <summary>
    /// 发送购买进关次数返回
    /// </summary>
    /// <param name="mes"></param>
    public void SendBuyEnterNumRetFromWeb(RecvMessage mes)
    {
        // On success the level's reset counter takes the server's "num" value. The callback is
        // invoked on every outcome.
        EErrorCode errCode = (EErrorCode)mes.GetDataI("ret");
        if (errCode == EErrorCode.ErrorCode_Success)
        {
            int levelId = mes.GetDataI("levelId");
            int resetTimes = mes.GetDataI("num");
            GameLevel level = levelModel.GetGameLevelByTableId(levelId);
            level.ResetEnterTimes(resetTimes);
        }
        OnNetActionCall(new ResponseBase(errCode));
    }

    /// <summary>
    /// 接收-领取章节奖励
    /// </summary>
    /// <param name="mes"></param>
    public void GetChapterRewardRetFromWeb(RecvMessage mes)
    {
        ResponseBase resultData = new ResponseBase();
        int chapterId = mes.GetDataI("chapter");
        int index = mes.GetDataI("index");
        resultData.errorCode = (EErrorCode)mes.GetDataI("ret");
        if (resultData.errorCode == EErrorCode.ErrorCode_Success)
        {
            // The chapter id packs a type in the thousands: 1003 means type 1, a normal chapter 3,
            // while 2003 means alma chapter 3. Any type other than 1 is treated as alma.
            int type = chapterId / 1000;
            chapterId = chapterId % 1000;
            LevelChapter info = null;
            if (type == 1)
            {
                info = levelModel.GetChapterInfo(chapterId, true);
            }
            else
            {
                info = levelModel.GetChapterInfo(chapterId, false);
            }
            info.SetGetReward(index);
        }

        OnNetActionCall(resultData);
        // Runs after the callback so the news flags reflect the reward just recorded.
        levelModel.CheckFuncNews();
    }
    #endregion


    //首胜奖励
    public void Send_BossFirstReward(Action<ResponseBase> action,int levelId)
    {
        // The reply arrives in Recv_BossFirstReward, which marks the first reward as received on
        // the level.
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty);
        LogInfo("发送-首胜奖励");
        m_packet.AddPacket("levelId", levelId);
        m_packet.SendPacket("Send_BossFirstReward");
    }

    public void Recv_BossFirstReward(RecvMessage rmg)
    {
        LogInfo("接收-首胜奖励 {0}", rmg.LogInfo());
        EErrorCode errCode = (EErrorCode)rmg.GetDataI("ret");
        if (errCode == EErrorCode.ErrorCode_Success)
        {
            int tableId = rmg.GetDataI("levelId");
            
            GameLevel level = levelModel.GetGameLevelByTableId(tableId);
            if (level != null)
            {
                level.Recv_FirstReward();
            }
        }
        OnNetActionCall(new ResponseBase(errCode));
        // Reward flags are refreshed for every result, not only for success.
        levelModel.CheckFuncNews();
    }

    public void BuyLevelEnterTimes(int iTableId, Action<ResponseBase> action)
    {
        GameLevel level = levelModel.GetGameLevelByTableId(iTableId);
        // The VIP row for the player's current level supplies the reset allowance: iKeymap for key
        // levels and iBossmap for all others.
        int iVipLevel = playerModel.m_baseInfo._vipLevel;
        Table_VIPData vip = TableInit.VIP[iVipLevel];
        int cost = 0;
        int _iSuplusTimes = 0;
        int count = 0;
        string strNormalDesc = string.Empty;
        string strVipDesc = string.Empty;
        if (level.GetLevelType() == ELevelType.Level_Key)
        {
            count = vip.iKeymap;
            // Remaining purchases equal the allowance minus resets already used, for example
            // allowance 3 and 1 used gives 2. The diamond cost is derived from the used count.
            _iSuplusTimes = vip.iKeymap - level._iResetTimes;
            cost = GlobalUI.CalResetLevelCostDiamond(level._iResetTimes);
        }
        else
        {
            count = vip.iBossmap;
            _iSuplusTimes = vip.iBossmap - level._iResetTimes;
            cost = GlobalUI.CalResetLevelCostDiamond(level._iResetTimes);
        }

        strNormalDesc = Language.ValueForKey("dialog2_buyCount_yi", vip.iKeymap - level._iResetTimes, vip.iKeymap);

        // At the top VIP level the dialog shows the current level and its remaining count.
        // Otherwise it shows the next VIP level and that level's boss allowance.
        if (iVipLevel == TableInit.VIP.GetVipMaxLevel)
        {
            strVipDesc = Language.ValueForKey("dialog2_buyCount_vip", iVipLevel, _iSuplusTimes);
        }
        else
        {
            Table_VIPData nextVip = TableInit.VIP[iVipLevel + 1];
            strVipDesc = Language.ValueForKey("dialog2_buyCount_vip", iVipLevel + 1, nextVip.iBossmap);
        }
        UIPublicManager.OpenDialogOKAndCancel(
            () =>
            {
                // Only the OK button acts. With nothing left it just warns. Otherwise it stores
                // the callback and sends BuyEnterNum, whose reply goes to
                // SendBuyEnterNumRetFromWeb. Cancel (null) leaves the previous callback untouched.
                if (_iSuplusTimes <= 0)
                {
                    UIPublicManager.OpenDialogWarnText("WarnText_buyTimesIsOut");
                }
                else
                {
                    _NetClientCall = action;
                    UIPublicManager.OpenDialogLoading("NetConnect_21");
                    m_packet.AddPacket("levelId", iTableId);
                    m_packet.SendPacket("BuyEnterNum");
                }
            }, null,
            EDialog2.BuyCount,
            "CommonText_buyTimes",
            string.Empty,
            Language.ValueForKey("#{0}#[59c2ff]{1}[-]", GlobalArtResName.GetMoneySpriteName(EEconomic_Type.EconomicType_Diamond, true), cost),
            level._tableLevelData._iEnterCountLimit,
            strNormalDesc,
            strVipDesc);

    }
}
