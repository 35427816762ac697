/*
 * Drives the lucky-draw network flow. It requests the draw list once per data init, sends draw
 * requests and applies the replies to ChouJiangModel, answering the callback stored in
 * _NetClientCall. A successful draw reply only updates the model. The callback instead receives
 * the won items when an EventType_DrawOpenContainer event arrives while the wharf details panel is
 * initialised.
 */
using UnityEngine;
/// <summary>
/// 抽奖
/// </summary>

public class ChouJiangControl : ControlBase
{
    private ChouJiangModel chouJiangModel;
    //是否已经同步
    private bool bSynchro;
    private System.DateTime dateTime;
    public ChouJiangControl()
    {

    }
    public override void PostInit()
    {
        base.PostInit();
        chouJiangModel = ModelManager.GetModel<ChouJiangModel>();
        // This registration is what lets ProcessEvent receive the container-open event that
        // carries the drawn items.
        EventManager.RegisterEvent(eEventDefine.EventType_DrawOpenContainer, this);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public override void InitDataInfo()
    {
        base.InitDataInfo();
        // Cleared on each data init, so the next info request goes to the server again.
        bSynchro = false;
    }
    /// <summary>
    /// 请求信息
    /// </summary>
    public void OnRequestChouJiangInfo(System.Action<ResponseBase> response)
    {
        _NetClientCall = response;
        if (bSynchro)
        {
            //已同步
            OnNetActionCall(new ResponseBase());
            return;
        }
        // Set as soon as the request is sent, so repeated calls while it is pending are also
        // answered locally with an empty success.
        bSynchro = true;
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        m_packet.AddPacket("ChouJiangMD5", chouJiangModel.GetMD5String());
        m_packet.SendPacket("RequestChouJiang", false);
    }
    /// <summary>
    /// 抽奖领取物品
    /// </summary>
    public void OnDraw(System.Action<ResponseBase> response, int iTableId, int iFree)
    {
        _NetClientCall = response;
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        // iFree is forwarded as given, and the server's reply arrives at OnDrawFromWeb.
        m_packet.AddPacket("rewardId", iTableId);
        m_packet.AddPacket("iFree", iFree);
        m_packet.SendPacket("containerReward", false);
    }

    public void OnRequestFromWeb(RecvMessage mes)
    {
        CAppLogPrint.InfoFormat("接收-抽奖信息{0}", mes.LogInfo());
        EErrorCode error = (EErrorCode)mes.GetDataI("ret");
        if (error != EErrorCode.ErrorCode_Success)
        {
            OnNetActionCall(new ResponseBase(error));
            return;
        }
        // Local draw records are wiped before rebuilding, so the server list replaces what was
        // saved.
        chouJiangModel.ClearAllDB();
        RecvMessage Info = mes.GetDataR("info");
        if (Info != null)
        {
            foreach (var v in Info.GetDataO())
            {
                chouJiangModel.OnInitChouJiang_S(v);
            }
        }
        // Reports success once the ret code has been checked.
        OnNetActionCall(new ResponseBase());
    }
    public void OnDrawFromWeb(RecvMessage mes)
    {
        CAppLogPrint.InfoFormat("接收-领取抽奖{0}", mes.LogInfo());
        EErrorCode error = (EErrorCode)mes.GetDataI("ret");
        if (error == EErrorCode.ErrorCode_Success)
        {
            int iTableId = mes.GetDataI("Id");
            ChouJiang choujiang = chouJiangModel.GetChouJiangById(iTableId);
            if (choujiang != null)
            {
                choujiang.OnUpdateData_S(mes);
            }
        }
        else
        {
            // Only failures answer the callback here; in this class success is reported through
            // ProcessEvent.
            OnNetActionCall(new ResponseBase(error));
        }
    }



    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);
        if (evt == eEventDefine.EventType_DrawOpenContainer)
        {
            // Items are forwarded only while UIWharfDetails is initialised and the parameter
            // carries items.
            var panel = Singleton<GUIManager>.Instance.GetPanel<UIWharfDetails>();
            if (panel != null && panel.IsInitDont)
            {
                var itemParam = param as EventManager.EventParamWithItem;
                if (itemParam != null)
                {
                    var responseData = new ChouJiangProto();
                    responseData.listItem = itemParam.itemInfo;
                    OnNetActionCall(responseData);
                }
            }
        }
    }

}
