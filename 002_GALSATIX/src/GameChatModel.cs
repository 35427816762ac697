using System.Collections.Generic;
using MiMsgSDK;

/// <summary>
/// 聊天: the chats of each channel, newest first, kept in the local DB (module Chat). Each new
/// chat is posted as EventType_Chat with a ChatParam; the chats of others that arrived since the
/// chat panel was last shown make the chat's red dot.
/// </summary>
public class GameChatModel : ModelBase
{
    /// <summary>
    /// Until this server time the player can't send to the world channel again.
    /// </summary>
    public uint _uiWorldTime = 0;

    private Dictionary<EChatType, List<GameChat>> _dicChats = new Dictionary<EChatType, List<GameChat>>();

    private int _iNewCount = 0;

    public override void InitModelData(bool bIsFresh)
    {
        if (bIsFresh)
        {
            return;
        }
        LoadModelDBData();
    }

    public override void ClearModelData()
    {
        _dicChats = new Dictionary<EChatType, List<GameChat>>();
        _iNewCount = 0;
    }

    public override void Reset_Time(int iType)
    {
    }

    public override void TimingSave()
    {
    }

    public override EModuleDB_Type[] GetLocalNet()
    {
        return null;
    }

    protected override void LoadModelDBData()
    {
        List<ulong> listDB = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Chat);
        if (listDB == null)
        {
            return;
        }
        foreach (ulong id in listDB)
        {
            GameChat chat = new GameChat();
            if (chat.LoadFromDB(id))
            {
                GetList(chat.GetGameChatType()).Add(chat);
            }
        }
        // Newest first; the time is written "yyyy-MM-dd HH:mm:ss", so it sorts as text.
        foreach (List<GameChat> list in _dicChats.Values)
        {
            list.Sort((a, b) => string.CompareOrdinal(b.GetChatInfo(EChatInfoType.Time), a.GetChatInfo(EChatInfoType.Time)));
        }
    }

    protected override void FirstInitDB()
    {
    }

    /// <summary>
    /// Shows the count of new chats on the red dot; while the chat panel is open they count as read.
    /// </summary>
    public override void CheckFuncNews()
    {
        base.CheckFuncNews();
        UIChatPanel chatPanel = Singleton<GUIManager>.Instance.GetPanel<UIChatPanel>();
        if (chatPanel != null && chatPanel.gameObject.activeInHierarchy)
        {
            _iNewCount = 0;
        }
        GlobalUI.ResetFuncNews(EFuncOpen.ChatModel, _iNewCount);
    }

    /// <summary>
    /// A chat that came through the message service; one already held is not added again.
    /// </summary>
    public void AddNewGameChat(eMsgChannelType channelType, MiMessage message, MiLinkExtraMsg miExtraMsg)
    {
        GameChat chat = new GameChat();
        if (!chat.InitFromMiMsg(channelType, message, miExtraMsg))
        {
            return;
        }
        AddChat(chat);
    }

    /// <summary>
    /// A chat that came in a web reply.
    /// </summary>
    public void AddWebGameChat(RecvMessage mes)
    {
        GameChat chat = new GameChat();
        if (!chat.InitEmailFromWeb(mes))
        {
            return;
        }
        AddChat(chat);
    }

    /// <summary>
    /// Marks the held chat of that id as failed to send.
    /// </summary>
    public void ChatSendFailed(GameChat gameChat)
    {
        GameChat chat = GetList(gameChat.GetGameChatType()).Find(c => c._ulId == gameChat._ulId);
        if (chat == null)
        {
            return;
        }
        chat._eState = EChatState.Failed;
        EventManager.PostEvent(eEventDefine.EventType_Chat, new ChatParam(chat.GetGameChatType(), chat));
    }

    public int GetChatNumByType(EChatType type)
    {
        return GetList(type).Count;
    }

    /// <summary>
    /// Index 0 is the newest chat; null out of range.
    /// </summary>
    public GameChat GetGameChatByIndex(EChatType type, int index)
    {
        List<GameChat> list = GetList(type);
        if (index < 0 || index >= list.Count)
        {
            return null;
        }
        return list[index];
    }

    /// <summary>
    /// Forgets the room's chats, with their records, when the room is left.
    /// </summary>
    public void ClearRoomChatHistory()
    {
        foreach (GameChat chat in GetList(EChatType.Room))
        {
            chat.RemoveDBData();
        }
        GetList(EChatType.Room).Clear();
    }

    private void AddChat(GameChat chat)
    {
        List<GameChat> list = GetList(chat.GetGameChatType());
        if (list.Exists(c => c._ulId == chat._ulId))
        {
            return;
        }
        list.Insert(0, chat);
        if (!chat.IsSelf())
        {
            _iNewCount++;
        }
        CheckFuncNews();
        EventManager.PostEvent(eEventDefine.EventType_Chat, new ChatParam(chat.GetGameChatType(), chat));
    }

    private List<GameChat> GetList(EChatType type)
    {
        List<GameChat> list;
        if (!_dicChats.TryGetValue(type, out list))
        {
            list = new List<GameChat>();
            _dicChats.Add(type, list);
        }
        return list;
    }
}
