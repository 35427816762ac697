/*
 * Handles requests for ranked-match data and the opening of the ranked screens. EnterRanked first
 * fetches season data through Send_RankedGame. That call answers from the cache when IsServerData
 * is set and the season is not at Finish; otherwise it shows a loading dialog and sends
 * GetRankedGame. Recv_RankedGame stores the reply in RankedGameModel and marks the cache valid.
 * OnResult_RankedGame then requests the local ranked leaderboard, and OnResult_RankedRank runs the
 * stored callback once and opens either the first-time panel or the main ranked panel.
 * Recv_Balance applies match results to the model.
 */
using System;

public class RankedGameControl : ControlBase
{
    /// <summary>
    /// Set only by a success or unchanged-data reply, and cleared once the season reaches Finish,
    /// which forces a new request.
    /// </summary>
    public bool IsServerData { get; private set; }

    private RankedGameModel rankedModel;
    private RankManagerControl rankControl;
    private System.Action actionCall;
    public override void InitDataInfo()
    {
        base.InitDataInfo();
        IsServerData = false;
        rankedModel = ModelManager.GetModel<RankedGameModel>();
        rankControl = ControlManager.GetControl<RankManagerControl>();

    }

    public void Send_RankedGame(System.Action<ResponseBase> action)
    {
        // The callback is stored for OnNetActionCall and fires whether the answer comes from the
        // cache or from the network.
        _NetClientCall = action;
        LogInfo("请求-排位赛数据");
        if (rankedModel.rankedGame != null)
        {
            rankedModel.rankedGame.UpdateState();
            // A season at Finish or any later state always refetches from the server.
            if (rankedModel.rankedGame.rankedState >= ERankedState.Finish)
            {
                IsServerData = false;
            }
        }
        if (IsServerData)
        {
            OnNetActionCall(new ResponseBase());
            return;
        }
        UIPublicManager.OpenDialogLoading();
        m_packet.SendPacket("GetRankedGame");
    }

    public void Recv_RankedGame(RecvMessage rmg)
    {
        LogInfo("接收-排位赛数据 {0}", rmg.LogInfo());
        EErrorCode errorCode = (EErrorCode)rmg.GetDataI("ret");
        // SynDataSame is treated like success, so the data is still parsed and the cache is marked
        // valid.
        if (errorCode == EErrorCode.ErrorCode_Success || errorCode == EErrorCode.SynDataSame)
        {
            IsServerData = true;
            rankedModel.InitData_S(new RecvMessage(rmg.GetDataJ("info")));
        }
        OnNetActionCall(new ResponseBase(errorCode));
    }

    public void Recv_Balance(RecvMessage rmg)
    {
        LogInfo("接收-排位赛结算 {0}", rmg.LogInfo());
        EErrorCode errorCode = (EErrorCode)rmg.GetDataI("ret");
        if (errorCode == EErrorCode.ErrorCode_Success)
        {
            // Only a successful result updates the model; the callback runs either way with the
            // error code.
            rankedModel.InitAttr_S(new RecvMessage(rmg.GetDataJ("info")));
        }
        OnNetActionCall(new ResponseBase(errorCode));
    }

    public void EnterRanked(System.Action action)
    {
        actionCall = action;
        Send_RankedGame(OnResult_RankedGame);
    }

    private void OnResult_RankedRank(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogWarnText(response.errorCode.ToString());
        }
        else
        {
            if (actionCall != null)
            {
                actionCall();
                // The callback is cleared after one call, so a later entry does not repeat the
                // earlier action.
                actionCall = null;
            }
            if (rankedModel.rankedGame.isFirstPlay)
            {
                Singleton<GUIManager>.Instance.ShowPanel<UIRankedGameFirst>();
            }
            else
            {
                Singleton<GUIManager>.Instance.ShowPanel<UIRankedGamePanel>();
            }
        }
    }


    private void OnResult_RankedGame(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success && response.errorCode != EErrorCode.SynDataSame)
        {
            // On failure, the warning shows the time of the nearest ranked game, and the GUI steps
            // back when no view is current.
            string time = TableInit.rankedSeason.GetNearRankedGame();
            UIPublicManager.OpenDialogWarnText(Language.ValueForKey("rankedGame_Next_Game", time));
            if (Singleton<GUIManager>.Instance.GetCurView() == null)
            {
                Singleton<GUIManager>.Instance.OnBack();
            }
        }
        else
        {
            rankControl.Send_ListRank(OnResult_RankedRank, ERankType.ERankedGameLocalS, 0, 100);
        }
    }
}
