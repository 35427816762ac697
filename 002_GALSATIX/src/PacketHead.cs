/// <summary>
/// What every web request of one login carries: the account and the session the login reply
/// gave. WebManager owns one and every HttpLink shares it.
/// </summary>
public class PacketHead
{
    public string _account = string.Empty;
    public string _sessionId = string.Empty;
    /// <summary>
    /// Number of the last request sent; the reply must carry the same number.
    /// </summary>
    public int _index = 0;
}
