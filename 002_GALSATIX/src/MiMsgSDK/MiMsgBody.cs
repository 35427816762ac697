namespace MiMsgSDK
{
    /// <summary>
    /// A message body of the message SDK. MiMessage picks the body class by BodyType and fills it
    /// from the body's JSON through init; ToJson gives that JSON back.
    /// </summary>
    public interface MiMsgBody
    {
        void init(string jsonStr);
        string ToJson();

        /// <summary>
        /// The Java SDK's body type numbers, as MsgSdkManager reads them: 0 custom, 1 text, 2
        /// audio, 3 video.
        /// </summary>
        public enum BodyType
        {
            CUSTOM = 0,
            TEXT = 1,
            AUDIO = 2,
            VIDEO = 3,
        }
    }
}
