/*
 * Holds one chat message as a local DB record of type Chat. It can be filled from a server reply
 * (InitEmailFromWeb), from local text (InitData_C) or from a MiMsgSDK message (InitFromMiMsg), and
 * each of these creates the DB record. InitDBData and InjectDBData read and write the same fields.
 * m_info holds eight display strings, indexed by EChatInfoType and stored under keys offset from
 * EChatDBKey.Icon. Any '^' in the Info text and in the message body is swapped for sRep before
 * storing and restored on load.
 */
using System;
using MiMsgSDK;

public class GameChat : DBObject
{
    public EChatState _eState;

    /// <summary>
    /// Marker that replaces '^' in stored text; ToRep and FromRep convert in each direction.
    /// </summary>
    private const string sRep = "@r#p~";

    public ulong _ulId { get; private set; }

    public EChatType _eChatType { get; private set; }

    public ulong _ulTalkId { get; private set; }

    public ulong _uOwenerId { get; private set; }

    public MiMessage _miMsg { get; private set; }

    /// <summary>
    /// Eight display slots. Slot 4 holds the Info text, and it is the only slot passed through the
    /// '^' replacement.
    /// </summary>
    private string[] m_info = new string[8];

    public GameChat()
    {
        
    }

    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.Chat;
    }

    public override bool InitDBData()
    {
        _ulId = GetDataUL(EChatDBKey.Uid.ToString());
        _eChatType = (EChatType)GetDataI(EChatDBKey.Type.ToString());

        // Reads the eight keys starting at EChatDBKey.Icon into slots 0 to 7; slot 4 is then
        // replaced by the Info value with '^' restored.
        for (int i = 0;i<8;i++)
        {
            m_info[i] = GetDataS(((EChatDBKey)(EChatDBKey.Icon + i)).ToString());
        }
        m_info[4] = FromRep(GetDataS(EChatDBKey.Info.ToString()));

        _ulTalkId = GetDataUL(EChatDBKey.sendId.ToString());
        _uOwenerId = GetDataUL(EChatDBKey.owenId.ToString());

        // The SDK message is rebuilt only when MiLink is enabled. Both the message JSON and the
        // body must be non-empty, and a stored "[]" also yields no message.
        if (ConfigData.isMilink)
        {
            _miMsg = new MiMessage();
            String miMessageInfo = GetDataS(EChatDBKey.MiMessage.ToString());
            String miBodyInfo = FromRep(GetDataS(EChatDBKey.Body.ToString()));

            if (!string.IsNullOrEmpty(miMessageInfo) && !string.IsNullOrEmpty(miBodyInfo))
            {
                CAppLogPrint.InfoFormat("GameChat---->InitDBData: {0}", miMessageInfo);

                if (miMessageInfo == "[]")
                {
                    _miMsg = null;
                }
                else
                {
                    _miMsg.init(miMessageInfo, miBodyInfo);
                }
            }
            else
            {
                _miMsg = null;
            }
        }
        return true;
    }

    public override bool InjectDBData()
    {
        UpdateData(EChatDBKey.Uid.ToString(), _ulId);
        UpdateData(EChatDBKey.Type.ToString(), (int)_eChatType);

        // Writes one key per slot from Icon up to, but not including, MiMessage, using the offset
        // from Icon as the slot index. Info is then written again in its replaced form.
        for(EChatDBKey i = EChatDBKey.Icon; i<EChatDBKey.MiMessage; ++i)
        {
            UpdateData(i.ToString(), m_info[i - EChatDBKey.Icon]);
        }
        UpdateData(EChatDBKey.Info.ToString(), ToRep(m_info[4]));

        UpdateData(EChatDBKey.owenId.ToString(), _uOwenerId);
        UpdateData(EChatDBKey.sendId.ToString(), _ulTalkId);

        if (ConfigData.isMilink)
        {
            // A missing message is stored as empty strings, and InitDBData reads those back as no
            // message.
            UpdateData(EChatDBKey.MiMessage.ToString(), _miMsg != null ? _miMsg.ToJson() : string.Empty);
            UpdateData(EChatDBKey.Body.ToString(), _miMsg != null && _miMsg.body!=null? ToRep(_miMsg.body.ToJson()) : string.Empty);
        }

        return true;
    }

    public bool LoadFromDB( ulong id )
    {
        if (! LoaderDBData(id))
        {
            return false;
        }
        return true;
    }

    public string GetChatInfo(EChatInfoType t)
    {
        // The enum value is used directly as the slot index.
        return m_info[(int)t];
    }

    public EChatType GetGameChatType()
    {
        return _eChatType;
    }

    public bool InitEmailFromWeb(RecvMessage mess)
    {
        _ulId = mess.GetDataUL(EChatDBKey.Uid.ToString());
        _eChatType = (EChatType)mess.GetDataI(EChatDBKey.Type.ToString());
        // Fleet messages are filed as Room.
        if (_eChatType == EChatType.Fleet)
        {
            _eChatType = EChatType.Room;
        }
        // Copies the keys from Icon up to, but not including, LoudSpeaker, so the LoudSpeaker slot
        // keeps whatever it held before.
        for (EChatDBKey i = EChatDBKey.Icon; i < EChatDBKey.LoudSpeaker; ++i)
        {
            m_info[i-EChatDBKey.Icon] = mess.GetDataS(i.ToString());
        }
        // If the sender is the local player, the owner id is used instead, so the talk id names
        // the other side of the conversation.
        _ulTalkId = mess.GetDataUL("SendId");
        if (_ulTalkId == ModelManager.GetModel<PlayerAttriModel>().GetPlayerId() )
        {
            _ulTalkId = mess.GetDataUL("OwnerId");
        }
        _uOwenerId = mess.GetDataUL("OwnerId");

        if (ConfigData.isMilink)
        {
            // With MiLink, the record is keyed by the id alone. Otherwise the chat type is folded
            // in: id 42 with a type value of 2 gives 200042, so equal ids of different types get
            // separate records.
            if (! CreateDBData(_ulId))
            {
                return false;
            }
        }
        else
        {
            if (!CreateDBData(_ulId + (ulong)_eChatType * 100000))
            {
                return false;
            }
        }
        // Schedules the new record to be saved.
        Singleton<DBManger>.Instance.TimingDB();
        return true;
    }

    public bool InitData_C(ulong id, EChatType chatType, string content)
    {
        _ulId = id;
        _eChatType = chatType;

        // Fills every slot with the same content string. The second bound stops the loop at the
        // array size even if EChatDBKey.Max lies further out.
        for (EChatDBKey i = EChatDBKey.Icon; i < EChatDBKey.Max && i - EChatDBKey.Icon < m_info.Length; ++i)
        {
            m_info[i - EChatDBKey.Icon] = content;
        }

        // Always uses the type-folded key, whatever the isMilink setting.
        if (!CreateDBData(_ulId + (ulong)_eChatType * 100000))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The message counts as the player's own when its owner id equals the player id.
    /// </summary>
    public bool IsSelf()
    {
        ulong uPlayerId = ModelManager.GetModel<PlayerAttriModel>().GetPlayerId();
        
        if (_uOwenerId == uPlayerId)
        {
            return true;
        }

        return false;
    }

    private string ToRep(string str)
    {
        return str.Replace("^", sRep);
    }

    private string FromRep(string str)
    {
        return str.Replace(sRep, "^");
    }

    public bool UpdateFromMisMsg(eMsgChannelType msgChannel, MiMessage miMsg)
    {
        MiLinkExtraMsg extraMsg = null;

        // Only EXTRA and AUDIO bodies carry the UTF-8 text that is parsed into the extra data. Any
        // other body type leaves extraMsg null, and the method returns false.
        if (miMsg.bodyType == (int)eMsgBodyType.EXTRA)
        {
            TextBody miBody = (TextBody)miMsg.body;
            if (miBody == null)
            {
                CAppLogPrint.InfoFormat("GameChatModel---->转换TextBody失败");
                return false;
            }

            if (miBody.getContent() == null)
            {
                CAppLogPrint.InfoFormat("GameChatModel---->TextBody内容空");
                return false;
            }

            string content = System.Text.Encoding.UTF8.GetString(miBody.getContent());
            extraMsg = Singleton<MiMsgSdkMgr>.Instance.AnalyExtraMsg(content);
        }
        else if (miMsg.bodyType == (int)(eMsgBodyType.AUDIO))
        {
            AudioBody miBody = (AudioBody)(miMsg.body);
            string content = System.Text.Encoding.UTF8.GetString(miBody.getContent());
            extraMsg = Singleton<MiMsgSdkMgr>.Instance.AnalyExtraMsg(content);
        }

        if (extraMsg == null)
        {
            return false;
        }

        return UpdateFromMisMsg(msgChannel, miMsg, extraMsg);
    }

    public bool UpdateFromMisMsg(eMsgChannelType msgChannel, MiMessage miMsg, MiLinkExtraMsg miExtraMsg)
    {
        _ulId = (ulong)miMsg.msgId;
        // Channels not listed here leave the chat type unchanged.
        switch (msgChannel)
        {
            case eMsgChannelType.CHANNEL_USER:
                _eChatType = EChatType.Single;
                break;
            case eMsgChannelType.CHANNEL_ROOM:
                _eChatType = EChatType.Room;
                break;
            case eMsgChannelType.CHANNEL_GROUP:
                _eChatType = EChatType.World;
                break;
        }

        _miMsg = miMsg;
        switch (miMsg.bodyType)
        {
            case (int)eMsgBodyType.TEXT:
            case (int)eMsgBodyType.AUDIO:
            case (int)eMsgBodyType.IMAGE:
            case (int)eMsgBodyType.EXTRA:
            {
                // For the four listed body types, the extra data fills every slot, and its
                // chatType overrides the channel mapping above.
                m_info[(int)EChatInfoType.Icon] = miExtraMsg.Icon;
                m_info[(int)EChatInfoType.IconFrame] = miExtraMsg.IconFrame;
                m_info[(int)EChatInfoType.Name] = miExtraMsg.Name;
                // sentTime is cast to uint and formatted as year-month-day hour:minute:second.
                m_info[(int)EChatInfoType.Time] = (NetTime.ToDateTime((uint) miMsg.sentTime)).ToString("yyyy-MM-dd HH:mm:ss");
                m_info[(int)EChatInfoType.Info] = miExtraMsg.Info;
                m_info[(int)EChatInfoType.Level] = miExtraMsg.Level;
                m_info[(int)EChatInfoType.Vip] = miExtraMsg.Vip;
                m_info[(int)EChatInfoType.LoudSpeaker] = miExtraMsg.LoudSpeaker;
                _eChatType = miExtraMsg.chatType;
                break;
            }
        }

        // to and from must be numeric, since ulong.Parse throws otherwise. When to is the local
        // player, from becomes the talk id.
        _ulTalkId =  ulong.Parse(miMsg.to);
        if (_ulTalkId == ModelManager.GetModel<PlayerAttriModel>().GetPlayerId())
        {
        	_ulTalkId = ulong.Parse(miMsg.from);
        }
        _uOwenerId = ulong.Parse(miMsg.from);
        
        return true;
    }

    public bool InitFromMiMsg(eMsgChannelType msgChannel, MiMessage miMsg, MiLinkExtraMsg miExtraMsg)
    {
        // The result is not checked; this overload returns true on every path that completes.
        UpdateFromMisMsg(msgChannel, miMsg, miExtraMsg);
      
        if (ConfigData.isMilink)
        {
            if (!CreateDBData(_ulId))
            {
                return false;
            }
        }
        else
        {
            if (!CreateDBData(_ulId + (ulong)_eChatType * 100000))
            {
                return false;
            }
        }
        Singleton<DBManger>.Instance.TimingDB();

        return true;
    }
}
