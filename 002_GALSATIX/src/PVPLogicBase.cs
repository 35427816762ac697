/*
 * Drives a networked PVP race on top of LevelLogicBase, from entry to final results. OnInit
 * prepares PVPManagerControl with the table id from GetUlong and enters the battle scene; the
 * server's enter reply (Recv_Enter) resolves the summary, play, scene and room tables, registers
 * the other players with their spawn slots and loads the scene. Computer cars are either added
 * locally (AddAICar) or announced to the server as network AI (Send_NetAICar, Recv_NetAICar),
 * whose ids in listAICar are marked loaded when the scene loads. At the finish Send_Balance
 * reports every car's result, and the server's reply runs LoadFinishBalance, which stops the race,
 * applies server ranks and rewards and builds the rank list and level response. session,
 * isHeartBeat and isEndPVPGame are shared across these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Pvp比赛逻辑基类
/// </summary>
public abstract class PVPLogicBase : LevelLogicBase {

    //PVP比赛基本数据；
    protected Table_PvpSummary roomSummary;

    /// <summary>
    /// Play row; its match type drives score formatting and the time units used when sending and
    /// receiving results.
    /// </summary>
    protected Table_PvpPlay roomPlay;

    /// <summary>
    /// Room list row; addAI and partake decide whether and how many computer cars fill the race.
    /// </summary>
    protected Table_PvpRoomList roomList;

    protected PVPManagerControl pvpControl;

    /// <summary>
    /// Set once results are being sent or received; reset on init and uninit.
    /// </summary>
    protected bool isEndPVPGame = false;

    //回合制
    protected bool isRoom = false;
    public bool isHeartBeat { get; protected set; }
    /// <summary>
    /// Session string from the enter reply, sent back with the finish results.
    /// </summary>
    public string session { get; protected set; }
    /// <summary>
    /// Player ids of network AI cars added by this client or reported by the server.
    /// </summary>
    public List<ulong> listAICar { get; private set; }

    /// <summary>
    /// 比赛逻辑构造函数；
    /// </summary>
    public PVPLogicBase(EGameMatchType eType):base(eType) {
        listAICar = new List<ulong>();
        // Subclasses that run in a room set isRoom in their own OnInit.
        isRoom = false;
    }

    protected override void OnUnInit() {
        base.OnUnInit();
        roomSummary = null;
        roomPlay = null;
        roomList = null;
        pvpControl = null;
        isEndPVPGame = false;
        listAICar.Clear();
    }

    protected override void OnInit() {
        base.OnInit();
        isEndPVPGame = false;
        pvpControl = ControlManager.GetControl<PVPManagerControl>();
        // pvpControl is fetched and initialised after base.OnInit, so subclass fields read by
        // GetUlong must be set before calling base.
        pvpControl.Init(GetUlong());
        Singleton<SceneManager>.Instance.EnterBattleScene();
    }

    protected override void OnInitSceneInfo() {
        base.OnInitSceneInfo();
        // iParam1 feeds both the lap count and the elimination delay, and iParam2 both the
        // elimination loop and iGameEndTime; nothing is set when there is no play row.
        if(roomPlay != null) {
            //赛道圈数；
            levelInfoData._iCircleNum = roomPlay.iParam1;
            //赛道衰减的时间开始延迟的时间；
            levelInfoData.fElimination_Delay = roomPlay.iParam1;
            //赛道衰减的速度；
            levelInfoData.fElimination_Loop = roomPlay.iParam2;
            //请求服务器的轮回时间；
            levelInfoData.iGameEndTime = roomPlay.iParam2;
        }
    }

    /// <summary>
    /// 载入场景数据；
    /// </summary>
    protected override void OnLoadScene() {
        base.OnLoadScene();
        // Network AI cars have no client of their own loading the scene, so they are marked loaded
        // here.
        if(listAICar != null && listAICar.Count > 0) {
            Character character = null;
            foreach(ulong id in listAICar) {
                character = sceneModel.GetCharacter(id);
                if(character != null) {
                    character.bLoadSceneOK = true;
                }
            }
        }
        
        //读取场景的进度条 
        Singleton<SceneManager>.Instance.SwitchingParam.LoadSceneName = TableInit.SceneData.GetSceneName(GetCurSceneId());
        Singleton<SceneManager>.Instance.SwitchingParam.PreAssetList = Singleton<SceneManager>.Instance.GetPreloadGameList();
        // Without the loading frame or its trophy panel the player info is not shown, and the gap
        // is reported as a logic anomaly.
        if (Singleton<SceneManager>.Instance.mUILoadingFrame != null && Singleton<SceneManager>.Instance.mUILoadingFrame.torphyBase != null) {
            Singleton<SceneManager>.Instance.mUILoadingFrame.torphyBase.showPlayerInfo();
        }
        else {
            CAppLogPrint.logicAnomalyToNet("客户端匹配UI界面为空", string.Empty);
        }
    }

    protected override void OnLoadSceneFinish() {
        base.OnLoadSceneFinish();
    }

    /// <summary>
    /// 退出游戏..
    /// </summary>
    protected override void OnExceptionExit() {
        base.OnExceptionExit();
        pvpControl.SendExceptionExit();
        // A network error goes back to login; any other exit returns to this mode's default UI and
        // recalculates the guide step if a guide is running.
        if(inControl._eGameEndState == EGameEndState.NetError) {
            Singleton<WebManager>.Instance.ToLoginScene();
        }
        else {
            GlobalUI.OnBackChapter(inControl, GetDefaultUI());
            if (GuideStatic.IsGuiding()) {
                GuideStatic.CalculateGuideNo();
            }
        }
    }

    protected override void OnGameEnd() {
        base.OnGameEnd();
        GuideStatic.checkOpenGuide();
        // The end request is sent only when the rules report the race finished, but the first-rank
        // panel is shown in every case.
        if(rulesBase.IsFinishGame()) {
            pvpControl.SendGameEndRequest();
        }
        Singleton<GUIManager>.Instance.ShowPanel<UIPVPFirstRank>();
    }

    protected override PlayerRankInfo ToPlayerRank(Character character) {
        PlayerRankInfo info = base.ToPlayerRank(character);
        // Finishers get their formatted time and others get "--"; in an elimination race both are
        // replaced by the localised distance text.
        if (character.bFinishGame) {
            info.strScore = Utils.ToTimeFormat(info.fTime);
        }
        else {
            info.strScore = "--";
        }
        if (GetLevelMatchType() == EMatchType.Match_Elimination) {
            info.strScore = Language.ValueForKey("Quick_PVE_Balance_04", (int)character.PassLength);
        }
        return info;
    }

    #region 多人有关的数据；
    /// <summary>
    /// 地图索引；
    /// </summary>
    /// <returns></returns>
    public override int GetCurSceneId() {
        if (roomSummary == null)
            return 0;
        return roomSummary.iMapGroup;
    }

    /// <summary>
    /// 获取关卡名称；
    /// </summary>
    /// <returns></returns>
    public override string GetLevelName() {
        if(sceneData == null) {
            return string.Empty;
        }
        return Language.ValueForKey(sceneData._sNameId);
    }

    /// <summary>
    /// 获取比赛类型回调方法；
    /// </summary>
    /// <returns></returns>
    public override EMatchType GetLevelMatchType() {
        if (roomPlay == null) {
            // Without a play row the race is treated as a quick start.
            return EMatchType.Match_QuickStart;
        }
        return roomPlay.eMatchType;
    }

    public override string GetDefaultUI() {
        return typeof(UIMainView).Name;
    }

    /// <summary>
    /// 获取关卡的默认奖励；
    /// </summary>
    /// <returns></returns>
    public override List<AddItemInfo> GetRewardItem() {
        // Converts the local player's reward map into item entries; an absent map gives an empty
        // list.
        List<AddItemInfo> listInfo = new List<AddItemInfo>();
        if (sceneModel._MySelf.dicReward != null) {
            foreach (var pare in sceneModel._MySelf.dicReward) {
                AddItemInfo addInfo = new AddItemInfo();
                addInfo._iItemTableId = pare.Key;
                addInfo._iNum = pare.Value;
                listInfo.Add(addInfo);
            }
        }
        return listInfo;
    }

    public override bool CheckGetReward() {
        //PVP必定有奖励；
        if (sceneModel._MySelf.dicReward != null && sceneModel._MySelf.dicReward.Count > 0) {
            return true;
        }
        return false;
    }

    #endregion

    #region 后台发送数据包


    public void Send_NetAICar() {
        // The AI cars are added to the scene model and the scene load starts before the AI list is
        // sent; the string is empty when no cars were added.
        string strAI = AddNetAICar();
        LoadScene();
        SendMsgManager.SendAddAICar(strAI);
    }


    /// <summary>
    /// 发送结算消息包；
    /// </summary>
    /// <param name="m_packet"></param>
    public void Send_Balance(NetPacket m_packet) {
        // Marks the end and shows a loading dialog, which LoadFinishBalance closes once the
        // server's reply arrives.
        isEndPVPGame = true;
        //弹出等待框；
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        List<CPackets.FinishInfo> info = new List<CPackets.FinishInfo>();
        List<Character> listCharacter = new List<Character>();
        if (pvpControl.IsPVPMode) {
            // As host or AI, each AI car's drift is set from the local drift times a random factor
            // whose window moves up with the car's index in the full list, e.g. index 2 gives 0.9
            // to 1.2, so a local 1000 becomes 900 to 1200.
            if (pvpControl.mbHostMaster || pvpControl.bIsAI) {
                int i = 0;
                listCharacter = sceneModel.GetAllCharacter();
                foreach (Character item in listCharacter) {
                    if (item.IsAICar()) {
                        item._currentCharacterData._fTotal_DriftDistance = sceneModel._MySelf._currentCharacterData._fTotal_DriftDistance * UnityEngine.Random.Range(0.7f + i * 0.1f, 1f + 0.1f*i);
                    }
                    i++;
                }
                // The list is emptied again, so the offline branch below starts with no
                // characters.
                listCharacter = new List<Character>();
            }
        }
        if (Singleton<ClientNetManager>.Instance.GetProxyServerStatus() == ClientNet.NetStatus.NetWork) {
            // Online, every car is sent in rule order; an observer is appended with rank count + 1
            // so it sorts after all racers.
            listCharacter = rulesBase.Sort(sceneModel.GetAllCharacter());
            if(sceneModel.Observer != null) {
                sceneModel.Observer.SetCarRanking(sceneModel.GetAllCharacter().Count + 1, false);
                listCharacter.Add(sceneModel.Observer);
            }
            foreach (Character item in listCharacter) {
                CPackets.FinishInfo infoItem = new CPackets.FinishInfo();
                infoItem.playerId = item.InitRoleData.ulPlayerId;
                infoItem.rank = item.GetCarRanking();
                infoItem.carId = item.InitRoleData.iCarTableId;
                infoItem.prefpoints = item.InitRoleData.iPrefPoints;
                infoItem.hitWall = item._currentCharacterData._iTotal_HitWall;
                infoItem.drift = (int)item._currentCharacterData._fTotal_DriftDistance;
                // Nitro time is sent in tenths of a second, e.g. 3.46 s becomes 34.
                infoItem.nitroTime = (int)(item._currentCharacterData.nitroUseTime * 10);
                // Elimination sends distance travelled, a non-finisher sends 0, and a finisher
                // sends milliseconds, e.g. 83.25 s becomes 83250.
                if (GetLevelMatchType() == EMatchType.Match_Elimination) {
                    infoItem.time = (int)item.PassLength;
                } else if (!item.bFinishGame) {
                    infoItem.time = 0;
                } else {
                    infoItem.time = Convert.ToInt32(item.GetGamenEndTime() * 1000);
                }
                info.Add(infoItem);
            }
            CAppLogPrint.InfoFormat(LitJson.JsonMapper.ToJson(info));
            SendMsgManager.SendFinish(info, session);

        } else {
            // The sort result is not used here; only the local player is packed, so Count is 1 and
            // keys carry index 0.
            rulesBase.Sort(sceneModel.GetAllCharacter());
            listCharacter.Add(sceneModel._MySelf);
            m_packet.AddPacket("ActivityId", pvpControl.tableId);
            m_packet.AddPacket("Count", listCharacter.Count);
            m_packet.AddPacket("session", session);
            string key = string.Empty;
            for (int i = 0, length = listCharacter.Count; i < length; ++i) {
                addSendInfo(m_packet, listCharacter[i], i, key);
            }
            m_packet.SendPacket("FinishPvp", false);
        }
    }

    #endregion

    #region 服务器数据包

    public bool Recv_Enter(RecvMessage rmg) {
        ulong ulongRoomId = rmg.GetDataUL("activityId");
        session = rmg.GetDataS("session");
        isHeartBeat = false;
        // roomSummary is always replaced by the row for the server's activity id, even in room
        // mode; only the other tables depend on isRoom.
        roomSummary = TableInit.pvpSummary[ulongRoomId];
        if (roomSummary != null && !isRoom) {
            roomPlay = TableInit.pvpPlay[roomSummary.iPlayerId];
            sceneData = TableInit.SceneData[roomSummary.iMapGroup];
            roomList = TableInit.pvpRoomList[roomSummary.iRoomListing];
            sceneParam = TableInit.pvpScene[roomSummary.roomScreen];
        }
        // Players must be registered before CheckAIGame decides whether the race can start and the
        // scene is loaded.
        Recv_PlayerInfo(rmg.GetDataR("playerInfo"));
        bool bEnterSucces = sceneModel.CheckAIGame();

        if (bEnterSucces) {
            LoadScene();
        }
        return bEnterSucces;
    }

    public void Recv_NetAICar(string aiCar) {
        if (!string.IsNullOrEmpty(aiCar)) {
            RecvMessage msgAIs = new RecvMessage(aiCar);
            PlayerInfoS info = null;
            RecvMessage msg = null;

            // Each array entry is parsed as a player marked as network AI, recorded in listAICar
            // and added as another player.
            foreach (var item in msgAIs.GetDataA()) {
                msg = new RecvMessage(item.Value);
                info = new PlayerInfoS();
                info.FromJson(msg);
                info.IsNetAI = true;
                listAICar.Add(info.ulPlayerId);
                info.SetCharacterType(ECharacterBaseType.Character_Type_Other);
                sceneModel.AddPlayerInfo(info);
            }
        }
        // The scene is loaded even when the AI string is empty.
        LoadScene();
    }

    public void Recv_EliminationRole(ulong playerId) {
        // The character is checked before the rule, and either failure logs an error and skips the
        // elimination.
        Rule_Elimination rule = this.rulesBase as Rule_Elimination;
        Character character = sceneModel.GetCharacter(playerId);
        if (character == null) {
            CAppLogPrint.ErrorFormat("玩家不存在：{0}", playerId);
            return;
        }
        if (rule == null) {
            CAppLogPrint.ErrorFormat("赛事类型错误");
            return;
        }
        rule.Elim_Character_PVP(character);
    }

    public void StartHeartBeat() {
        isHeartBeat = true;
    }

    #endregion

    #region 后台接受服务器的数据协议，进行处理
    /// <summary>
    /// Pvp结算回调方法；
    /// </summary>
    /// <param name="rmg"></param>
    public void Recv_Balance_H(RecvMessage rmg) {
        // Heartbeat stops as soon as results arrive; the rest of the work is deferred to a
        // coroutine.
        isHeartBeat = false;
        if (!isEndPVPGame) {
            isEndPVPGame = true;
        }
        CoroutineManager.StartCoroutine(LoadFinishBalance(rmg));
    }

    public void Recv_DisNet(ulong playerId) {
        Character character = sceneModel.GetCharacter(playerId);
        if (character != null) {
            // A disconnected player is marked loaded so loading can go on, and the rules decide
            // how to handle the car.
            character.bLoadSceneOK = true;
            rulesBase.NetDisConnect(character);
        } else {
            CAppLogPrint.ErrorFormat("该角色不存在：" + playerId);
        }
    }
    #endregion

    public PlayerRankInfo GetMySelfRank() {
        return ToPlayerRank(sceneModel._MySelf);
    }

    public void CloseHeartBeat() {
        isHeartBeat = false;
    }

    #region 发送结算数据给服务器

    //发送处理处理结算；
    private IEnumerator LoadFinishBalance(RecvMessage rmg) {
        // Waits 0.1 s before stopping the race.
        yield return new WaitForSeconds(0.1f);
        // Leaves the game scene, closes the loading dialog from Send_Balance, quits the rules and
        // forces the finish, then turns off every car but the local one.
        inControl._bInGameScene = false;
        UIPublicManager.CloseDialogLoading(false);
        rulesBase.GameState = EMatchState_Type.Quit;
        rulesBase.ForeFinishGame();
        foreach (Character item in sceneModel.GetAllCharacter()) {
            if (!item.IsMyself()) {
                item.SetEnable(false);
            }
        }
        // Server ranks and rewards are applied before the try block, so they stay in place even if
        // a later step throws.
        Recv_BalanceRank(rmg.GetDataR("info"));
        try {
            SendPVPTaskEvent();
            // Task events, rank list and the subclass hook run in this order; any exception among
            // them is reported to the network log rather than escaping the coroutine.
            OnBalanceInfo();
            OnRecv_Balacne();
            //检查是否要引导；
            if (GuideStatic.IsGuiding()) {
                GuideStatic.CallBackAfterSave();
            }
            //观战结束处理；
            if (ConfigData.isOpenObserver) {
                inControl.GameEnd(EGameEndState.SuccessEnd);
            }
        } catch (Exception e) {
            CAppLogPrint.logicAnomalyToNet(e, "PVP结算处理错误:");
        }
    }

    /// <summary>
    /// Id passed to the PVP control on init; 0 when no summary is known yet.
    /// </summary>
    protected virtual ulong GetUlong() {
        if (roomSummary == null) {
            return 0;
        }
        return roomSummary.ulTableId;
    }

    /// <summary>
    /// Subclasses override this and call the base so the PVP control is marked ended.
    /// </summary>
    protected virtual void OnRecv_Balacne() {
        pvpControl.isGameEnd = true;
    }
    #endregion

    /// <summary>
    /// 随机添加电脑玩家到赛道中
    /// </summary>
    /// <returns></returns>
    private int AddAICar() {
        // Returns the count used as the local player's spawn slot: 0 when AI is off or partake is
        // negative, the current other-player count when the race is already full or the scene
        // lists no AI levels.
        if (roomList == null || !roomList.addAI || roomList.partake < 0) {
            return 0;
        }
        int AICount = sceneModel.GetOtherPlayer().Count;    //观察者是会有数据返回的，需要从数量里剔除出去
        if (inControl.GetCharacterCount() >= roomList.partake) {
            return AICount;
        }
        if (sceneParam == null || sceneParam.listAI == null || sceneParam.listAI.Count <= 0) {
            return AICount;
        }
        int iLvlId = 0;
        int iAIIndex = 0;
        PlayerInfoS playerInfo = null;
        int iRandNum = Utils.Random(0, 10000);
        // Fills up to partake racers; AI levels are taken cyclically from a random start, e.g.
        // partake 6, one other player, 4 AI levels and random 4321 give 4 cars using levels at
        // index 1, 2, 3, 0.
        int iAddNum = roomList.partake - AICount - 1;
        int iIndex = iRandNum % sceneParam.listAI.Count;
        for (int i = 0; i < iAddNum; ++i) {
            playerInfo = new PlayerInfoS();
            // Each local AI gets its loop index as the second InitDataC argument.
            AICount = i;
            iAIIndex = (iIndex + i) % sceneParam.listAI.Count;
            iLvlId = sceneParam.listAI[iAIIndex];
            playerInfo.SetCharacterType(ECharacterBaseType.Character_Type_Npc);
            playerInfo.InitDataC(TableInit.AILevels[iLvlId], AICount, true);
            sceneModel.AddPlayerInfo(playerInfo);
        }
        // The local player takes the slot after all others, e.g. partake 6 gives slot 5.
        return roomList.partake - 1;
    }

    /// <summary>
    /// Same fill rule as AddAICar, but the cars are flagged as network AI, recorded in listAICar
    /// and returned as JSON for the server; any early exit returns an empty string.
    /// </summary>
    private string AddNetAICar() {
        if (roomList == null || !roomList.addAI) {
            return string.Empty;
        }
        int AICount = sceneModel.GetOtherPlayer().Count;    //观察者是会有数据返回的，需要从数量里剔除出去
        if (roomList == null || roomList.partake < 0 || inControl.GetCharacterCount() >= roomList.partake) {
            return string.Empty;
        }
        if (sceneParam == null || sceneParam.listAI == null || sceneParam.listAI.Count <= 0) {
            return string.Empty;
        }
        int iLvlId = 0;
        int iAIIndex = 0;
        PlayerInfoS playerInfo = null;
        int iRandNum = Utils.Random(0, 10000);
        int iAddNum = roomList.partake - AICount - 1;
        int iIndex = iRandNum % sceneParam.listAI.Count;
        List<PlayerInfoS> listInfoS = new List<PlayerInfoS>();
        for (int i = 0; i < iAddNum; ++i) {
            playerInfo = new PlayerInfoS();
            // The second InitDataC argument starts after the existing other players, e.g. one
            // other player gives 2, 3, 4 and 5.
            AICount++;
            playerInfo.IsNetAI = true;
            iAIIndex = (iIndex + i) % sceneParam.listAI.Count;
            iLvlId = sceneParam.listAI[iAIIndex];
            playerInfo.SetCharacterType(ECharacterBaseType.Character_Type_Npc);
            playerInfo.InitDataC(TableInit.AILevels[iLvlId], AICount, true);
            listInfoS.Add(playerInfo);
            listAICar.Add(playerInfo.ulPlayerId);
            sceneModel.AddPlayerInfo(playerInfo);
        }
        return ToJson(listInfoS);
    }

    private string ToJson(List<PlayerInfoS> listInfoS) {
        // Adding items turns the JsonData into an array of each player's JSON.
        JsonData json = new JsonData();
        foreach (PlayerInfoS item in listInfoS) {
            json.Add(item.ToJson());
        }
        return json.ToJson();
    }

    private void OnBalanceInfo() {
        // Builds the rank list from the rules' rank order and remembers the local entry; both stay
        // unchanged when the rules return null.
        List<Character> list = rulesBase.SortByRank();
        if (list != null) {
            PlayerRankInfo info = null;
            listAllCharacter = new List<PlayerRankInfo>();
            for (int i = 0, imax = list.Count; i < imax; i++) {
                info = ToPlayerRank(list[i]);
                listAllCharacter.Add(info);
                if (list[i].IsMyself()) {
                    mySelfRankInfo = info;
                }
            }
        }
        response = new ILevelResponse();
        response.iLevelTableId = iTableId;
        response.iRank = sceneModel._MySelf.GetCarRanking();
        response.isWin = rulesBase.IsGameSuccess();
        response.iPrefPoints = sceneModel._MySelf.InitRoleData.iPrefPoints;
        response.sCarName = sceneModel._MySelf.InitRoleData.sCarName;
        // Finish time goes into the response in milliseconds.
        response.iMatchFinishTime = (int)(sceneModel._MySelf.GetGamenEndTime() * 1000);
    }


    private void SendPVPTaskEvent() {
        int rank = sceneModel._MySelf.GetCarRanking();
        //发送比赛任务；
        int eventId = (int)eEventDefine.EventType_GameEnd_PVP_Match;
        // Every balance posts one match and one match-round task event; a first place posts the
        // two first-rank events as well.
        TaskItemParam param = new TaskItemParam();
        param.iAddParam = 1;
        EventManager.PostEvent((eEventDefine)eventId, param);
        eventId = (int)eEventDefine.EventType_GameEnd_PVP_Match_Round;
        param = new TaskItemParam();
        param.iAddParam = 1;
        EventManager.PostEvent((eEventDefine)eventId, param);
        if (rank == 1) {
            eventId = (int)eEventDefine.EventType_GameEnd_PVP_First_Rank_Match;
            param = new TaskItemParam();
            param.iAddParam = 1;
            EventManager.PostEvent((eEventDefine)eventId, param);
            eventId = (int)eEventDefine.EventType_GameEnd_PVP_First_Rank_Match_Round;
            param = new TaskItemParam();
            param.iAddParam = 1;
            EventManager.PostEvent((eEventDefine)eventId, param);
        }
    }

    /// <summary>
    /// 收到第一次发送过来的数据包，进行数据处理；
    /// </summary>
    /// <param name="rmg"></param>
    private void Recv_PlayerInfo(RecvMessage rmg) {
        // Each listed player gets the current counter as its spawn slot, in message order.
        int spwanPointScore = 0;        //出生点编号；
        bool selfIsNotObserver = false; //用于判断自己玩家编号；
        if (rmg != null) {
            //制作数据包，按照消息发送；
            ulong ulongPlayerId = 0;
            PlayerInfoS infoS = null;
            //首先对所有进来的玩家进行初始化工作；
            GameRoomHost roomInfo = ModelManager.GetModel<RoomManagerModel>().hostRoom;
            foreach (RecvMessage item in rmg.GetDataO()) {
                ulongPlayerId = item.GetDataUL("playerId");
                // The local player is not added to the scene; only its slot is stored.
                if (ulongPlayerId == playerModel.GetPlayerId()) {
                    mySpwanPoint = spwanPointScore;
                    selfIsNotObserver = true;
                    infoS = null;
                } else {
                    infoS = new PlayerInfoS();
                    infoS.InitData_S(item, spwanPointScore);
                    infoS.SetCharacterType(ECharacterBaseType.Character_Type_Other);
                    sceneModel.AddPlayerInfo(infoS);
                }
                // In an observer room the local player advances the counter only when it is not
                // the host, and others only when they are not observers; otherwise every entry
                // advances it, e.g. three players with self second gives slots 0, 1, 2 and a final
                // count of 3.
                if (roomInfo != null && roomInfo.isObServer) {
                    if (infoS == null) {
                        if (roomInfo.hostId != playerModel.GetPlayerId()) {
                            spwanPointScore++;
                        }
                    } else if (!infoS.isObserver) {
                        spwanPointScore++;
                    }
                } else {
                    spwanPointScore++;
                }

            }
        }
        // Local computer cars are added only when this player is the sole racer. With no player
        // info they are always added. In both cases AddAICar's result becomes the spawn point.
        if ((spwanPointScore == 1 && selfIsNotObserver) || rmg == null) {
            mySpwanPoint = AddAICar();
        }

    }

    private void Recv_BalanceRank(RecvMessage rmg) {
        if (rmg == null) {
            return;
        }

        Dictionary<int, int> dicReward = null;
        Dictionary<int, int> dictaskReward = null;
        foreach (RecvMessage item in rmg.GetDataO()) {
            ulong playerId = item.GetDataUL("PlayerId");
            // The riseSky field holds nitro time in tenths and is passed on as such.
            int irank = item.GetDataI("Rank");
            float itime = item.GetDataF("Time");
            dicReward = item.GetDataDic<int, int>("Reward");
            dictaskReward = item.GetDataDic<int, int>("taskReward");
            int iscore = item.GetDataI("Score");
            int drift = item.GetDataI("drift");
            int ariseSky = item.GetDataI("riseSky");
            int hit = item.GetDataI("hit");

            if (GetLevelMatchType() != EMatchType.Match_Elimination) {
                // Outside elimination the server time is milliseconds and is turned into seconds,
                // e.g. 83250 becomes 83.25; elimination keeps the raw distance value.
                itime = itime / 1000;
                setPlayerRank(playerId, irank, itime, false, dicReward, iscore, drift, ariseSky, hit, dictaskReward);
            } else {
                setPlayerRank(playerId, irank, itime, true, dicReward, iscore, drift, ariseSky, hit, dictaskReward);
            }

        }

    }


    /// <summary>
    /// Keys are suffixed with the player's index, e.g. "Rank0"; the key argument is overwritten
    /// before use.
    /// </summary>
    private void addSendInfo(NetPacket m_packet, Character item, int i, string key) {
        key = "PlayerId" + i.ToString();
        m_packet.AddPacket(key, item.InitRoleData.ulPlayerId);
        key = "Rank" + i.ToString();
        m_packet.AddPacket(key, item.GetCarRanking());
        key = "CarId" + i.ToString();
        m_packet.AddPacket(key, item.InitRoleData.iCarTableId);
        key = "Pref" + i.ToString();
        m_packet.AddPacket(key, item.InitRoleData.iPrefPoints);
        key = "drift" + i.ToString();
        m_packet.AddPacket(key, (int)item._currentCharacterData._fTotal_DriftDistance);
        key = "riseSky" + i.ToString();
        m_packet.AddPacket(key, (int)(item._currentCharacterData.nitroUseTime * 10));
        key = "hit" + i.ToString();
        m_packet.AddPacket(key, item._currentCharacterData._iTotal_HitWall);
        key = "Time" + i.ToString();
        if (GetLevelMatchType() == EMatchType.Match_Elimination) {
            m_packet.AddPacket(key, (int)item.PassLength);
        } else {
            int time = Convert.ToInt32(item.GetGamenEndTime() * 1000);
            // A non-finisher sends 0 in place of its end time.
            if (!item.bFinishGame) {
                time = 0;
            }
            m_packet.AddPacket(key, time);
        }
    }


    private void setPlayerRank(ulong playerId, int irank, float time, bool bPassLength, Dictionary<int, int> dic, int score, int drift, int nitroTime, int hit, Dictionary<int, int> taskReward) {
        Character character = sceneModel.GetCharacter(playerId);
        if (character == null) {
            CAppLogPrint.ErrorFormat("该角色不存在：" + playerId);
            return;
        }
        // Missing characters or role data are logged and skipped; observers are skipped silently
        // as they carry no results.
        if (character.InitRoleData == null) {
            CAppLogPrint.ErrorFormat("character.InitRoleData is null" + playerId);
            return;
        }
        //观察者没有实际数据，无需解析
        if (character.InitRoleData.isObserver) {
            return;
        }
        // The rule score is set from the time before the rank is applied.
        rulesBase.SetCharacterScore(character, time);
        character.SetRank(irank, time, bPassLength);
        character.dicReward = dic;
        character.curScore = score;
        //任务获取到的奖励
        character.taskReward = taskReward;
        character._currentCharacterData._fTotal_DriftDistance = drift;
        // Reverses the tenths encoding used when sending, e.g. 34 becomes 3.4 s.
        character._currentCharacterData.nitroUseTime = nitroTime / 10.0f;
        character._currentCharacterData._iTotal_HitWall = hit;
        // Only the local player hears the first-place or not-first sound.
        if (ModelManager.GetModel<PlayerAttriModel>().GetPlayerId() == character.InitRoleData.ulPlayerId) {
            if (irank == 1) {
                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("比赛结束获得第一", 3, true));
            } else {
                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("比赛结束未获得第一", 4, true));
            }
        }

    }
}
