/*
 * Runs one single-player race level, from setup through server settlement to the results screen.
 * OnInit caches the level table row, the player's level record and the scene config for iTableId.
 * OnEnter asks the server to enter the level, and only a successful reply loads the scene. When
 * the race ends, guide levels play an end cutscene and restart the first level. Other levels rank
 * the cars, run the level's own Balance to build response, and play the win animation. After the
 * drift end animation, response is sent to the server, and OnResult_Balance merges the reply,
 * posts statistics and task events, builds the stunt list and switches to the balance scene.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 单人闯关逻辑实现
/// </summary>
public class NormalPVELogic : PVELogicBase
{
    /// <summary>
    /// 关卡模型控件
    /// </summary>
    LevelManagerModel levelModel;
    /// <summary>
    /// 关卡数据控件
    /// </summary>
    LevelManagerControl levelControl;
    /// <summary>
    /// 关卡数据
    /// </summary>
    Table_LevelData leveldata;
    /// <summary>
    /// 玩家关卡Model
    /// </summary>
    GameLevel gameLevel;

    /// <summary>
    /// Fixes the match type to NormalPVE for every instance.
    /// </summary>
    public NormalPVELogic()
        : base(EGameMatchType.NormalPVE)
    { }

    /// <summary>
    /// 初始化数据
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        levelModel = ModelManager.GetModel<LevelManagerModel>();
        levelControl = ControlManager.GetControl<LevelManagerControl>();
        // 关卡配置信息
        leveldata = TableInit.LevelData[iTableId];
        // The per-player level record is looked up by the same table id, and later members read
        // its status, lap time and first-finish flag.
        gameLevel = levelModel.GetGameLevelByTableId(iTableId);
        // Keep this order: sceneParam is keyed by the row's roomScreen, and GetCurSceneId reads
        // leveldata._SceneID, so leveldata must already be set.
        sceneParam = TableInit.pvpScene[leveldata.roomScreen];
        // With ConfigData.bisQuik set, this loads the test scene's data instead of the level's own
        // scene.
        sceneData = TableInit.SceneData[GetCurSceneId()];
        levelModel.SetCurLevelId(iTableId);
    }

    /// <summary>
    /// 进入关卡
    /// </summary>
    protected override void OnEnter()
    {
        base.OnEnter();
        // The server reply arrives in OnResult_Enter, which alone decides whether the scene gets
        // loaded.
        levelControl.Enter(iTableId, OnResult_Enter);
    }

    /// <summary>
    /// 初始化关卡数据
    /// </summary>
    protected override void OnInitSceneInfo()
    {
        base.OnInitSceneInfo();
        // Copies lap count, start and end cutscene ids and the time limit from the table row into
        // the shared levelInfoData used during the race.
        levelInfoData._iCircleNum = leveldata._iCircleNum;             //赛道圈数
        levelInfoData._iStartCutScenesID = leveldata._iStartCutScenesID;     //开始动画ID
        levelInfoData._iEndCutScenesID = leveldata._iEndCutScenesID;       //结束动画ID
        levelInfoData.iGameEndTime = leveldata._iLimitTime; //关卡倒计时
    }

    /// <summary>
    /// 初始化关卡其他角色数据信息
    /// </summary>
    protected override void OnInitOtherPlayerInfo()
    {
        base.OnInitOtherPlayerInfo();
        // Logs the id and adds no NPCs when the row is missing.
        if (leveldata == null) 
        { 
            CAppLogPrint.ErrorFormat("关卡信息为空：" + iTableId);
            return; 
        }
        List<int> listAIInTable = leveldata._aiCarIdList;
        // Npc配置
        PlayerInfoS info = null;
        // Each AI id in the row becomes one NPC, given the next spawn slot after whatever
        // mySpwanPoint already holds. For example, if it is 1 and the list has three ids, the NPCs
        // take slots 1, 2 and 3, and mySpwanPoint ends at 4.
        foreach (var item in listAIInTable)
        {
            info = new PlayerInfoS();
            info.InitDataC(TableInit.AILevels[item], mySpwanPoint, false);

            info.SetCharacterType(ECharacterBaseType.Character_Type_Npc);
            // NPCs are marked as loaded right away instead of waiting on a load step.
            info.isLoadFinish = true;
            mySpwanPoint++;
            sceneModel.AddPlayerInfo(info);
        }
    }

    /// <summary>
    /// 退出关卡
    /// </summary>
    protected override void OnExceptionExit()
    {
        base.OnExceptionExit();

        // Both branches report a failure; only the reason text tells a player's own exit apart
        // from other failed endings.
        if (inControl._eGameEndState == EGameEndState.ExitGame)
        {
            levelControl.DCLevel_Info(iTableId, Enum_DCLevel.EDCLevel_fail, "主动离开关卡");
        }
        else
        {
            levelControl.DCLevel_Info(iTableId, Enum_DCLevel.EDCLevel_fail, "FaileEnd");
        }

        // 返回章节面板
        GlobalUI.OnBackChapter(inControl, GetDefaultUI(), false);
    }

    /// <summary>
    /// 游戏结束处理关卡数据（结算、保存数据等）
    /// </summary>
    protected override void OnGameEnd()
    {
        base.OnGameEnd();

        // Guide levels skip ranking and the Balance call. They play the end animation with false,
        // then the LevelEnd cutscene, and only when it finishes report completion and restart on
        // the first level.
        if (gameLevel.GetLevelType() == ELevelType.Level_Guide)
        {
            inControl.PlayEndAnimation(false);
            inControl.PlayCutScenes(eCutScenesTriggerType.LevelEnd, delegate()
                {
                    //新手引导结束后自动上报
                    levelControl.DCLevel_Info(iTableId, Enum_DCLevel.EDCLevel_complete, string.Empty);
                    // Rebuilds the battle for CUrlManager.FirstLevel as a NormalPVE match.
                    Singleton<SceneManager>.Instance.InitBattleSceneData(CUrlManager.FirstLevel, EGameMatchType.NormalPVE);
                });
            // The early return means no rank list and no Balance response are produced here for
            // guide levels.
            return;
        }

        // 计算排名
        calRankInfo();
        // 获取关卡逻辑计算等级评价
        response = leveldata._ILogic.Balance(iTableId) as ILevelResponse;
        // 播放比赛结束胜利动作
        inControl.PlayEndAnimation(true);
    }

    /// <summary>
    /// 漂移结束动画播放完成回调
    /// </summary>
    protected override void OnDriftAnimFinish()
    {
        // Relies on OnGameEnd having run first, because it sends the response computed there to
        // the server. The match state is set to Quit before the request goes out.
        base.OnDriftAnimFinish();
        // 设置比赛状态为结束
        rulesBase.GameState = EMatchState_Type.Quit;
        // 通知服务器请求关卡结算
        levelControl.Balance(iTableId, response, OnResult_Balance);
    }

    /// <summary>
    /// 进入关卡返回
    /// </summary>
    /// <param name="response">回复</param>
    private void OnResult_Enter(ResponseBase response)
    {
        // On failure, the ready panel is refreshed if it is open and the error code is shown; the
        // scene is not loaded.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UILevelReadyPanel panel = Singleton<GUIManager>.Instance.GetPanel<UILevelReadyPanel>();
            if (panel != null)
            {
                panel.RefreshView();
            }
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            LoadScene();
        }
    }

    /// <summary>
    /// 比赛结束结算收到返回
    /// </summary>
    /// <param name="resp">回复</param>
    private void OnResult_Balance(ResponseBase resp)
    {
        // These three values come from the locally computed response and are saved now because
        // response is replaced by the server reply below. isWin and curStar are written back right
        // after the swap, and listStar further down.
        bool isWin = this.response.isWin;
        int curStar = this.response.curStar;
        List<int> listStar = this.response.listStar;

        // A failed settlement only shows the error code: no statistics, tasks or scene change
        // follow.
        if (resp.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(resp.errorCode.ToString());
        }
        else
        {
            // The player's level record is updated from the local result before that object is
            // replaced.
            gameLevel.UpdateLevelInfo(this.response);
            // From here on, response is the server's reply cast to ILevelResponse, so fields the
            // client computed must be copied back into it.
            this.response = resp as ILevelResponse;
            this.response.isWin = isWin;
            this.response.curStar = curStar;

            // 发送数据统计
            if (isWin)
            {
                levelControl.DCLevel_Info(iTableId, Enum_DCLevel.EDCLevel_complete, string.Empty);
                // A pass record is uploaded on a first clear, and only when the player attribute
                // model and its base info are present.
                if (gameLevel.isFirstFinish)
                {
                    PlayerAttriModel attModel = ModelManager.GetModel<PlayerAttriModel>();
                    if (attModel != null && attModel.m_baseInfo != null)
                    {
                        Singleton<PlatformManager>.Instance.UploadRoleData(attModel, AltaRix.UploadRoleData_State.UPLOAD_PASS_RECORD, iTableId.ToString());
                    }
                }
                // 执行引导（目前只有完成新手引导调用）
                GuideStatic.CallBackAfterSave();
            }
            else
            {
                // A loss reports the failure and calls GuideStatic.RollBackGuide, while a win
                // calls GuideStatic.CallBackAfterSave.
                levelControl.DCLevel_Info(iTableId, Enum_DCLevel.EDCLevel_fail, "闯关失败");
                GuideStatic.RollBackGuide();
            }
            // The car name and pref points come from mySelfRankInfo, which calRankInfo set during
            // OnGameEnd.
            this.response.listStar = listStar;
            this.response.sCarName = mySelfRankInfo.sCarName;
            this.response.iPrefPoints = mySelfRankInfo.iPrefPonints;
            // Seconds become whole milliseconds, rounded to nearest: 75.2504 s gives 75250.4,
            // which is stored as 75250.
            this.response.iMatchFinishTime = Convert.ToInt32(mySelfRankInfo.fTime * 1000);

            //发送任务结束事件
            sendTaskEvent(this.response.isWin);
            // Must run after isWin is restored, since calStuntInfo reads response.isWin to decide
            // on the finish reward.
            calStuntInfo();
            // The switch to the balance scene runs as a coroutine because it waits before
            // unloading the race scene.
            CoroutineManager.StartCoroutine(UnLoad(isWin));
        }
    }

    /// <summary>
    /// 卸载当前场景，加载流程框架的场景
    /// </summary>
    /// <returns>协程</returns>
    private IEnumerator UnLoad(bool isWin)
    {
        // The race scene's name is captured before the additive load so the same scene can be
        // unloaded at the end.
        string curScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        // Loading additively keeps the race scene alive until UnloadScene below, so the results
        // panel opens over the old scene.
        UnityEngine.SceneManagement.SceneManager.LoadScene("06_Balance_Scene", LoadSceneMode.Additive);

        if (isWin)
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIPVEBalance_Win>();

            // The sound trigger depends on the rank in the server reply: first place plays one
            // cue, any other rank plays another.
            if (response.iRank == 1)
            {
                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect,
                    new SoundTriggerParam("比赛结束获得第一", 3, true));
            }
            else
            {
                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect,
                    new SoundTriggerParam("比赛结束未获得第一", 4, true));
            }
        }
        else
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIPVEBalance_Lost>();
        }
        // The player's own car is disabled first, and then after a 0.2 s wait the cars, routes and
        // in-game camera are cleared before the race scene is unloaded.
        sceneModel._MySelf.SetEnable(false);
        yield return new WaitForSeconds(0.2f);
        GameCarManager.Clear();
        GALSATIX.RouteManager.Clear();
        Singleton<SceneManager>.Instance.DealInGameCamera();
        UnityEngine.SceneManagement.SceneManager.UnloadScene(curScene);
    }

    /// <summary>
    /// 重新开始关卡2
    /// </summary>
    /// <returns></returns>
    public bool RestartLevel2()
    {
        // Only acts during the guide on the second level; everywhere else the method returns false
        // and opens nothing.
        if (GuideStatic.IsGuiding() && inControl._iTablelId == CUrlManager.SecondLevel)
        {
            bool isDriftNotEnough = false;
            CharacterCurrentData currentData = sceneModel._MySelf._currentCharacterData;
            // If the GuideDriftLength constant is absent, isDriftNotEnough stays false and the
            // player passes.
            if (TableInit.ConstantData.Exist(EConstant_ID.GuideDriftLength))
            {
                float guideDriftLength = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.GuideDriftLength);
                // For example, with a guide length of 100 and a total drift of 80, the drift is
                // short, so the dialog opens.
                isDriftNotEnough = currentData._fTotal_DriftDistance < guideDriftLength;
            }
            if (isDriftNotEnough)
            {
                // OK repeats the guide step and rebuilds the second level; Cancel returns to the
                // chapter panel, passing true.
                Action ok = () =>
                    {
                        GuideStatic.RepeatGuide();
                        Singleton<SceneManager>.Instance.InitBattleSceneData(CUrlManager.SecondLevel, EGameMatchType.NormalPVE);
                    };
                Action cancel = () =>
                    {
                        GlobalUI.OnBackChapter(inControl, GetDefaultUI(), true);
                    };
                UIPublicManager.OpenDialogOKAndCancel(ok, cancel, EDialog2.NewGuide, "Dialog_normalOk_notice", "Dialog_NewGuide_notice", null, "Dialog_NewGuide_Ok", "Dialog_NewGuide_Cancel");
            }
            // True means the retry dialog was opened.
            return isDriftNotEnough;
        }
        return false;
    }

    /// <summary>
    /// 判断是否显示评价 
    /// </summary>
    /// <returns></returns>
    public override bool CheckShowStar()
    {
        // Stars are hidden for asset, PVP and guide levels, for a race the player did not finish,
        // and for a loss.
        if (leveldata._eLevelType == ELevelType.Level_Asset) return false;
        if (leveldata._eLevelType == ELevelType.Level_PVP) return false;
        if (leveldata._eLevelType == ELevelType.Level_Guide) return false;
        if (!sceneModel._MySelf.bFinishGame) return false;
        if (!response.isWin) return false;

        return true;
    }

    /// <summary>
    /// 判断是否显示EXP
    /// </summary>
    /// <returns></returns>
    public override bool CheckIsShowEXP()
    {
        // Unlike CheckShowStar, EXP is still shown for guide levels and for unfinished races, as
        // long as the result is a win.
        if (leveldata._eLevelType == ELevelType.Level_Asset) return false;
        if (leveldata._eLevelType == ELevelType.Level_PVP) return false;
        if (!response.isWin) return false;

        return true;
    }

    /// <summary>
    /// 是否新的单圈纪录
    /// </summary>
    /// <param name="fTime">玩家单圈时间</param>
    /// <returns></returns>
    public override bool CheckBestSingleLap(float fTime)
    {
        // A new lap record needs an entered level with a stored lap time above zero, and a
        // strictly faster lap. A stored time of 42.0 with fTime 41.5 gives true, while 42.0 gives
        // false.
        if ((gameLevel == null) || (gameLevel._eLevelStatus == ENUM_LevelStatus.NotEnter/*玩家未通过*/))
        {
            return false;
        }

        if (gameLevel._fSingleWrapTime <= 0)
        {
            return false;
        }

        if (fTime < gameLevel._fSingleWrapTime)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 返回比赛场类型
    /// </summary>
    /// <returns>比赛场类型</returns>
    public override EMatchType GetLevelMatchType()
    {
        return leveldata._eMatchType;
    }

    /// <summary>
    /// 获取当前场景id
    /// </summary>
    /// <returns></returns>
    public override int GetCurSceneId()
    {
        // The quick test config overrides the level's scene.
        if (ConfigData.bisQuik)
        {
            return Tags.scene_TestID;
        }

        return leveldata._SceneID;
    }

    /// <summary>
    /// 返回关卡名称
    /// </summary>
    /// <returns>关卡名称</returns>
    public override string GetLevelName()
    {
        // The table holds a language key, which is resolved to the localized name here.
        return Language.ValueForKey(leveldata._sLevelName);
    }

    /// <summary>
    /// 默认界面
    /// </summary>
    /// <returns></returns>
    public override string GetDefaultUI()
    {
        // The default UI is named by the chapter panel's type name.
        return typeof(UIChapterPanel).Name;
    }

    /// <summary>
    /// 获取评价星级
    /// </summary>
    /// <returns></returns>
    public int GetStarNum()
    {
        // A loss is checked first, so a lost guide level gives 0. A won guide level gives -1, and
        // any other win gives curStar.
        if (!response.isWin)
        {
            return 0;
        }

        if (leveldata._eLevelType == ELevelType.Level_Guide)
        {
            return -1;
        }

        return response.curStar;
    }

    /// <summary>
    /// 计算技巧信息
    /// </summary>
    private void calStuntInfo()
    {
        //获取奖励列表
        listStuntInfo = new List<StuntInfoUI>();

        // Rebuilds listStuntInfo from scratch, adding one entry per statistic above zero, in a
        // fixed order.
        StuntInfoUI info = null;
        CharacterCurrentData data = sceneModel._MySelf._currentCharacterData;

        //获得奖励
        if (checkIsHaveFinishGold() && response.isWin)
        {
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey("Balance_tip_finishLevel");
            info.value1 = Language.ValueForKey("[ffffff]{0}[-]", Utils.ToTimeFormat(sceneModel._MySelf.GetGamenEndTime()));
            info.money_num = levelModel.GetGameLevelByTableId(iTableId)._tableLevelReward._iMoneyNum;
            listStuntInfo.Add(info);
        }

        //转体，翻滚
        if (data._iTotal_CastDown > 0)
        {
            // Count-based tricks pay the count times a per-trick integer constant: 3 cast downs
            // with a constant of 50 pay 150.
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_CastDown.ToString());
            info.value1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_CastDown.ToString() + "_D", data._iTotal_CastDown.ToString());
            info.money_num = data._iTotal_CastDown * TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_Trick_CastDown);
            listStuntInfo.Add(info);
        }

        //漂移
        if (data._fTotal_DriftDistance > 0)
        {
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_Drift.ToString());
            info.value1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_Drift.ToString() + "_D", GlobalUI.FormatS(data._fTotal_DriftDistance));
            // Distance-based drift uses a float constant and rounds: 12.4 × 3 = 37.2 pays 37.
            info.money_num = Mathf.RoundToInt(data._fTotal_DriftDistance * TableInit.ConstantData.GetFloatConstantById(EConstant_ID.ConstantID_Trick_Drift));
            listStuntInfo.Add(info);
        }

        //完美一段氮气
        if (data._iTotal_PefectNitrogen > 0)
        {
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_PefectNitrogen.ToString());
            info.value1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_PefectNitrogen.ToString() + "_D", data._iTotal_PefectNitrogen.ToString());
            info.money_num = data._iTotal_PefectNitrogen * TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_Trick_PefectNitrogen);
            listStuntInfo.Add(info);
        }

        //飞天
        if (data._fTotal_RiseSkyTime > 0)
        {
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_RiseSky.ToString());
            info.value1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_RiseSky.ToString() + "_D", GlobalUI.FormatS(data._fTotal_RiseSkyTime));
            // Airborne time is a float multiplied by an integer constant, then rounded to whole
            // coins.
            info.money_num = Mathf.RoundToInt(data._fTotal_RiseSkyTime * TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_Trick_RiseSky));
            listStuntInfo.Add(info);
        }

        //破坏建筑
        if (data._iTotal_CityDestroy > 0)
        {
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_CityDestroy.ToString());
            info.value1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_CityDestroy.ToString() + "_D", data._iTotal_CityDestroy.ToString());
            info.money_num = data._iTotal_CityDestroy * TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_Trick_CityDestroy);
            listStuntInfo.Add(info);
        }

        //自由击打
        if (data._iTotal_FreeHit > 0)
        {
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_FreeHit.ToString());
            info.value1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_FreeHit.ToString() + "_D", data._iTotal_FreeHit.ToString());
            info.money_num = data._iTotal_FreeHit * TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_Trick_FreeHit);
            listStuntInfo.Add(info);
        }

        //交通控制
        if (data._iTotal_TrafficControl > 0)
        {
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_TrafficControl.ToString());
            info.value1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_TrafficControl.ToString() + "_D", data._iTotal_TrafficControl.ToString());
            info.money_num = data._iTotal_TrafficControl * TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_Trick_TrafficControl);
            listStuntInfo.Add(info);
        }

        //连环杀
        if (data._iTotal_TrafficParalysis > 0)
        {
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_TrafficParalysis.ToString());
            info.value1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_TrafficParalysis.ToString() + "_D", data._iTotal_TrafficParalysis.ToString());
            info.money_num = data._iTotal_TrafficParalysis * TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_Trick_TrafficParalysis);
            listStuntInfo.Add(info);
        }

        //完美击打 
        if (data._iTotal_PefectDrive > 0)
        {
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_PefectDrive.ToString());
            info.value1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_PefectDrive.ToString() + "_D", data._iTotal_PefectDrive.ToString());
            info.money_num = data._iTotal_PefectDrive * TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_Trick_PefectDrive);
            listStuntInfo.Add(info);
        }

        //完美击杀
        if (data._iTotal_BestSingleCricle > 0)
        {
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_BestSingleCricle.ToString());
            info.value1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_BestSingleCricle.ToString() + "_D", data._iTotal_BestSingleCricle.ToString());
            info.money_num = data._iTotal_BestSingleCricle * TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_Trick_BestSingleCricle);
            listStuntInfo.Add(info);
        }

        //完美巡逻
        if (data._iTotal_PefectSingleCricle > 0)
        {
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_PefectSingleCricle.ToString());
            info.value1 = Language.ValueForKey(EConstant_ID.ConstantID_Trick_PefectSingleCricle.ToString() + "_D", data._iTotal_PefectSingleCricle.ToString());
            info.money_num = data._iTotal_PefectSingleCricle * TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_Trick_PefectSingleCricle);
            listStuntInfo.Add(info);
        }

        //蓝色氮气
        if (data.nitroBlue > 0)
        {
            // The nitro entries and the two penalty entries below set no money_num; they are
            // listed for display only.
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EBalanceLog.NitroBlue.ToString());
            info.value1 = Language.ValueForKey(EBalanceLog.NitroBlue.ToString() + "_D", data.nitroBlue.ToString());
            listStuntInfo.Add(info);
        }

        //黄色氮气
        if (data.nitroYellow > 0)
        {
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EBalanceLog.NitroYellow.ToString());
            info.value1 = Language.ValueForKey(EBalanceLog.NitroYellow.ToString() + "_D", data.nitroYellow.ToString());
            listStuntInfo.Add(info);
        }

        //紫色氮气
        if (data.pefectNitroTime > 0)
        {
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EBalanceLog.PefectNitroTime.ToString());
            info.value1 = Language.ValueForKey(EBalanceLog.PefectNitroTime.ToString() + "_D", GlobalUI.FormatS(data.pefectNitroTime));
            listStuntInfo.Add(info);
        }

        //击杀自己
        if (data._iTotal_ReLive > 0)
        {
            // The relive count is shown under the HitMySelf label.
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EBalanceLog.HitMySelf.ToString());
            info.value1 = Language.ValueForKey(EBalanceLog.HitMySelf.ToString() + "_D", data._iTotal_ReLive.ToString());
            listStuntInfo.Add(info);
        }

        //碰撞墙壁
        if (data._iTotal_HitWall > 0)
        {
            info = new StuntInfoUI();
            info.name1 = Language.ValueForKey(EBalanceLog.HitWall.ToString());
            info.value1 = Language.ValueForKey(EBalanceLog.HitWall.ToString() + "_D", data._iTotal_HitWall.ToString());
            listStuntInfo.Add(info);
        }
    }

    /// <summary>
    /// 检查是否有通关金币
    /// </summary>
    /// <returns></returns>
    private bool checkIsHaveFinishGold()
    {
        // Asset and PVP levels give no finish coins; every other level type does.
        if (leveldata._eLevelType == ELevelType.Level_Asset) return false;
        if (leveldata._eLevelType == ELevelType.Level_PVP) return false;

        return true;
    }

    /// <summary>
    /// 处理任务
    /// </summary>
    /// <param name="bSuccess"></param>
    private void sendTaskEvent(bool bSuccess)
    {
        // The drift, airborne, roll and cast-down task events are posted whether the race was won
        // or lost.
        CharacterCurrentData data = sceneModel._MySelf._currentCharacterData;

        eEventDefine define = eEventDefine.EventType_AddTaskCount_Drift;
        TaskItemParam param = new TaskItemParam();
        // Float totals are truncated toward zero, so a 57.9 drift distance counts as 57.
        param.iAddParam = (int)data._fTotal_DriftDistance;
        EventManager.PostEvent(define, param);

        define = eEventDefine.EventType_AddTaskCount_RiseSkyTime;
        param = new TaskItemParam();
        param.iAddParam = (int)data._fTotal_RiseSkyTime;
        EventManager.PostEvent(define, param);

        define = eEventDefine.EventType_AddTaskCount_Roll;
        param = new TaskItemParam();
        // Horizontal rolls and barrel rolls feed one roll counter.
        param.iAddParam = data._iTotal_HorizontalRoll + data._iTotal_BarrelRoll;
        EventManager.PostEvent(define, param);

        define = eEventDefine.eventType_AddTaskCount_CastDown;
        param = new TaskItemParam();
        param.iAddParam = data._iTotal_CastDown;
        EventManager.PostEvent(define, param);


        // A win posts exactly one event carrying the table id: WinAlam when GlobalUI flags the
        // level as an alarm level, WinLevel otherwise.
        if (bSuccess)
        {
            if (GlobalUI.CheckIsAlamLevel(iTableId))
            {
                define = eEventDefine.EventType_AddTaskCount_WinAlam;
                param = new TaskItemParam();
                param.iAddParam = iTableId;
                EventManager.PostEvent(define, param);
            }
            else
            {
                define = eEventDefine.EventType_AddTaskCount_WinLevel;
                param = new TaskItemParam();
                param.iAddParam = iTableId;
                EventManager.PostEvent(define, param);
            }
        }
    }
}
