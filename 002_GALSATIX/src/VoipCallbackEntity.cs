/*
 * Receives voice-call events through the MiVoipEngineCallback interface. In each of its seven
 * handlers it writes one error-level log line, then passes the same arguments unchanged to the
 * matching method on the MiMsgSdkMgr singleton, so the handling of these events lives in that
 * manager. The handlers keep no state of their own.
 */
using MiMsgSDK;
using System;
using System.Collections.Generic;
using UnityEngine;

public class VoipCallbackEntity : MiVoipEngineCallback
{
    /// <summary>
    /// Name of the scene GameObject that the constructor searches for with GameObject.Find.
    /// </summary>
    public const string EntityObject = "AppChannelManagerCenter";

    public VoipCallbackEntity()
    {
        var obj = GameObject.Find(EntityObject);
    }

    public void onJoinRes(MiObjMessage msg)
    {
        CAppLogPrint.ErrorFormat("MiMsgSDK---> VoipCallbackEntity实时通话回调： 加入房间之后的描述(目前接口并未使用)");
        Singleton<MiMsgSdkMgr>.Instance.onJoinRes(msg);
    }
    public void onWriteLog(MiObjMessage msg)
    {
        CAppLogPrint.ErrorFormat("MiMsgSDK---> VoipCallbackEntity实时通话回调： 打印日志");
        Singleton<MiMsgSdkMgr>.Instance.onWriteLog(msg);
    }
    public void onUserJoin(string gUid)
    {
        CAppLogPrint.ErrorFormat("MiMsgSDK---> VoipCallbackEntity实时通话回调： 有人加入房间");
        Singleton<MiMsgSdkMgr>.Instance.onUserJoin(gUid);
    }
    public void onUserLeave(string gUid)
    {
        CAppLogPrint.ErrorFormat("MiMsgSDK---> VoipCallbackEntity实时通话回调： 有人离开房间");
        Singleton<MiMsgSdkMgr>.Instance.onUserLeave(gUid);
    }
    public void onSpeakers(List<Speaker> speakers)
    {
        CAppLogPrint.ErrorFormat("MiMsgSDK---> VoipCallbackEntity实时通话回调： 如果设置提醒当前谁在说话，每隔固定时间回调此函数");
        Singleton<MiMsgSdkMgr>.Instance.onSpeakers(speakers);
    }
    public void onUserMute(String gUid, Boolean isMute)
    {
        CAppLogPrint.ErrorFormat("MiMsgSDK---> VoipCallbackEntity实时通话回调： 当房间内有人静音/取消静音时回调此函数");
        Singleton<MiMsgSdkMgr>.Instance.onUserMute(gUid,isMute);
    }
    public void onJoinConferenceFailed(RetValue retValue)
    {
        CAppLogPrint.ErrorFormat("MiMsgSDK---> VoipCallbackEntity实时通话回调： 加入房间失败时回调此函数");
        Singleton<MiMsgSdkMgr>.Instance.onJoinConferenceFailed(retValue);
    }
 
}
