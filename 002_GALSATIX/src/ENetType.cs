/// <summary>
/// The kind of link a net log entry is about.
/// </summary>
public enum ENetType
{
    HTTP = 0,
    SOCKET,
}
