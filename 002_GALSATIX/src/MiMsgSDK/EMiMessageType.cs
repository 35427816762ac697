namespace MiMsgSDK
{
    /// <summary>
    /// Body type of a chat message the game sends; the values are eMsgBodyType's.
    /// </summary>
    public enum EMiMessageType
    {
        MSG_TYPE_TEXT = 1,
        MSG_TYPE_AUDIO = 2,
    }
}
