/*
 * Sends cup-match requests to the server and applies the replies to the GameCup objects held by
 * CupMatchModel. The two request methods store the caller's callback in _NetClientCall and open a
 * loading dialog, and the matching receive handlers update the cup found by id before passing the
 * result code to OnNetActionCall. UpdateRank applies a reply that has no callback and only
 * refreshes the cup's attributes. The model and the combat controller are fetched in PostInit, so
 * it must run before any handler.
 */
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// 杯赛数据控制(TCupMatch)
/// </summary>
public class CupMatchControl : ControlBase
{
    /// <summary>
    /// 杯赛模型
    /// </summary>
    private CupMatchModel cupModel;

    /// <summary>
    /// 战斗模块控制器
    /// </summary>
    private InGamingControl inControl;

    /// <summary>
    /// 是否接收到服务器的排名数据
    /// </summary>
    private bool isServerData;

    public override void PostInit()
    {
        base.PostInit();
        cupModel = ModelManager.GetModel<CupMatchModel>();

        inControl = ControlManager.GetControl<InGamingControl>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
        isServerData = false;
    }

    #region Net
    /// <summary>
    /// 请求排名
    /// </summary>
    /// <param name="id"></param>
    /// <param name="type"></param>
    /// <param name="action"></param>
    public void Send_TorphyRank(int id, ECupRankPos type, Action<ResponseBase> action)
    {
        // Only one pending callback is held, so a second request sent before the reply replaces
        // the first callback.
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(String.Empty);
        m_packet.AddPacket("cupid", id);
        m_packet.AddPacket("type", (int)type);
        // Asks for the rank window from index 0 to 100.
        m_packet.AddPacket("startindex", 0);
        m_packet.AddPacket("stopindex", 100);
        m_packet.SendPacket("SearchRank", false);
    }

    /// <summary>
    /// 领取杯赛奖励
    /// </summary>
    /// <param name="iTableId"></param>
    public void GetCupBalanceReward(int iTableId, Action<ResponseBase> action)
    {
        LogInfo("请求-杯赛奖励");
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(String.Empty);
        m_packet.AddPacket("cupid", iTableId);
        m_packet.SendPacket("GetCupMatchReward", false);
    }

    /// <summary>
    /// 接收-杯赛排名
    /// </summary>
    /// <param name="mes"></param>
    public void InitRankInfo(RecvMessage mes)
    {
        LogInfo("接收-杯赛排名:{0}", mes.LogInfo());
        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");
        if (ret == EErrorCode.ErrorCode_Success)
        {
            // The rank reply carries the id under "CupId" while the reward reply below uses
            // "cupid", so each reader matches the key of its own packet.
            int id = mes.GetDataI("CupId");
            GameCup cupMatch = cupModel.GetCupById(id);
            if (cupMatch != null)
            {
                // Keeps the cup's current state while refreshing its attributes, then fills its
                // rank data from the same message.
                cupMatch.Update_Attr(cupMatch.eCupState, mes);
                cupMatch.InitData_Rank(mes);
            }
        }
        // Runs on failure too, so the caller always receives the ret code.
        OnNetActionCall(new ResponseBase(ret));
    }

    /// <summary>
    /// 接收-杯赛奖励领取完成
    /// </summary>
    /// <param name="mes"></param>
    public void GetCupMatchFromWeb(RecvMessage mes)
    {
        LogInfo("接收-杯赛获取完成:{0}", mes.LogInfo());
        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");
        if (ret == EErrorCode.ErrorCode_Success)
        {
            int id = mes.GetDataI("cupid");
            GameCup cupMatch = cupModel.GetCupById(id);
            if (cupMatch != null)
            {
                // A successful claim forces the state to Received, which SortTorphy places in its
                // third group.
                cupMatch.Update_Attr(ECupState.Received, mes);
            }
        }
        OnNetActionCall(new ResponseBase(ret));
     }

    /// <summary>
    /// 接收数据更改
    /// </summary>
    /// <param name="mes"></param>
    public void UpdateRank(RecvMessage mes)
    {
        LogInfo("接收-杯赛完成:{0}", mes.LogInfo());
        // On a failed ret nothing changes and no callback fires.
        int id = mes.GetDataI("CupId");
        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");
        if (ret == EErrorCode.ErrorCode_Success)
        {
            GameCup cupMatch = cupModel.GetCupById(id);
            if (cupMatch != null)
            {
                cupMatch.Update_Attr(cupMatch.eCupState, mes);
            }
        }
    }

    #endregion Net
   
   
}
