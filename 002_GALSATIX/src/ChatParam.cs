/// <summary>
/// Event payload of EventType_Chat: the chat that arrived and its channel.
/// </summary>
public class ChatParam : EventManager.EventParamInterface
{
    public EChatType type;
    public GameChat chat;

    public ChatParam(EChatType chatType, GameChat gameChat)
    {
        type = chatType;
        chat = gameChat;
    }
}
