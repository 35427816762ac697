namespace MiMsgSDK
{
    /// <summary>
    /// Message callbacks of the message SDK (com.mi.mimsgsdk.IMXMsgCallback), passed on by
    /// MsgSdkManager's Java proxy.
    /// </summary>
    public interface IMXMsgCallback
    {
        void onInitResult(RetValue retValue);
        bool onReceiveMessage(int channel, MiMessage message);
        void onConnectionStateChanged(ConnectionStatus status);
        bool onReceiveOldUserMessage(MiMessage[] message);
        bool onReceiveOldGroupMessage(string groupId, MiMessage[] message);
        void onDataSendResponse(int channel, RetValue retValue, MiMessage message);
        void onUploadVideoResponse(RetValue retValue, VideoBody body);
        void onDownloadMediaFileResponse(int messageType, RetValue retValue);
        void onUploadLogsResponse(RetValue retValue);
    }
}
