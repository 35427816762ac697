/// <summary>
/// 网络错误日志: one record that PVPLog.Log writes for a failed web link.
/// </summary>
public class NormalLogInfo
{
    public int Type;
    public ulong playerId;
    public ulong time;
    public int netType;
    public string lastPacket;
    public string uiView;
    public int errorCode;
    public string url;
    public int httpErrorCode;
}
