/*
 * Logs failed connections. NetStatusControl subscribes to EventType_Connect_Error on construction
 * and unsubscribes in its finalizer. For each such event it writes the URL and request state from
 * the NetStatusParam it receives to the info log.
 */
using UnityEngine;
using BestHTTP;

/// <summary>
/// Payload for EventType_Connect_Error; ProcessEvent casts the parameter to this type with as, so
/// senders pass a NetStatusParam.
/// </summary>
public class NetStatusParam : EventManager.EventParamInterface
{
    public string _url;

    public HTTPRequestStates _RequestStates;
    public NetStatusParam()
    {

    }
}


public class NetStatusControl : ControlBase, EventManager.EventProcessInterface
{
    public NetStatusControl()
    {
        EventManager.RegisterEvent(eEventDefine.EventType_Connect_Error, this);
    }
    ~NetStatusControl()
    {
        EventManager.UnRegisterEvent(eEventDefine.EventType_Connect_Error, this);
    }

    public override void PostInit()
    {
        base.PostInit();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
    }

    public override void Update()
    {

    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        switch (evt)
        {
            case eEventDefine.EventType_Connect_Error:
                NetNotWork(param as NetStatusParam);
                break;
        }
    }

    // 网络链接的方法，提示用户网络变化
    private void NetNotWork(NetStatusParam param)
    {
        CAppLogPrint.InfoFormat(" net not work ----" + param._url + "----" + param._RequestStates.ToString());
    }
}
