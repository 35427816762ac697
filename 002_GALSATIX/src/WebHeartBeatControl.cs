/// <summary>
/// Sends heartbeat requests through one shared NetPacket, and only after Init has set it up with
/// the player id and the chat and room sources. Init does nothing in single-game mode or when it
/// has already run. Close only clears the flag, so heartbeats stop until Init runs again and builds
/// a new packet.
/// </summary>
public static class WebHeartBeatControl
{
    static bool m_isInit = false;
    static NetPacket m_packet = null;
    static GameChatControl chatControl = null;
    static RoomManagerModel roomModel = null;
    public static void Close()
    {
        m_isInit = false;
    }

    public static void HeartBeat()
    {
        if (m_isInit == false)
        {
            return;
        }
        m_packet.SendPacket("HeartBeat", false);
    }

    public static void ChatHearBeat()
    {
        if(m_isInit == false)
        {
            return;
        }
        if(chatControl == null)
        {
            return;
        }
        // The chat heartbeat sends the current chat index and host room id and is skipped when no
        // chat control was found.
        m_packet.AddPacket("index", chatControl.GetChatIndex());
        m_packet.AddPacket("roomId", roomModel.GetHostRoomId());
        m_packet.SendPacket("ChatHeartBeat", false);
    }

    public static void Init()
    {
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            return;
        }
        if (m_isInit)
        {
            return;
        }
        m_isInit = true;

        chatControl = ControlManager.GetControl<GameChatControl>();
        roomModel = ModelManager.GetModel<RoomManagerModel>();
        m_packet = new NetPacket("WebHeartBeatControl", CUrlManager.GetUrlByLogicName("WebHeartBeatControl"));
        
        ulong id = ModelManager.GetModel<PlayerAttriModel>().GetPlayerId();
        m_packet.SetPlayerId(id);
    }
}
