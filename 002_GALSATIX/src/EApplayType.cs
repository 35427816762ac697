/// <summary>
/// Kind of a friend application reply.
/// </summary>
public enum EApplayType
{
    Apply_SendFriend = 1,
    Apply_RecvFriend,
    Apply_RefuseSend,
    Apply_RefuseRecv,
}
