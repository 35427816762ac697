/// <summary>
/// 联机错误日志: one record that PVPLog.Log writes for a failed PVP match or link.
/// </summary>
public class PVPLogInfo
{
    public int Type;
    public ulong playerId;
    public ulong time;
    public int netType;
    public string desc;
    public int errorCode;
    public string IPOrURL;
    public ulong pvpId;
    public int protoId;
}
