/*
 * Drives one client through a PVP race: matchmaking, the proxy server link, host election, scene
 * loading, eliminations, the end-of-race countdown and the final balance report. Progress is
 * tracked in netProto, which each send or receive step sets to the stage just reached.
 * OnFailLinkProxyServer and OnChangeHost switch on that stage to pick a recovery or decide what a
 * newly elected host must resend. Init must run before a match: it clears old state and takes the
 * PVPLogicBase that most handlers call. Elimination and countdown messages go out from the host,
 * and balance from the host or in an AI race, while other clients still record the stage for a
 * later host change.
 */
using System.Collections.Generic;

public class PVPManagerControl : ControlBase
{
    public const bool bDebug = true;
    /// <summary>
    /// Set from the match result and recomputed by disConnect through CheckAIGame; when true,
    /// eliminations are not sent and balance is sent even without being host.
    /// </summary>
    public bool bIsAI
    {
        get;
        private set;
    }

    public bool IsPVPMode
    {
        get;
        private set;
    }

    /// <summary>
    /// Whether this client is the room host; set by RecvHostMaster and RecvChangeHost, and forced
    /// true for an AI race.
    /// </summary>
    public bool mbHostMaster
    {
        get;
        private set;
    }

    /// <summary>
    /// Taken from inControl._initMatch in Init; the as-cast gives null when that object is not a
    /// PVPLogicBase, and most handlers use it without a null check.
    /// </summary>
    private PVPLogicBase pvpLogic;
    private UIFightPanel fightPanel;
    private InGamingControl inControl;
    private PlayerAttriModel playerModel;
    private SceneObjManagerModel sceneModel;
    private RoomManagerControl roomControl;
    public EWIFINetStatus eWifiNet { get;set; }

    /// <summary>
    /// Latch so SendGameEndTimer runs once per match; only Clear resets it.
    /// </summary>
    private bool bGameEndTimer = false;

    /// <summary>
    /// Seconds left in the end countdown: loaded from GetPVPWaitTime, lowered each frame in
    /// onTimer, and rebroadcast by a new host.
    /// </summary>
    public float fGameEndTimer { get; private set; }

    /// <summary>
    /// Gates the per-frame countdown in update; onEndGame, OnExitHall and Clear turn it off.
    /// </summary>
    private bool bStartEndTimer = false;

    /// <summary>
    /// One-shot guard so the balance goes out once, although SendGameEndRequest can be reached from
    /// the timer, the finish check and a host change.
    /// </summary>
    private bool isSendBalance = false;

    /// <summary>
    /// True from Init until Clear; message handlers drop messages while it is false, such as ones
    /// arriving after exitGame.
    /// </summary>
    private bool InGameScene = false;

    public ulong mHostGlobalID { get; private set; }

    public ulong tableId;

    /// <summary>
    /// Stage marker for the current match; None means no match is active or the result was already
    /// handled, and several methods then ignore calls.
    /// </summary>
    public NetProto netProto { get; private set; }

    /// <summary>
    /// Set only by OnFailLinkProxyServer; once true, most handlers return early and SendSceneLoadOK
    /// exits the game instead of reporting.
    /// </summary>
    private bool isNetError = false;

    private bool isSendHeartBeat = false;

    /// <summary>
    /// Kept even when this client is not host, so OnChangeHost can resend the elimination if this
    /// client becomes host.
    /// </summary>
    private ulong removePlayerId = 0;

    private int runBackgroundTimeLimit = 1;

    /// <summary>
    /// Copy of bIsAI taken at match time; unlike bIsAI it is not recomputed when players drop, so
    /// SendSceneLoadOK keeps starting AI races locally.
    /// </summary>
    private bool isPVPAI = false;

    /// <summary>
    /// Set when the server asks to drop the proxy link, so the link failure that follows is not
    /// treated as a network error.
    /// </summary>
    public bool isProxyQuit = false;

    /// <summary>
    /// Proxy address as "ip:port", written into the PVPLog entries.
    /// </summary>
    public string IPAndPort { get; private set; }

    public bool isGameEnd = false;

    public GameTask gameTask = null;

    public List<AddItemInfo> listItem = null;

    public override void PostInit()
    {
        base.PostInit();
        inControl = ControlManager.GetControl<InGamingControl>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        sceneModel = ModelManager.GetModel<SceneObjManagerModel>();
        roomControl = ControlManager.GetControl<RoomManagerControl>();
        runBackgroundTimeLimit = TableInit.ConstantData.GetIntConstantById(EConstant_ID.runBackgroundTimeLimit);
    }

	public override void InitDataInfo()
	{
		base.InitDataInfo();
        eWifiNet = EWIFINetStatus.Status1;
	}

	public override void Update()
	{
        base.Update();
        // Runs the end countdown each frame, but only after SendGameEndTimer has started it.
        update();
	}

    public void Init(ulong tableId)
    {
        // Clear comes first so flags from a previous match, such as isSendBalance or isNetError,
        // cannot leak into this one.
        Clear();
        IsPVPMode = true;
        InGameScene = true;
        this.tableId = tableId;
        isPVPAI = false;
        isGameEnd = false;
        listItem = null;
        gameTask = null;
        pvpLogic = inControl._initMatch as PVPLogicBase;
    }

    public void Update_1_Second()
    {
        // Sends a heartbeat on each call while the logic's heartbeat flag is on; RecvEnterError
        // and Recv_DisProxyServer start it, SendExceptionExit and OnExitHall stop it.
        if (pvpLogic != null && pvpLogic.isHeartBeat)
        {
            LogInfo("PVP心跳。。。");
            m_packet.SendPacket("PVPHeartBeat", false);
        }
    }

    public void Send_Enter( EGameMatchType eType)
    {
        LogInfo("发送-PVP配对: {0}", tableId);
        // Request carries the activity id, the match type as an int and the current car's id.
        netProto = NetProto.W_PVPPeiDui;
        m_packet.AddPacket("activityId", tableId);
        m_packet.AddPacket("ActivityType", (int)eType);
        m_packet.AddPacket("carId", playerModel.GetCurrentCarUniqueID());
        m_packet.SendPacket("JoinMatch", false);
    }

    public void SendSceneLoadOK()
    {
        // After a proxy failure during loading, finishing the load leads straight out of the game.
        if(isNetError){
           
            Singleton<WebManager>.Instance.ExitGame("NetDisConnectP");
            return;
        }
        // An AI race has no server round trip, so the countdown starts locally.
        if (isPVPAI)
        {
            RecvGameStart();
            return;
        }
        LogInfo("发送-场景加载完成 {0} ", playerModel.GetPlayerId());
        netProto = NetProto.T_SceneLoadOK;
        SendMsgManager.SendSceneLoadOK(playerModel.GetPlayerId());
    }

    public void Send_EliminationRole(ulong playerId)
    {
        if (!IsPVPMode)
        {
            return;
        }
        if (bIsAI)
        {
            return;
        }
        // The player and stage are recorded before the host check, so a non-host that later
        // becomes host can resend this elimination from OnChangeHost.
        removePlayerId = playerId;
        netProto = NetProto.T_EliminationRole;

        if (!mbHostMaster)
        {
            return;
        }
        LogInfo("发送-淘汰 playerId : {0}", playerId);
        SendMsgManager.SendEliminationRole(playerId);
    }

    public void SendGameEndTimer()
    {
        if (bGameEndTimer)
        {
            return;
        }
        bGameEndTimer = true;

        // Only moves the stage forward: a match already at balance, at MySelfEnd, or ended (None)
        // keeps its stage.
        if (netProto != NetProto.T_GameBalance && netProto != NetProto.None && netProto != NetProto.T_MySelfEnd)
        {
            netProto = NetProto.T_BalanceTimer;
        }
        
        fGameEndTimer = inControl._CompetitionRule.GetPVPWaitTime();
        fightPanel = Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>();
        // From here update counts fGameEndTimer down each frame; only the host broadcasts the
        // starting value.
        bStartEndTimer = true;
        LogInfo("赛事倒计时-时间：{0}", fGameEndTimer);
        if(mbHostMaster){
            LogInfo("发送-PVP结算倒计时");
            SendMsgManager.SendGameEndTimer(playerModel.GetPlayerId(), fGameEndTimer);
        }
    }

    public void SendGameEndRequest()
    {
        LogInfo("发送-游戏结束的请求 IsAI:{0} NetProto: {1} mbHostMaster: {2} ",  bIsAI,  netProto,  mbHostMaster);
        // None means the match already ended or was abandoned, so no balance is sent.
        if (netProto == NetProto.None || isNetError)
        {
            return;
        }
        // Recorded before the host check so a non-host that becomes host resends the balance from
        // OnChangeHost.
        netProto = NetProto.T_GameBalance;
        if (!bIsAI && !mbHostMaster)
        {
            return;
        }
        if (isSendBalance)
        {
            return;
        }
        isSendBalance = true;
        // The logic is given m_packet before Send_BalanceInfo adds the statistics and sends it as
        // the Finish packet.
        pvpLogic.Send_Balance(m_packet);
        Send_BalanceInfo();
        
    }

    public void SendExceptionExit()
    {
        LogInfo("发送-异常退出");
        // Stage None makes later finish results, balance requests and OnExitHall calls return
        // early.
        netProto = NetProto.None;
        pvpLogic.CloseHeartBeat();
        SendMsgManager.SendExceptionQuit();
    }
    
    private void Send_AddNetAICar()
    {
        // Host-only step: the host sends the AI cars and the stage moves to scene loading.
        netProto = NetProto.T_LoadScene;
        pvpLogic.Send_NetAICar();
        LogInfo("发送-房主添加网络AI赛车 ");
    }

    private void Send_BalanceInfo()
    { 
        // Each key is the BalanceItemType value as a decimal string; AllTime turns seconds into
        // milliseconds, so 83.456 s becomes 83456, and IsForwardRun is 1 on success, else 0.
        CharacterCurrentData ccd = inControl.sceneModel._MySelf._currentCharacterData;
        m_packet.AddPacket(((int)BalanceItemType.TotalCount).ToString(), inControl._CompetitionRule.allPlayerCount);
        m_packet.AddPacket(((int)BalanceItemType.CarID).ToString(), playerModel.GetCurrentCarUniqueID());
        m_packet.AddPacket(((int)BalanceItemType.CarQuality).ToString(), (int)playerModel.GetCurCarItem().GetItemBaseData()._Quality);
        m_packet.AddPacket(((int)BalanceItemType.ZHScore).ToString(), playerModel.GetCurCarItem().GetZHScorePoint());
        m_packet.AddPacket(((int)BalanceItemType.ClientTime).ToString(), inControl.switchSceneTotalTime);
        m_packet.AddPacket(((int)BalanceItemType.ClientFPS1).ToString(), inControl.averageFPSNumber);
        m_packet.AddPacket(((int)BalanceItemType.ClientFPS2).ToString(), inControl.minFPSNumber);
        m_packet.AddPacket(((int)BalanceItemType.ClientFPS3).ToString(), inControl.maxFPSNumber);
        m_packet.AddPacket(((int)BalanceItemType.ClientMemory1).ToString(), (float)inControl.maxUsedMemory);
        m_packet.AddPacket(((int)BalanceItemType.ClientMemory2).ToString(), (float)inControl.averageUsedMemory);
        m_packet.AddPacket(((int)BalanceItemType.IsCheat).ToString(), 0);
        m_packet.AddPacket(((int)BalanceItemType.NitroBlue).ToString(), ccd.nitroBlue);
        m_packet.AddPacket(((int)BalanceItemType.TotalPosition).ToString(), ccd._iTotal_CastDown);
        m_packet.AddPacket(((int)BalanceItemType.TotalFlawlessNitrogen).ToString(), ccd._iTotal_PefectNitrogen);
        m_packet.AddPacket(((int)BalanceItemType.TotalDriftDistance).ToString(), ccd._fTotal_DriftDistance);
        m_packet.AddPacket(((int)BalanceItemType.TotalSkyTime).ToString(), ccd._fTotal_RiseSkyTime);
        m_packet.AddPacket(((int)BalanceItemType.TotalBarrelRoll).ToString(), ccd._iTotal_BarrelRoll);
        m_packet.AddPacket(((int)BalanceItemType.TotalCollateral).ToString(), ccd._iTotal_CityDestroy);
        m_packet.AddPacket(((int)BalanceItemType.TotalCentralPlane).ToString(), ccd._iTotal_TrafficControl);
        m_packet.AddPacket(((int)BalanceItemType.TotalPlaneDamage).ToString(), ccd._iTotal_TrafficParalysis);
        m_packet.AddPacket(((int)BalanceItemType.TotalPlaneDriving).ToString(), ccd._iTotal_PefectDrive);
        m_packet.AddPacket(((int)BalanceItemType.TotalBestSingleLap).ToString(), ccd._iTotal_BestSingleCricle);
        m_packet.AddPacket(((int)BalanceItemType.TotalFlawlessSingleLap).ToString(), ccd._iTotal_PefectSingleCricle);
        m_packet.AddPacket(((int)BalanceItemType.TotalNoCollision).ToString(), ccd._iTotal_FreeHit);
        m_packet.AddPacket(((int)BalanceItemType.FlawlessNitrogenPeriod).ToString(), ccd.pefectNitroTime);
        m_packet.AddPacket(((int)BalanceItemType.NitroYellow).ToString(), ccd.nitroYellow);
        m_packet.AddPacket(((int)BalanceItemType.TotalCastRepel).ToString(), ccd._iTotal_ReLive);
        m_packet.AddPacket(((int)BalanceItemType.TotalWall).ToString(), ccd._iTotal_HitWall);
        m_packet.AddPacket(((int)BalanceItemType.AllTime).ToString(), (int)(ccd._fTotal_FinishMathTime * 1000));
        m_packet.AddPacket(((int)BalanceItemType.TableID).ToString(), tableId);
        m_packet.AddPacket(((int)BalanceItemType.IsForwardRun).ToString(), inControl._CompetitionRule.IsGameSuccess() ? 1 : 0);
        m_packet.AddPacket(((int)BalanceItemType.Ranking).ToString(), sceneModel._MySelf.GetCarRanking());
        m_packet.AddPacket(((int)BalanceItemType.BrakeTime).ToString(), ccd.brakeTime);
        m_packet.AddPacket(((int)BalanceItemType.SkyCount).ToString(), ccd.skyCount);
        m_packet.AddPacket(((int)BalanceItemType.NitroSpeedCount).ToString(), ccd.nitroSpeedCount);
        m_packet.AddPacket(((int)BalanceItemType.NitroSpeedTime).ToString(), ccd.nirtroSpeedTime);
        m_packet.SendPacket("Finish", false);
    }
  
    public void RecvEnterError(RecvMessage rmg)
    {
        LogInfo("接收-匹配错误 {0}", rmg.LogInfo());
        // On failure the match is abandoned and the error code name is shown; on success the
        // heartbeat starts.
        EErrorCode retCode = (EErrorCode)rmg.GetDataI("ret");
        if (retCode != EErrorCode.ErrorCode_Success)
        {
            exitGame();
            UIPublicManager.OpenDialogWarnText(retCode.ToString());
        }
        else
        {
            pvpLogic.StartHeartBeat();
        }
    }
    //匹配
    public void Recv_Enter(RecvMessage rmg)
    {
        LogInfo("接收-匹配结果 {0}", rmg.LogInfo());
        EErrorCode retCode = (EErrorCode)rmg.GetDataI("ret");
        if(retCode != EErrorCode.ErrorCode_Success){
            exitGame();
            UIPublicManager.OpenDialogWarnText(retCode.ToString());
            return;
        }
        // Results that arrive after the player left or after a network error are dropped.
        if (!InGameScene || isNetError) {
            return;
        }
        // Other players already present means this result was handled before, so a repeat is
        // ignored.
        if (sceneModel.GetOtherPlayer().Count > 0)
        {
            CAppLogPrint.ErrorFormat("其他玩家的信息已经存在");
            return;
        }
        try
        {
            tableId = rmg.GetDataUL("activityId");
            bIsAI = pvpLogic.Recv_Enter(rmg);
            isPVPAI = bIsAI;
            // An AI race needs no proxy server: this client acts as host and goes straight to
            // scene loading.
            if (bIsAI)
            {
                mbHostMaster = true;
                netProto = NetProto.T_LoadScene;
                LogInfo("AI赛事进行比赛");
            }
            else
            {
                
                //连接对战服务器
                string ip = rmg.GetDataS("ip");
                int port = rmg.GetDataI("port");
                LogInfo("发送-连接代理服务器:IP:{0} Port:{1}", ip, port);
                IPAndPort = string.Format("{0}:{1}", ip, port);
                netProto = NetProto.T_LinkProxyServer;
                // Callbacks are registered before the link starts, so the connect result cannot be
                // missed.
                Singleton<ClientNetManager>.Instance.AddProxyLinkSuccess(OnSuccessLinkProxyServer);
                Singleton<ClientNetManager>.Instance.AddProxyLinkFail(OnFailLinkProxyServer);
                Singleton<ClientNetManager>.Instance.LinkProxyServer(ip, port);
            }
        }
        catch (System.Exception e)
        {
            // Exceptions are reported over the network and not rethrown, so the match stays in its
            // current stage.
            CAppLogPrint.logicAnomalyToNet(e, "匹配错误");
        }
    }
    /// <summary>
    /// 房主状态改变
    /// </summary>
    /// <param name="state">房主状态</param>
    /// <param name="hostMasterId">房主的ID</param>
    public void RecvHostMaster(bool state, ulong hostMasterId)
    {
        LogInfo("接收-房主信息： hostId:{0} state:{1}", hostMasterId, state);
        if (!InGameScene || isNetError) {
            return;
        }
        try
        {
            // Stage is set first so that a link failure or host change at this point is handled as
            // the AI-car step.
            netProto = NetProto.T_AddNetAICar;
            mbHostMaster = state;
            mHostGlobalID = hostMasterId;

            if (mbHostMaster)
            {
                // The host keeps its own ID rather than the given one and sends the AI cars; a
                // non-host waits for AddNetAICar.
                mHostGlobalID = playerModel.GetPlayerId();
                Send_AddNetAICar();
            }
        }
        catch (System.Exception e)
        {
            CAppLogPrint.logicAnomalyToNet(e, "RecvHostMaster");
        }
    }
    /// <summary>
    /// 添加网络AI赛车
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="addAICar"></param>
    public void AddNetAICar(ulong playerId, string addAICar)
    {
        LogInfo("接收-添加网络AI赛车: {0} " + addAICar);
        if (!InGameScene || isNetError) {
            return;
        }
        // The host sent the AI cars itself and must not add them a second time.
        if (playerId == playerModel.GetPlayerId())
        {
            CAppLogPrint.ErrorFormat("房主不能收到添加AI车的消息");
            return;
        }
        netProto = NetProto.T_LoadScene;
        pvpLogic.Recv_NetAICar(addAICar);
    }

    public void RecvGameStart()
    {
        LogInfo("接收-3 2 1 游戏开始");
        if (isNetError) {
            return;
        }
        // Also reached directly from SendSceneLoadOK in an AI race, where no server message
        // arrives.
        netProto = NetProto.T_EnterGameScene;
        

        inControl.PlayCountDownCameraPath();
    }

    public void Recv_EliminationRole( ulong playerId )
    {
        LogInfo("接收-淘汰 playerId : {0}", playerId);
        // The host made the elimination itself, so the echoed message is ignored.
        if (mbHostMaster)
        {
            return;
        }
        netProto = NetProto.T_EnterGameScene;
        pvpLogic.Recv_EliminationRole(playerId);
    }

    /// <summary>
    /// 收到房主调换消息  
    /// </summary>
    /// <param name="playerId">调换目标玩家ID</param>
    public void RecvChangeHost(ulong playerId, ulong disPlayerId)
    {
        LogInfo("接收-更改房主, playerId: {0} disPlayerId {1}", playerId, disPlayerId);
        if (!InGameScene || isNetError) {
            return;
        }
        // A notice saying this client dropped is ignored; the client does not handle its own
        // disconnection here.
        if(disPlayerId == playerModel.GetPlayerId()){
            CAppLogPrint.ErrorFormat("玩家自己掉线了");
            return;
        }
        try
        {
            mHostGlobalID = playerId;
            bool becameHost = false;
            // becameHost is true only when this client has just become host. A repeat notice that names
            // the current host must not send the network AI cars again.
            if (playerId == playerModel.GetPlayerId())
            {
                if (!mbHostMaster)
                {
                    becameHost = true;
                }
                mbHostMaster = true;
            }
            else
            {
                mbHostMaster = false;
            }
            // Marking the dropped player can turn the race into an AI race through bIsAI.
            disConnect(disPlayerId);
            LogInfo("Info-新房主：{0}", mbHostMaster);
            OnChangeHost(becameHost);
        }
        catch (System.Exception e)
        {
            CAppLogPrint.logicAnomalyToNet(e, "RecvChangeHost");
        }
    }
    
    //游戏结束
    public void Recv_Finish_H(RecvMessage rmg)
    {
        LogInfo("接收-游戏结束_H：{0}",rmg.LogInfo());
        // Stage None afterwards makes a repeated finish message a no-op.
        if (!InGameScene || isNetError || netProto == NetProto.None) {
            return;
        }
        netProto = NetProto.None;
        // Clears the pending client call and the loading dialog before the logic shows the result.
        _NetClientCall = null;
        UIPublicManager.CloseDialogLoading(false);
        pvpLogic.Recv_Balance_H(rmg);
    }

    public void OnClientTimeOut()
    {
		LogInfo ("Client-游戏超时");
        UIPublicManager.OpenDialogWarnText("PVPLickTimeOut");
        // The log records the stage reached in protoId before the match is abandoned.
        PVPLog.Log(new PVPLogInfo()
        {
            Type = 1,
            playerId = playerModel.GetPlayerId(),
            time = NetTime.uNetTime,
			netType = 1,
			desc = "匹配超时",
			errorCode = 0,
			IPOrURL = IPAndPort,
			pvpId = this.tableId,
			protoId = (int)netProto
        });
        exitGame();
	}

    public void Recv_DisProxyServer(int type)
    {
        LogInfo("接收-代理服务器断开的请求");
        // Set before DisProxyLink so the link failure it causes is ignored by
        // OnFailLinkProxyServer.
        isProxyQuit = true;
        Singleton<ClientNetManager>.Instance.DisProxyLink();
        pvpLogic.StartHeartBeat();
        // A non-host sends its own statistics, since the host's balance does not cover them.
        if (!mbHostMaster)
        {
            Send_BalanceInfo();
        }
        // Type 1 also forces this client out of the race scene.
        if (type == 1)
        {
            if (InGameScene)
            {
                OnExitHall();
            }
        }
    }

    private void OnSuccessLinkProxyServer()
    {
        LogInfo("接收-代理服务器连接成功");
        netProto = NetProto.T_HostInfo;
        LogInfo("发送-请求房主信息");
        SendMsgManager.SendLinkProxyServer(playerModel.GetPlayerId());
    }

    private void OnFailLinkProxyServer()
    {
        if (isProxyQuit)
        {
            return;
        }
        LogInfo("Error-代理服务器网络连接失败：{0}", netProto.ToString() + " Proxy " + isProxyQuit);
        PVPLog.Log(new PVPLogInfo()
        {
            Type = 1,
            playerId = playerModel.GetPlayerId(),
            time = NetTime.uNetTime,
			netType = 1,
			desc = "网络异常",
			errorCode = 0,
			IPOrURL = IPAndPort,
			pvpId = this.tableId,
			protoId = (int)netProto
        });
        // Before scene loading the match is abandoned with a warning; during loading only the flag
        // is set and SendSceneLoadOK exits once loading ends; later stages exit the game at once;
        // stages not listed change nothing.
        switch (netProto)
        {
            case NetProto.T_LinkProxyServer:
            case NetProto.T_HostInfo:
            case NetProto.T_AddNetAICar:
                isNetError = true;
                UIPublicManager.OpenDialogWarnText(netProto.ToString());
                exitGame();
                break;
            case NetProto.T_LoadScene:
                isNetError = true;
                break;
            case NetProto.T_SceneLoadOK:
            case NetProto.T_EnterGameScene:
            case NetProto.T_BalanceTimer:
            case NetProto.T_MySelfEnd:
            case NetProto.T_GameBalance:
                isNetError = true;
                Singleton<WebManager>.Instance.ExitGame("NetDisConnectP");
                break;
            case NetProto.None:
                break;
        }
    }

    private void disConnect(ulong playerId)
    {
        // Unknown players are ignored, leaving bIsAI unchanged.
        PlayerInfoS playerInfo = sceneModel.GetPlayerInfo(playerId);
        if (playerInfo != null)
        {
            playerInfo.SetDisconnect(true);
            bIsAI = sceneModel.CheckAIGame();
            if (pvpLogic != null)
            {
                pvpLogic.Recv_DisNet(playerInfo.ulPlayerId);
            }
        }
    }
    /// <summary>
    /// 房主改变需要做相应处理
    /// </summary>
    /// <param name="becameHost"></param>
    private void OnChangeHost(bool becameHost)
    {
        LogInfo("接收-更改房主, netProto: {0}", netProto);
        // The new host repeats the step the old host may not have finished, picked by the stage
        // reached.
        switch (netProto)
        {
            case NetProto.T_LinkProxyServer:
            case NetProto.T_HostInfo:
            case NetProto.T_SceneLoadOK:
                break;
            case NetProto.T_AddNetAICar:
                // Sends the AI cars only when this notice just made the client host, never a
                // second time.
                if (becameHost)
                {
                    mHostGlobalID = playerModel.GetPlayerId();
                    Send_AddNetAICar();
                }
                break;
            case NetProto.T_EliminationRole:
                if (mbHostMaster)
                {
                    Send_EliminationRole(removePlayerId);
                }
                break;
            case NetProto.T_BalanceTimer:
            case NetProto.T_MySelfEnd:
                if (mbHostMaster)
                {
                    // If the race has already finished the balance is sent; otherwise the
                    // remaining countdown, for example 12.4 s, is rebroadcast so other clients
                    // resume from it.
                    if (inControl._CompetitionRule.IsFinishGame())
                    {
                        LogInfo("发送- 房主改变- PVP结算");
                        SendGameEndRequest();
                    }
                    else
                    {
                        LogInfo("发送- 房主改变- PVP结算倒计时");
                        SendMsgManager.SendGameEndTimer(playerModel.GetPlayerId(), fGameEndTimer);
                    }
                }
                break;
            case NetProto.T_GameBalance:
                if (mbHostMaster)
                {
                    LogInfo("发送- 房主改变- PVP结算");
                    SendGameEndRequest();
                }
                break;
        }
    }
    #region 退出游戏方法
    public void Clear()
    {
        bIsAI = false;
        isNetError = false;
        IsPVPMode = false;
        mbHostMaster = false;
        bGameEndTimer = false;
        bStartEndTimer = false;
        mHostGlobalID = 0;
        bGameEndTimer = false;
        isSendBalance = false;
        InGameScene = false;
        isProxyQuit = false;
        netProto = NetProto.None;
        fightPanel = null;
    }

    public void OnExitHall()
    {
        // Only the first call acts, since it sets the stage to None; after a network error another
        // exit path runs instead.
        if (netProto == NetProto.None || isNetError) {
            return;
        }
        fightPanel = null;
        bStartEndTimer = false;
        netProto = NetProto.None;
        LogInfo("强行退出游戏场景!!!!");
        pvpLogic.CloseHeartBeat();
        pvpLogic.ExceptionExit();
    }

    public void exitGame()
    {
        // Clear runs before SendExceptionExit, which still works because Clear leaves pvpLogic in
        // place.
        GuideStatic.PVPBackHandle();
        Clear();
        sceneModel.DetachAllObject();
        SendExceptionExit();
        // Custom rooms also have to be left on the room server.
        if (inControl._eGameMatchType == EGameMatchType.CustomPVP)
        {
            roomControl.SendExitRoom(null);
        }
        if (Singleton<SoundManager>.Instance.IsPlaying(SoundManager.sfx_pvp_match))
        {
            Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.sfx_pvp_match, false);
        }
        // The first-PVP guide path reloads the hall scene; otherwise the UI and scene step back
        // and the ranked-race music plays.
        if (GuideStatic._bFirstPvp)
        {
            GuideStatic.SetFirstPvp(false);
            Singleton<SceneManager>.Instance.mUILoadingFrame.destory();
            Singleton<SceneManager>.Instance.IsLoading = false;
            Singleton<SceneManager>.Instance.EnterHallScene(typeof(UIMainView).Name);
        }
        else
        {
            Singleton<SceneManager>.Instance.IsLoading = false;
            Singleton<GUIManager>.Instance.OnBack();
            Singleton<SceneManager>.Instance.OnBack();
            Singleton<SoundManager>.Instance.LoadUIMusic();
            Singleton<SoundManager>.Instance.PlayUIBGMMusic((int)Enum_BgMusic.BG_Paiweisai);
        }

    }

    #endregion
    #region 玩家自己游戏结束发送结算请求
    private void update()
    {
        if (!bStartEndTimer)
        {
            return;
        }
        onTimer();
        // onTimer may already have ended the game this frame, so bStartEndTimer is checked again
        // to avoid a second onEndGame.
        if (inControl._CompetitionRule.IsFinishGame() && bStartEndTimer)
        {
            onEndGame();
        }
    }
    
    private void onTimer()
    {
        // The shown value truncates the float: 30 s minus a 0.02 s frame gives 29.98, shown as 29.
        fGameEndTimer -= UnityEngine.Time.deltaTime;
        if (inControl._CompetitionRule.IsBroadTimer())
        {
            if (!sceneModel._MySelf.bEndGame)
            {
                fightPanel.EndGameTimer.OpenTimerNotTimer(WarnType.PVPEnd, (int)fGameEndTimer, Language.ValueForKey("FightPanel_tip_WrongWayWarnText"), UnityEngine.Color.red);
            }
            else
            {
                fightPanel.EndGameTimer.CloseTimer();
            }
        }

        // At zero the race is force-finished, so a stalled race still reaches the balance.
        if (fGameEndTimer <= 0.0f)
        {
            fightPanel.EndGameTimer.CloseTimer();
            inControl._CompetitionRule.ForeFinishGame();
            onEndGame();
        }
    }

    private void onEndGame()
    {

		LogInfo ("Error-Timer: 倒计时结束，强行退出游戏");
        // Stops the countdown before sending, so update does not run this again.
        bStartEndTimer = false;
        SendGameEndRequest();
        // After 10 seconds the player is forced out; if the finish result already arrived, its
        // stage None makes OnExitHall do nothing.
        GlobalUI.OpenTimer(10, () =>
        {
            OnExitHall();
        });
    }
	
    #endregion
}
