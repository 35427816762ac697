namespace MiMsgSDK
{
    /// <summary>
    /// 消息体类型: 0 custom, 1 text, 2 audio, 3 video, as MsgSdkManager reads them. The game's
    /// chat sends its extra data in a text body (EXTRA) or an audio body (AUDIO).
    /// </summary>
    public enum eMsgBodyType
    {
        BODY_TYPE_CUSTOM = 0,
        BODY_TYPE_TEXT = 1,
        BODY_TYPE_AUDIO = 2,
        BODY_TYPE_VIDEO = 3,

        TEXT = 0,
        EXTRA = 1,
        AUDIO = 2,
        IMAGE = 3,
    }
}
