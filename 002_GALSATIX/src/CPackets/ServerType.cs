namespace CPackets
{
    /// <summary>
    /// The server a socket connection talks to: the game server (matching) or the proxy server
    /// (the race relay between players).
    /// </summary>
    public enum ServerType
    {
        GameServer = 0,
        ProxyServer,
    }
}
