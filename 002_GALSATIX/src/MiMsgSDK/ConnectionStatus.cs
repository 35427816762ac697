namespace MiMsgSDK
{
    /// <summary>
    /// Connection state of the message SDK, cast from the Java SDK's int.
    /// </summary>
    public enum ConnectionStatus
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Logining = 3,
        Logined = 4,
    }
}
