using UnityEngine;
/// <summary>
/// Implements the message SDK's callback interface: every callback with a body is passed unchanged
/// to the MiMsgSdkMgr singleton, so the SDK only talks to this adapter.
/// </summary>
public class MsgListenerEntity : MiMsgSDK.IMXMsgCallback
{
    public const string EntityObject = "AppChannelManagerCenter";
    public MsgListenerEntity()
    {
        GameObject mObject = GameObject.Find(EntityObject);
    }
    public void onInitResult(MiMsgSDK.RetValue retValue)
    {
        Singleton<MiMsgSdkMgr>.Instance.OnInitResult(retValue);
    }
    /// <summary>
    /// Whatever bool the manager returns is handed back to the SDK as this callback's own result.
    /// </summary>
    public bool onReceiveMessage(int channel, MiMsgSDK.MiMessage message)
    {
        return Singleton<MiMsgSdkMgr>.Instance.OnReceiveMessage(channel, message);
    }
    public void onConnectionStateChanged(MiMsgSDK.ConnectionStatus status)
    {
        Singleton<MiMsgSdkMgr>.Instance.OnConnectionStateChanged(status);
    }
    /// <summary>
    /// History for one user arrives as a single array per call, and the manager's bool answer goes
    /// straight back to the SDK.
    /// </summary>
    public bool onReceiveOldUserMessage(MiMsgSDK.MiMessage[] message)
    {
        return Singleton<MiMsgSdkMgr>.Instance.OnReceiveOldUserMessage(message);
    }
    /// <summary>
    /// Group history is handled the same way, with the group id passed along next to the array.
    /// </summary>
    public bool onReceiveOldGroupMessage(string groupId, MiMsgSDK.MiMessage[] message)
    {
        return Singleton<MiMsgSdkMgr>.Instance.OnReceiveOldGroupMessage(groupId, message);
    }
    /// <summary>
    /// Fires once per sent message: a retCode of 0 means success, and any other value is a failure
    /// explained by retMsg.
    /// </summary>
    public void onDataSendResponse(int channel, MiMsgSDK.RetValue retValue, MiMsgSDK.MiMessage message)
    {
        string str = string.Empty;
        if (retValue.retCode != 0)
        {
            str = "send message : " + message.msgId + " failed error msg is " + retValue.retMsg;
        }
        else
        {
            str = "send message : " + message.msgId + " success";
        }

        // The manager gets every send response, whether it succeeded or failed.
        Singleton<MiMsgSdkMgr>.Instance.OnDataSendResponse(channel, retValue, message);
    }
    /// <summary>
    /// Upload and download results are forwarded with the SDK's values untouched.
    /// </summary>
    public void onUploadVideoResponse(MiMsgSDK.RetValue retValue, MiMsgSDK.VideoBody body)
    {
        Singleton<MiMsgSdkMgr>.Instance.OnUploadVideoResponse(retValue, body);
    }
    public void onDownloadMediaFileResponse(int messageType, MiMsgSDK.RetValue retValue)
    {
        Singleton<MiMsgSdkMgr>.Instance.OnDownloadMediaFileResponse(messageType, retValue);
    }
    public void onUploadLogsResponse(MiMsgSDK.RetValue retValue)
    {
    }
}
