namespace MiMsgSDK
{
    /// <summary>
    /// 消息通道: the channel a chat message travels on.
    /// </summary>
    public enum eMsgChannelType
    {
        CHANNEL_UNKNOWN = 0,
        CHANNEL_ONETOONE = 1,
        CHANNEL_GROUP = 2,
        CHANNEL_USER = 3,
        CHANNEL_ROOM = 4,
    }
}
