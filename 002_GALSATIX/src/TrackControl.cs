/// <summary>
/// Sends the track challenge requests to the server and handles their replies: rank fetch, enter,
/// leave with result stats, and buying entry tickets, plus server pushes that update entry counts.
/// Each Send_ method stores the caller's callback in _NetClientCall and opens a loading dialog, and
/// the matching Recv_ method answers it through OnNetActionCall with a ResponseBase. Ranks and
/// rewards are written into the TrackData found by id in TrackModel, and entry counts into its
/// TrackDB. The leave request is guarded by a 30 s timer shared with Recv_Balance, and the models
/// are looked up in PostInit, which must run before any request.
/// </summary>
public class TrackControl : ControlBase
{
    private TrackModel trackModel;

    /// <summary>
    /// Table id remembered by Send_Enter and reported later in the finish stats.
    /// </summary>
    private int iTableId;

    private InGamingControl inControl;

    private PlayerAttriModel playerModel;

    private SceneObjManagerModel sceneModel;

    public TrackControl()
    {
    }

    public override void PostInit()
    {
        base.PostInit();
        this.trackModel = ModelManager.GetModel<TrackModel>();
        this.inControl = ControlManager.GetControl<InGamingControl>();
        this.playerModel = ModelManager.GetModel<PlayerAttriModel>();
        this.sceneModel = ModelManager.GetModel<SceneObjManagerModel>();
    }

    public void SendOpenView(TrackData trackData)
    {
        // The selected track is stored before the rank request so the detail panel can read it.
        ModelManager.GetModel<TrackModel>().selectTrack = trackData;
        this.Send_TrackRank(new System.Action<ResponseBase>(this.OnResponse), trackData.tableData.tableId, this.playerModel.GetCurrentCarUniqueID());
    }

    private void OnResponse(ResponseBase response)
    {
        // A failure shows the error code's name as warning text; success opens the challenge
        // detail panel.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogWarnText(response.errorCode.ToString());
        }
        else
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIMapChallengeDetailPanel>();
        }
    }

    /// <summary>
    /// 获取赛道赛排行
    /// </summary>
    public void Send_TrackRank(System.Action<ResponseBase> action, int tableId, ulong carId)
    {
        this._NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty);
        this.LogInfo("请求-赛道排行", new object[0]);
        TrackData trackById = this.trackModel.GetById(tableId);
        // A known track whose refresh interval has not passed is answered at once from cached
        // ranks, with no packet sent; unknown tracks always ask the server.
        if (null != trackById && !trackById.IsRefreshRank())
        {
            this.OnNetActionCall(new ResponseBase());
            return;
        }
        this.m_packet.AddPacket("tableId", tableId);
        this.m_packet.AddPacket("carId", carId);
        this.m_packet.SendPacket("GetSceneChallengeRank", false);
    }

    public void Recv_TrackRank(RecvMessage rmg)
    {
        this.LogInfo("接收-赛道排行： {0}", new object[]
        {
            rmg.LogInfo()
        });
        EErrorCode eErrorCode = (EErrorCode)rmg.GetDataI("ret");
        // Ranks are stored only on success and for a known track id, which also restarts the
        // refresh interval; the callback gets the result code either way.
        if (EErrorCode.ErrorCode_Success == eErrorCode)
        {
            int trackId = rmg.GetDataI("id");
            TrackData trackData = this.trackModel.GetById(trackId);
            if (null != trackData)
            {
                trackData.InitRank_S(rmg);
            }
        }
        this.OnNetActionCall(new ResponseBase(eErrorCode));
    }

    public void Send_Enter(System.Action<ResponseBase> action, int tableId, ulong carId)
    {
        this._NetClientCall = action;
        // Kept for the finish stats sent with the balance.
        this.iTableId = tableId;
        UIPublicManager.OpenDialogLoading(string.Empty);
        this.LogInfo("请求-开启赛事", new object[0]);
        this.m_packet.AddPacket("tableId", tableId);
        this.m_packet.AddPacket("carId", carId);
        this.m_packet.SendPacket("EnterSceneChallenge", false);
    }

    public void Recv_Enter(RecvMessage rmg)
    {
        this.LogInfo("接收-赛道排行： {0}", new object[]
        {
            rmg.LogInfo()
        });
        EErrorCode errorCode = (EErrorCode)rmg.GetDataI("ret");
        this.OnNetActionCall(new ResponseBase(errorCode, null));
    }

    private vp_Timer.Handle timerHandle;

    /// <summary>
    /// 优化发送网络流程
    /// </summary>
    public void Send_Balance(System.Action<ResponseBase> action, int tableId, ulong carId, float time)
    {
        this._NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty);
        this.LogInfo("请求-结算信息", new object[0]);
        this.m_packet.AddPacket("carId", carId);
        this.m_packet.AddPacket("tableId", tableId);
        // The score is sent in whole milliseconds, e.g. 75.432 s becomes 75432.
        this.m_packet.AddPacket("score", (int)(time * 1000f));
        this.m_packet.SendPacket("LeaveSceneChallenge", false);
        // The detailed stats packet follows the leave request at once.
        this.Send_BalanceInfo();

        // The handle marks a pending balance; whichever of the timeout and Recv_Balance runs first
        // clears it, so only one of them acts.
        this.timerHandle = new vp_Timer.Handle();
        vp_Timer.In(30f, delegate ()
        {
            if (this.timerHandle == null)
            {
                return;
            }
            this.LogInfo("发送PVE结算的请求: errorCode ", new object[0]);
            // After 30 s with no reply the pending callback is dropped and the match takes its
            // exception exit.
            this.ClearNetAction();
            this.timerHandle = null;
            this.inControl._initMatch.ExceptionExit();
        }, this.timerHandle);
    }

    public void Recv_Balance(RecvMessage rmg)
    {
        this.LogInfo("接收-赛道排行： {0}", new object[]
        {
            rmg.LogInfo()
        });

        // A reply that arrives after the timeout, or with no pending request, is ignored entirely.
        if (this.timerHandle == null)
        {
            return;
        }

        this.timerHandle.Cancel();
        this.timerHandle = null;

        // This reply carries its result under "retCode", unlike the "ret" of the other replies.
        EErrorCode eErrorCode = (EErrorCode)rmg.GetDataI("retCode");
        if (EErrorCode.ErrorCode_Success == eErrorCode)
        {
            int trackId = rmg.GetDataI("id");
            TrackData trackData = this.trackModel.GetById(trackId);
            if (null != trackData)
            {
                // Rewards are applied only on success and for a known track; the raw message is
                // passed to the callback as well.
                trackData.InitReward(rmg);
            }
        }
        this.OnNetActionCall(new ResponseBase(eErrorCode, rmg));
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    public void Recv_UpdateData(RecvMessage rmg)
    {
        this.LogInfo("接收-数据更新： {0}", new object[]
        {
            rmg.LogInfo()
        });
        // Server push that only replaces the remaining entry count.
        this.trackModel._trackDB.iEnterCount = rmg.GetDataI("after_val");
    }

    /// <summary>
    /// 购买挑战次数
    /// </summary>
    public void Send_TrackAddEnterCount(System.Action<ResponseBase> action)
    {
        this._NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty);
        this.LogInfo("购买次数", new object[0]);
        // The purchase packet carries no fields.
        this.m_packet.SendPacket("AddEnterCount", false);
    }

    public void Recv_BuyEnterCount(RecvMessage rmg)
    {
        this.LogInfo("接收-数据更新： {0}", new object[]
        {
            rmg.LogInfo()
        });
        EErrorCode eErrorCode = (EErrorCode)rmg.GetDataI("ret");
        if (EErrorCode.ErrorCode_Success == eErrorCode)
        {
            // Both counts come from the server on success, followed by a success notice; the
            // callback always gets the code.
            this.trackModel._trackDB.iEnterCount = rmg.GetDataI("Enter_Count");
            this.trackModel._trackDB.iEnterBuyCount = rmg.GetDataI("Enter_BuyCount");
            UIPublicManager.OpenDialogWarnText(NoticeMsgType.Reward, Language.ValueForKey("WarnText_SuccessBuyTicket"));
        }
        this.OnNetActionCall(new ResponseBase(eErrorCode, null));
    }

    /// <summary>
    /// 零点刷新
    /// </summary>
    public void Recv_ResetZero(RecvMessage rmg)
    {
        // The server's counts are stored first, then the model's zero-time update runs, which also
        // calls ResetZero on the same TrackDB.
        this.trackModel._trackDB.iEnterCount = rmg.GetDataI("Enter_Count");
        this.trackModel._trackDB.iEnterBuyCount = rmg.GetDataI("Enter_BuyCount");
        this.trackModel.UpdateZeroTime();
    }

    private void Send_BalanceInfo()
    {
        CharacterCurrentData currentCharacterData = this.inControl.sceneModel._MySelf._currentCharacterData;
        // Stats are keyed by number strings from 0 to 35, each used once; key 10 is always 0.
        this.m_packet.AddPacket(0.ToString(), this.inControl._CompetitionRule.allPlayerCount);
        this.m_packet.AddPacket(1.ToString(), this.playerModel.GetCurrentCarUniqueID());
        this.m_packet.AddPacket(2.ToString(), (int)this.playerModel.GetCurCarItem().GetItemBaseData()._Quality);
        this.m_packet.AddPacket(3.ToString(), this.playerModel.GetCurCarItem().GetZHScorePoint());
        this.m_packet.AddPacket(4.ToString(), this.inControl.switchSceneTotalTime);
        this.m_packet.AddPacket(5.ToString(), this.inControl.averageFPSNumber);
        this.m_packet.AddPacket(6.ToString(), this.inControl.minFPSNumber);
        this.m_packet.AddPacket(7.ToString(), this.inControl.maxFPSNumber);
        // Memory figures are sent as floats.
        this.m_packet.AddPacket(8.ToString(), (float)this.inControl.maxUsedMemory);
        this.m_packet.AddPacket(9.ToString(), (float)this.inControl.averageUsedMemory);
        this.m_packet.AddPacket(10.ToString(), 0);
        this.m_packet.AddPacket(11.ToString(), currentCharacterData.nitroBlue);
        this.m_packet.AddPacket(17.ToString(), currentCharacterData._iTotal_CastDown);
        this.m_packet.AddPacket(13.ToString(), currentCharacterData._iTotal_PefectNitrogen);
        this.m_packet.AddPacket(14.ToString(), currentCharacterData._fTotal_DriftDistance);
        this.m_packet.AddPacket(15.ToString(), currentCharacterData._fTotal_RiseSkyTime);
        this.m_packet.AddPacket(16.ToString(), currentCharacterData._iTotal_BarrelRoll);
        this.m_packet.AddPacket(12.ToString(), currentCharacterData._iTotal_CityDestroy);
        this.m_packet.AddPacket(18.ToString(), currentCharacterData._iTotal_TrafficControl);
        this.m_packet.AddPacket(19.ToString(), currentCharacterData._iTotal_TrafficParalysis);
        this.m_packet.AddPacket(20.ToString(), currentCharacterData._iTotal_PefectDrive);
        this.m_packet.AddPacket(21.ToString(), currentCharacterData._iTotal_BestSingleCricle);
        this.m_packet.AddPacket(22.ToString(), currentCharacterData._iTotal_PefectSingleCricle);
        this.m_packet.AddPacket(23.ToString(), currentCharacterData._iTotal_FreeHit);
        this.m_packet.AddPacket(24.ToString(), currentCharacterData.pefectNitroTime);
        this.m_packet.AddPacket(25.ToString(), currentCharacterData.nitroYellow);
        this.m_packet.AddPacket(26.ToString(), currentCharacterData._iTotal_ReLive);
        this.m_packet.AddPacket(27.ToString(), currentCharacterData._iTotal_HitWall);
        // Finish time in milliseconds.
        this.m_packet.AddPacket(28.ToString(), (int)(currentCharacterData._fTotal_FinishMathTime * 1000f));
        // Table id from the last Send_Enter.
        this.m_packet.AddPacket(29.ToString(), this.iTableId);
        // Win is sent as 1 or 0.
        this.m_packet.AddPacket(30.ToString(), this.inControl._CompetitionRule.IsGameSuccess() ? 1 : 0);
        this.m_packet.AddPacket(31.ToString(), this.sceneModel._MySelf.GetCarRanking());
        this.m_packet.AddPacket(32.ToString(), currentCharacterData.brakeTime);
        this.m_packet.AddPacket(33.ToString(), currentCharacterData.skyCount);
        this.m_packet.AddPacket(34.ToString(), currentCharacterData.nitroSpeedCount);
        this.m_packet.AddPacket(35.ToString(), currentCharacterData.nirtroSpeedTime);
        this.m_packet.SendPacket("Finish", false);
    }
}
