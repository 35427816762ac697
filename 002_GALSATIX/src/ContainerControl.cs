/*
 * Sends container requests to the server and routes the replies back. Each request method stores
 * its caller's callback in _NetClientCall, opens the loading dialog and sends packets through
 * m_packet. The three FromWeb handlers apply the reply data to ContainerModel, then either pass
 * the result to that callback or, when none is set, refresh an open task panel. The reward and
 * cost-open requests are each followed by a sync request that carries the model's MD5 string. A
 * game task stored by OnTaskContainerOpen has its non-container rewards added to the next
 * successful reward reply.
 */
using System.Collections.Generic;

public class ContainerControl : ControlBase
{
    private ContainerModel containerModel;

    private bool bSynchro;
    private System.Action<ResponseBase> cacheSynchroAction;

    private GameTask containerTask;

    public override void PostInit()
    {
        base.PostInit();

        containerModel = ModelManager.GetModel<ContainerModel>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
        
        // Resetting this flag lets the next synchroInfo call send a real sync request again.
        bSynchro = false;
    }

    public void synchroInfo(System.Action<ResponseBase> action)
    {
        // Set before the duplicate check so that the SynDataSame result below reaches this caller.
        _NetClientCall = action;

        // Keeps the first callback given while the cache is empty; OnUpdateContainerFromWeb
        // restores it after a failed update.
        if( null == cacheSynchroAction )
        {
            cacheSynchroAction = action;
        }

        // Once a sync has been sent, later calls answer SynDataSame at once and send nothing,
        // until InitDataInfo clears the flag.
        if( bSynchro )
        {
            OnNetActionCall(new ResponseBase(EErrorCode.SynDataSame));
            return;
        }
        bSynchro = true;
        
        LogInfo("请求-同步箱子信息");
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        // The MD5 string of the local container data goes out with the sync request.
        m_packet.AddPacket("synchro",containerModel.GetMD5String());
        m_packet.SendPacket("synchroInfo", false);
    }

    public void OnRewardContainer( System.Action<ResponseBase> response, int iTableId )
    {
        _NetClientCall = response;

        LogInfo("请求-领取箱子：{0}", iTableId );
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        
        m_packet.AddPacket("rewardId", iTableId);
        m_packet.SendPacket("containerReward", false);
        // A sync request follows the reward request in the same call, so the container list is
        // requested again after claiming.
        m_packet.AddPacket("synchro", containerModel.GetMD5String()); 
        m_packet.SendPacket("synchroInfo", false);
    }

    public void OnClickStartCountDown(System.Action<ResponseBase> response, int iTableId)
    {
        _NetClientCall = response;

        LogInfo("请求-开启箱子倒计时：{0}", iTableId);
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        m_packet.AddPacket("countDownId", iTableId);
        m_packet.SendPacket("startCountDown", false);
    }

    //开启箱子 箭头->转盘->卡牌
    public void OnOpenContainer(System.Action<ResponseBase> response, int iTableId)
    {
        _NetClientCall = response;

        LogInfo("请求-花费钻石开启箱子{0}", iTableId );
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        
        m_packet.AddPacket("costOpenId", iTableId);
        m_packet.SendPacket("costOpenContainer", false);
        // As with rewards, the diamond-open request is followed by a sync request.
        m_packet.AddPacket("synchro", containerModel.GetMD5String());
        m_packet.SendPacket("synchroInfo", false);
    }

    //租赁格子
    public void OnUnlockContainer(System.Action<ResponseBase> response, int iTableId)
    {
        _NetClientCall = response;

        LogInfo("请求-租赁箱子{0}", iTableId);
        UIPublicManager.OpenDialogLoading(string.Empty, 0);

        m_packet.AddPacket("unlockId", iTableId);
        m_packet.SendPacket("unlockContainer", false);
    }

    //出售箱子
    public void OnSellContainer(System.Action<ResponseBase> response, int iTableId)
    {
        _NetClientCall = response;

        LogInfo("请求-出售箱子{0}", iTableId);
        UIPublicManager.OpenDialogLoading(string.Empty, 0);

        m_packet.AddPacket("latticeId", iTableId);
        m_packet.SendPacket("SellTEU", false);
    }

    public void OnTaskContainerOpen(GameTask gametask , System.Action<ResponseBase> response )
    {
        // Only stores the task and the callback; nothing is sent. OnRewardFromWeb uses the task on
        // the next successful reward reply.
        containerTask = gametask;
        _NetClientCall = response;
    }

    public void OnUpdateContainerFromWeb(RecvMessage mes)
    {
        LogInfo("更新-箱子信息：{0}", mes.LogInfo());

        EErrorCode code = (EErrorCode)mes.GetDataI("ret");
        if (code == EErrorCode.ErrorCode_Success)
        {
            int id = mes.GetDataI("Id");
            // An id with no matching container is ignored, but the callback still receives the
            // code.
            GameContainer container = containerModel.GetContainerByTableId(id);
            if (container != null)
            {
                container.UpdateData_S(mes);
            }
        }

        // When no callback is set, the task panel is refreshed instead, but only if it exists and
        // its state is not Max.
        if (null == _NetClientCall)
        {
            UITaskPanel pUITaskPanel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();
            if (null != pUITaskPanel && pUITaskPanel.panelState != ETaskPanelState.Max)
            {
                pUITaskPanel.Refresh();
            } 
        }
        else
        {
            OnNetActionCall(new ResponseBase(code));
        }

        if (code != EErrorCode.ErrorCode_Success)
        {
            // On failure the callback falls back to the first sync callback kept by synchroInfo,
            // which may itself be null.
            _NetClientCall = cacheSynchroAction;
        }
    }

    public void OnSynchroFromWeb(RecvMessage mes)
    {
        LogInfo("接收-箱子信息：{0}", mes.LogInfo());

        EErrorCode errorcode = (EErrorCode)mes.GetDataI("ret");

        // Container data is applied when the reply code is SUCCESS or SynDataSame.
        if (errorcode == EErrorCode.ErrorCode_Success || errorcode == EErrorCode.SynDataSame)
        {
            
            RecvMessage info = mes.GetDataR("info");
            if (info != null)
            {
                List<RecvMessage> ObjList = info.GetDataO();
                // Each entry in the info list is passed to the model as one container's data.
                for (int i = 0; i < ObjList.Count; i++)
                {
                    containerModel.SynchroContainer_S(ObjList[i]);
                }
            }
        }

        if (null == _NetClientCall)
        {
            UITaskPanel pUITaskPanel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();
            if (null != pUITaskPanel && pUITaskPanel.panelState != ETaskPanelState.Max)
            {
                pUITaskPanel.Refresh();
            }
        }
        else
        {
            OnNetActionCall(new ResponseBase(errorcode));
        }
    }

    public void OnRewardFromWeb(RecvMessage mes)
    {
        int iret = mes.GetDataI("ret");
        LogInfo("接收-领取箱子奖励：{0}", mes.LogInfo());

        ChouJiangProto response = new ChouJiangProto();
        response.errorCode = (EErrorCode)iret;

        // ret 0 means success. On any other code the response carries the error and an empty item
        // list, and the event below still fires with that empty list.
        if (iret == 0)
        {
            List<AddItemInfo> limitlist = new List<AddItemInfo>();
            RecvMessage itemResultList = mes.GetDataR("item");
            if (itemResultList != null)
            {
                // Each pair maps an item table id to a count, both held as strings;
                // Convert.ToInt32 throws on text that is not an integer.
                Dictionary<string, string> kv = itemResultList.GetDataA();
                foreach (KeyValuePair<string, string> kvp in kv)
                {
                    AddItemInfo addItem = new AddItemInfo();
                    addItem._iItemTableId = System.Convert.ToInt32(kvp.Key);
                    addItem._iNum = System.Convert.ToInt32(kvp.Value);
                    limitlist.Add(addItem);
                }
            }

            if (containerTask != null)
            {
                foreach (stItemInfo sitem in containerTask._tableData._iRewardItem)
                {
                    // Task rewards that are themselves containers are left out, and the rest are
                    // listed before the server items. For example, task rewards of item 1001 x2
                    // plus a container, with server items {"2001":"3"}, give [1001 x2, 2001 x3].
                    if (TableInit.container[sitem._iItemId] == null)
                    {
                        AddItemInfo addItem = new AddItemInfo();
                        addItem._iItemTableId = sitem._iItemId;
                        addItem._iNum = sitem._iItemNum;
                        response.listItem.Add(addItem);
                    }
                }
                // Cleared so that the task's rewards are added to only one reward reply.
                containerTask = null;
            }

            response.listItem.AddRange(limitlist);
        }

        OnNetActionCall(response);

        EventManager.EventParamWithItem param = new EventManager.EventParamWithItem(response.listItem);
        EventManager.PostEvent(eEventDefine.EventType_DrawOpenContainer, param);
    }
}
