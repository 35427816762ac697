using System;

/// <summary>
/// 聊天: sends chats through the web server (world, room and private) or asks it whether a chat
/// may go through the message service, and takes the chats that the chat heartbeat brings.
/// </summary>
public class GameChatControl : ControlBase
{
    private GameChatModel _model;

    /// <summary>
    /// The index of the last chat the server gave; the chat heartbeat asks for newer ones.
    /// </summary>
    private ulong _ulChatIndex = 0;

    public override void PostInit()
    {
        base.PostInit();
        _model = ModelManager.GetModel<GameChatModel>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
        _ulChatIndex = 0;
    }

    public ulong GetChatIndex()
    {
        return _ulChatIndex;
    }

    #region 协议发送

    /// <summary>
    /// Asks the server whether the player may send to that channel and target now.
    /// </summary>
    public void RequestSendChat(ulong id, EChatType type, Action<ResponseBase> action)
    {
        _NetClientCall = action;
        m_packet.AddPacket("id", id);
        m_packet.AddPacket("type", (int)type);
        m_packet.SendPacket("RequestSendChat", true);
    }

    /// <summary>
    /// A chat to the world (id: the game channel) or to a room (id: the room).
    /// </summary>
    public void SendGroupTalk(EChatType type, string content, ulong id, Action<ResponseBase> action)
    {
        _NetClientCall = action;
        m_packet.AddPacket("type", (int)type);
        m_packet.AddPacket("content", content);
        m_packet.AddPacket("id", id);
        m_packet.SendPacket("SendGroupTalk", true);
    }

    public void SendP2PTalk(string content, string name, ulong friendId, Action<ResponseBase> action)
    {
        _NetClientCall = action;
        m_packet.AddPacket("content", content);
        m_packet.AddPacket("name", name);
        m_packet.AddPacket("id", friendId);
        m_packet.SendPacket("SendP2PTalk", true);
    }

    #endregion

    #region 协议返回

    public void RequestSendChatFromWeb(RecvMessage mes)
    {
        LogInfo("接收-聊天许可 {0}", mes.LogInfo());
        OnNetActionCall(new ResponseBase((EErrorCode)mes.GetDataI("ret")));
    }

    /// <summary>
    /// The answer to a sent chat, with the new chats as the heartbeat brings them: the chat
    /// panel shows them as soon as it is answered.
    /// </summary>
    public void SendTalkFromWeb(RecvMessage mes)
    {
        LogInfo("接收-发送聊天 {0}", mes.LogInfo());
        ChatHeartBeatFromWeb(mes);
        OnNetActionCall(new ResponseBase((EErrorCode)mes.GetDataI("ret")));
    }

    /// <summary>
    /// New chats ("info") and the index of the newest ("index").
    /// </summary>
    public void ChatHeartBeatFromWeb(RecvMessage mes)
    {
        RecvMessage info = mes.GetDataR("info");
        if (info != null)
        {
            foreach (RecvMessage chat in info.GetDataO())
            {
                _model.AddWebGameChat(chat);
            }
        }
        if (mes.ContainsKey("index"))
        {
            _ulChatIndex = mes.GetDataUL("index");
        }
    }

    #endregion
}
