/*
 * Runs a three-channel chat popup (world, room, private) that sends text and voice messages and
 * plays voice clips in turn. CreateComponent wires the UI children once. OnShow then selects a
 * tab, and that toggle's change runs OnTab_Click, which sets _eChatType and _preView; every later
 * send, id lookup and refresh reads these two fields. Text flows from SendMessage through
 * validation and filtering to OnSendMsg, either after server approval or directly. Voice flows
 * from mic press and drag handlers through the SDK record start, stop or cancel to the
 * record-finished broadcast in ProcessEvent, which calls Send_Audio. World chat is gated by player
 * level, ban state and a cooldown kept in the chat model, while music and sound effects are muted
 * during recording and restored according to player prefs.
 */
using MiMsgSDK;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIChatPanel : UIPopBase
{
    /// <summary>
    /// Each of these arrays holds one entry per element of _arrType, in the same order, so index i
    /// in both refers to the same channel tab.
    /// </summary>
    private UIToggle[] _arrToggle;
    private UIScrollText[] _arrText;
    private UIInput _input;
    private UIScrollText _text_send;
    private UIScrollBar _scrollBar;
    private GameObject _obj_input;
    private GameObject _obj_inputMask;
    private UIScrollText _text_bigSpeakerNum;
    private UIScrollText _text_smallSpeakerNum;
    private GameObject _obj_pressMic;
    private UIButton _Btn_pressMic;

    private GameObject _obj_mic;
    private GameObject _obj_micTimeTip;
    private UIScrollText _text_timeTip;
    private UIChatSpeakerFrame _speaker;
    private UIChatWorldPack _worldTalk;
    private UIChatWorldPack _roomTalk;
    private UIChatP2PPack _P2PTalk;
    /// <summary>
    /// Pack of the currently shown tab. Only OnTab_Click assigns it, and Refresh, ProcessEvent and
    /// the server response callbacks call Refresh on it, so it is null until some tab has been
    /// selected.
    /// </summary>
    private UIChatPackBase _preView;
    /// <summary>
    /// Current channel. EChatType.Max is used as "no tab chosen yet". It selects the target id in
    /// GetID, the SDK channel in Send_Message and Send_Audio, and whether CheckChatState applies
    /// the world checks.
    /// </summary>
    private EChatType _eChatType;
    private GameChatModel _chatModel;
    private GameChatControl _chatControl;
    private PlayerAttriModel _attriModel;
    private RoomManagerModel _roomModel;
    private UIPanel _panel;
    /// <summary>
    /// Queue of voice clips. The head is the clip currently playing, and it is removed only when
    /// the SDK posts a play-end broadcast.
    /// </summary>
    private Queue<AudioPlayInfo> _audioPlay;
    /// <summary>
    /// One queued voice clip, with callbacks run when it starts and when it finishes, so the caller
    /// can update its play button.
    /// </summary>
    public class AudioPlayInfo
    {
        public string url;
        public Action OnBegin;
        public Action OnEnd;
        /// <summary>
        /// Play does not invoke OnBegin itself; the queue-advance code in ProcessEvent calls
        /// OnBegin first and then Play.
        /// </summary>
        public void Play()
        {
            Singleton<MiMsgSdkMgr>.Instance.AudioPlay(url);
        }
    }

    /// <summary>
    /// Maps tab index to channel: Tab_0 is world, Tab_1 is room and Tab_2 is single. GetIndex
    /// searches this array, and CreateComponent builds one toggle per entry.
    /// </summary>
    private EChatType[] _arrType = new EChatType[] { EChatType.World, EChatType.Room, EChatType.Single };
    private int worldLevelLimited = 10; // 世界频道 解锁玩家等级 10级

    private bool _bIsCancelRecord; // 是否取消发送语音（按住按钮滑动太多距离及发送几乎无声音的记录）
    private bool _bIsRecordPressed; // 记录鼠标左键是否按下
    private bool _bIsInRoom; // 是否在房间内
    /// <summary>
    /// Filtered text kept between SendMessage and OnSendMsg. OnSendMsg may run later inside a
    /// network callback, so it reads whatever this field holds at that time.
    /// </summary>
    private string _sCheckContent = null;
    /// <summary>
    /// Seconds left in the current recording. OnUpdate counts it down from 10, and every stop or
    /// cancel path resets it to 10.
    /// </summary>
    private float _fRecordTime = 10f;
    public bool BIsRecordIndg { get { return _bIsRecording; } }

    private UISprite _icon_reddot;
    private bool _bisFirst = true;
    private UICamera _curCamera;

    /// <summary>
    /// Minimum drag delta magnitude that OnMicCancel treats as a cancel gesture.
    /// </summary>
    public float distance = 5f;
    private GameObject goTab9;
    /// <summary>
    /// True from mic press until stop or cancel. While it is set, OnClicked and OnTab_Click ignore
    /// input and OnUpdate runs the countdown.
    /// </summary>
    private bool _bIsRecording = false;

    protected override void CreateComponent()
    {
        base.CreateComponent();

        _chatModel = ModelManager.GetModel<GameChatModel>();
        _chatControl = ControlManager.GetControl<GameChatControl>();
        _attriModel = ModelManager.GetModel<PlayerAttriModel>();
        _roomModel = ModelManager.GetModel<RoomManagerModel>();

        GarageShowType = EGarageShowType.EGarageShowType_EnterShow;
        // Both arrays are sized 3 to match _arrType. Each Tab_i toggle reports every value change
        // to OnTab_Click.
        _arrToggle = new UIToggle[3];
        _arrText = new UIScrollText[3];
        for (int i = 0; i < _arrType.Length; i++)
        {
            _arrToggle[i] = UIUtils.FindComponentByChild<UIToggle>(transform, "adapter/frame/top/Tab/Tab_" + i);
            _arrToggle[i].onChange.Add(new EventDelegate(OnTab_Click));
            _arrText[i] = UIUtils.FindComponentByChild<UIScrollText>(transform, "adapter/frame/top/Tab/Tab_" + i + "/text");
        }

        _input = UIUtils.FindComponentByChild<UIInput>(transform, "adapter/frame/top/send/input");
        // This 46-character input limit matches the length check in SendMessage.
        _input.characterLimit = 46;
        _text_send = UIUtils.FindComponentByChild<UIScrollText>(transform, "adapter/frame/top/send/Btn_send/text");
        _scrollBar = UIUtils.FindComponentByChild<UIScrollBar>(transform, "adapter/frame/scroll_bar");

        _obj_input = UIUtils.FindGameObectByChild(transform, "adapter/frame/top/send");
        _obj_inputMask = UIUtils.FindGameObectByChild(transform, "adapter/frame/top/send/input/icon_input");
        UIUtils.SetActive(_obj_inputMask, false);

        _text_bigSpeakerNum = UIUtils.FindComponentByChild<UIScrollText>(transform, "adapter/frame/top/send/Btn_bigSpeaker/text");
        _text_smallSpeakerNum = UIUtils.FindComponentByChild<UIScrollText>(transform, "adapter/frame/top/send/Btn_smallSpeaker/text");

        _obj_pressMic = UIUtils.FindGameObectByChild(transform, "adapter/frame/top/send/Btn_pressMic");
        _Btn_pressMic = UIUtils.FindComponentByChild<UIButton>(transform, "adapter/frame/top/send/Btn_pressMic");
        UIUtils.SetActive(_obj_pressMic, false);

        _obj_mic = UIUtils.FindGameObectByChild(transform, "adapter/frame/top/send/Btn_mic");
        // Pressing and releasing the mic goes to OnMicPress, and dragging on it goes to
        // OnMicCancel, which can cancel the recording.
        UIEventListener.Get(_obj_mic).onPress += OnMicPress;
        UIEventListener.Get(_obj_mic).onDrag += OnMicCancel;
        _obj_micTimeTip = UIUtils.FindGameObectByChild(transform, "adapter/frame/MicTimeTip");

        _text_timeTip = UIUtils.FindComponentByChild<UIScrollText>(transform, "adapter/frame/MicTimeTip/text_time");

        // The speaker popup stays hidden until the big or small speaker button opens it in the
        // matching mode.
        _speaker = new UIChatSpeakerFrame(UIUtils.FindGameObectByChild(transform, "adapter/frame/SpeakerPop").transform);
        _speaker.Hide();

        _worldTalk = new UIChatWorldPack(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/world"));
        // The room pack is stored in a UIChatWorldPack field but built as UIChatCarTeam.
        _roomTalk = new UIChatCarTeam(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/room"));
        _P2PTalk = new UIChatP2PPack(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/p2p"));

        // All three packs start hidden; OnTab_Click shows exactly one of them.
        UIUtils.SetActive(_P2PTalk.gameObject, false);
        UIUtils.SetActive(_worldTalk.gameObject, false);
        UIUtils.SetActive(_roomTalk.gameObject, false);

        _panel = transform.GetComponent<UIPanel>();
        _eChatType = EChatType.Max;
        // The world cooldown interval comes from the constant table and replaces the field
        // initializer of 10.
        _fWorldChatInterval = (uint)TableInit.ConstantData.GetIntConstantById(EConstant_ID.ChatInterval);

        _bIsCancelRecord = false;
        _bIsRecordPressed = false;
        _bIsInRoom = false;

        _icon_reddot = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/frame/top/Tab/Tab_2/icon_reddot");
        goTab9 = UIUtils.FindGameObectByChild(transform, "adapter/frame/top/Tab/Tab_9");
        UIUtils.SetActive(_icon_reddot, false);
        _bisFirst = true;
        _audioPlay = new Queue<AudioPlayInfo>();

        _curCamera = UIUtils.FindComponentByChild<UICamera>(transform.parent, "UIRootCamera");

        // Tab_9 is shown only when Utils.IsIPhoneX returns true.
        if (Utils.IsIPhoneX())
        {
            UIUtils.SetActive(goTab9, true);
        }
        else
        {
            UIUtils.SetActive(goTab9, false);
        }

        // The mic button is visible only when ConfigData.isMilink is set, which matches the early
        // returns in OnMicPress and OnMicCancel.
        UIUtils.SetActive(_obj_mic, ConfigData.isMilink);
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        if (_arrToggle != null)
        {
            for (int i = 0; i < _arrToggle.Length; i++)
            {
                _arrToggle[i] = null;
            }
            _arrToggle = null;
        }
        if (_arrText != null)
        {
            for (int i = 0; i < _arrText.Length; i++)
            {
                _arrText[i] = null;
            }
            _arrText = null;
        }
        _input = null;
        _text_send = null;
        _scrollBar = null;
        _worldTalk.ClearDataComponent();
        _worldTalk = null;
        _roomTalk.ClearDataComponent();
        _roomTalk = null;
        _P2PTalk.ClearDataComponent();
        _P2PTalk = null;
        _preView = null;
        _chatModel = null;
        _chatControl = null;
        _attriModel = null;
        _roomModel = null;
        _text_bigSpeakerNum = null;
        _text_smallSpeakerNum = null;
        _obj_pressMic = null;
        _Btn_pressMic = null;
        _speaker = null;
        _audioPlay = null;
        _curCamera = null;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // args[0] gives the starting channel and args[1] an optional friend for private chat.
        if (args.Length > 0)
        {
            _eChatType = (EChatType)args[0];
            if (_eChatType == EChatType.Room)
            {
                // This is the only place _bIsInRoom becomes true, and OnHide clears it. The room
                // tab therefore opens only when the panel was shown with EChatType.Room.
                _bIsInRoom = true;
            }
        }

        if (args.Length > 1)
        {
            // The value is cast with as, so an argument that is not a GameFriend is passed as
            // null.
            _P2PTalk.SetSelectFriend(args[1] as GameFriend);
        }

        // Setting a toggle's value fires its onChange, which runs OnTab_Click to show the pack and
        // set _preView. Without a given type the world tab is chosen.
        if (_eChatType != EChatType.Max)
        {
            _arrToggle[GetIndex(_eChatType)].value = true;
        }
        else
        {
            _arrToggle[0].value = true;
        }

        SetScrollText(_panel);
        // The placeholder is set after the tab switch, so it replaces any text that
        // SetObjInputState chose during OnTab_Click.
        _input.defaultText = Language.ValueForKey("ChatPanel_tip_inputDefaultText");

        _bisFirst = false;
        ResetRedDot();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // EventType_Chat reaches ProcessEvent only while the panel is enabled; OnDisable removes
        // the registration.
        EventManager.RegisterEvent(eEventDefine.EventType_Chat, this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.UnRegisterEvent(eEventDefine.EventType_Chat, this);
    }

    protected override void OnHide()
    {
        base.OnHide();
        _bIsInRoom = false;
        if (ConfigData.isMilink)
        {
            StopAudio();
            if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.MusicOpen))
            {
                Singleton<SoundManager>.Instance.SetMusicVolume(1f);
            }
            if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.MusicEffOpen))
            {
                Singleton<SoundManager>.Instance.SetSFXVolume(1f);
            }

        }
    }

    protected override void OnClicked(GameObject go)
    {
        // All clicks are ignored while recording, so a send or popup cannot interrupt a voice
        // capture.
        if (_bIsRecording)
        {
            return;
        }
        base.OnClicked(go);
        // Dispatch is by GameObject name, so these strings must match the button names in the
        // panel hierarchy exactly.
        switch (go.name)
        {
            case "Btn_send":
                // SendMessage does not call CheckChatState itself; the check is made here before
                // sending.
                if (CheckChatState())
                {
                    SendMessage();
                }
                break;
            case "Btn_emoji":
                OpenEmoji();
                break;
            case "Btn_bigSpeaker":
                OpenBigSpeaker();
                break;
            case "Btn_smallSpeaker":
                OpenSmallSpeaker();
                break;
            case "Btn_cancelSpeaker":
                _speaker.Hide();
                break;
            case "Btn_confirmSend":
                _speaker.Send();
                break;
            case "Btn_input":
                if (CheckChatState())
                {
                    // The input is focused only when chatting is allowed, so a player who fails
                    // the world checks gets a warning instead of the keyboard.
                    UICamera.selectedObject = _input.gameObject;
                }
                break;
            default:
                break;
        }
    }

    private bool CheckChatState()
    {
        // Only the world channel is checked; room and single always return true. The checks run in
        // order, and the first one that fails shows its own warning.
        if (_eChatType == EChatType.World)
        {
            if (_attriModel == null)
            {
                UIPublicManager.OpenDialogWarnText(Language.ValueForKey("ChatBannedTip"));
                return false;
            }
            if (_attriModel.GetPlayerGrade() < worldLevelLimited)
            {
                UIPublicManager.OpenDialogWarnText(Language.ValueForKey("ChatPanel_tip_FuncNotOpen"));
                return false;
            }
            int isBan = _attriModel.m_baseInfo.ChatState;
            // ChatState is -1 for an open-ended ban or otherwise a time limit. For example, with
            // ChatState 5000, net time 4990 is blocked and 5001 is allowed.
            if (isBan == -1 || NetTime.uNetTime <= isBan)//封禁中
            {
                UIPublicManager.OpenDialogWarnText(_attriModel.m_baseInfo.ChatStateTips);
                return false;
            }
            // _uiWorldTime is the earliest net time at which the next world message may be sent.
            if (_chatModel._uiWorldTime > NetTime.uNetTime)
            {
                UIPublicManager.OpenDialogWarnText(Language.ValueForKey("ChatPanel_tip_worldWarn"));
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 录音按钮事件
    /// </summary>
    private void OnMicPress(GameObject go, bool state)
    {
        // Called with state true on press and false on release. If the SDK flag, function lock or
        // chat checks fail, the method returns before anything changes, including
        // _bIsRecordPressed.
        if (!ConfigData.isMilink)
        {
            return;
        }
        CAppLogPrint.DebugFormat("按住录音按钮：{0}", go.name);
        if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.ChatModel))
        {
            UIPublicManager.OpenDialogWarnText(Language.ValueForKey("UILockedTip19"));
            return;
        }

        if (!CheckChatState()) return;
        // On press it shows the countdown tip, marks recording and mutes audio before starting the
        // SDK recording.
        if (state)
        {

            UIUtils.SetActive(_obj_micTimeTip, true);
            _bIsRecording = true;
            OnRecordStart();
        }
        else //鼠标没按下,但进入(当录音不发送时,可能会由于进入时间短造成录音文件没有找到的情况)
        {
            CAppLogPrint.DebugFormat("_bIscancelRecord:{0},bIsRecording:{1}", _bIsCancelRecord, _bIsRecording);
            // A release sends only if no drag cancelled the recording and it is still running. If
            // OnUpdate already stopped it, _bIsRecording is false and nothing happens twice. The
            // clip itself is sent later, when ProcessEvent receives the record-finished broadcast.
            if (!_bIsCancelRecord && _bIsRecording)
            {//正常松开
                UIUtils.SetActive(_obj_micTimeTip, false);
                CAppLogPrint.InfoFormat("_________________________");
                OnRecordStop();
                if (_eChatType == EChatType.World)
                {
                    // The world cooldown starts on release, before the server has approved the
                    // clip.
                    _chatModel._uiWorldTime = NetTime.uNetTime + _fWorldChatInterval;
                }
                _bIsRecording = false;
                _fRecordTime = 10f;
            }

        }

        // OnMicCancel ignores drags unless this flag shows the button is held down.
        _bIsRecordPressed = state;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (_bIsRecording)
        {
            // The tip shows the truncated value, so 9.99 seconds reads as 9.
            _fRecordTime -= Time.deltaTime;
            _text_timeTip.text = Language.ValueForKey("[FDC973]倒计时[-][A8BBCB]{0}[-][FDC973]秒[-]", (int)_fRecordTime);
            // Checks which collider is under the pointer each frame, so moving off the mic counts
            // as letting go.
            GameObject current_go = UICamera.Raycast(Input.mousePosition) ? UICamera.lastHit.collider.gameObject : null;

            // Recording stops when time runs out or the pointer leaves the mic. The cancel flag is
            // cleared, so the record-finished broadcast still sends the clip; holding the mic for
            // 10 seconds therefore sends a clip of about 10 seconds on its own.
            if (_fRecordTime < 0f || current_go == null || current_go != _obj_mic)
            {
                // 松开或者取消
                _bIsRecording = false;
                _fRecordTime = 10;
                UIUtils.SetActive(_obj_micTimeTip, false);
                OnRecordStop();
                _bIsCancelRecord = false;
                _Btn_pressMic.enabled = false;
            }
        }
        // The send label shows the cooldown remaining. For example, with _uiWorldTime 1010 and net
        // time 1004 it shows 6. _bIsWorldChatOK makes the normal label return once instead of
        // being rewritten every frame.
        if (_chatModel._uiWorldTime > NetTime.uNetTime && _eChatType == EChatType.World)
        {
            _bIsWorldChatOK = false;
            _text_send.text = Language.ValueForKey("ChatPanel_tip_sendTCount", _chatModel._uiWorldTime - NetTime.uNetTime);
        }
        else if (!_bIsWorldChatOK)
        {
            _text_send.text = Language.ValueForKey("ChatPanel_tip_send");
            _bIsWorldChatOK = true;
        }
    }
    UInt32 _fWorldChatInterval = 10;
    bool _bIsWorldChatOK = true;

    /// <summary>
    /// 取消录音事件
    /// </summary>
    private void OnMicCancel(GameObject go, Vector2 delta)
    {
        // Handles dragging on the mic. It acts only while the button is held, no cancel is
        // pending, and the drag delta magnitude is at least distance. With distance 5, a delta of
        // (3,4) has magnitude 5 and cancels, while (3,3), about 4.24, does not.
        if (!ConfigData.isMilink)
        {
            return;
        }
        CAppLogPrint.InfoFormat(delta.magnitude.ToString());
        if (!_bIsRecordPressed)
        {
            return;
        }
        if (_bIsCancelRecord)
        {
            return;
        }
        if (delta.magnitude < distance)
        {
            return;
        }
        CAppLogPrint.ErrorFormat("UIChatPanel-------------->取消录音");
        // The cancel flag is set before the recording stops so that the later record-finished
        // broadcast drops the clip. Clearing _bIsRecording keeps OnUpdate and the release branch
        // of OnMicPress from stopping it again.
        _bIsCancelRecord = true;
        _bIsRecording = false;
        _fRecordTime = 10f;
        UIUtils.SetActive(_obj_micTimeTip, false);
        OnRecordCancel();
    }

    private void SwitchPressMicButton()
    {
        // The two objects are made exclusive based on the input's current visibility. A visible
        // input keeps the press-mic hidden, and a hidden input shows the press-mic and keeps
        // itself hidden.
        _obj_pressMic.SetActive(!_input.gameObject.activeSelf);
        _input.gameObject.SetActive(!_obj_pressMic.activeSelf);
    }

    private void OpenEmoji()
    {
        // Shows a fixed warning dialog and opens nothing.
        UIPublicManager.OpenDialogWarnText("暂未开发");
    }

    private void OpenBigSpeaker()
    {
        // The speaker frame opens in big or small mode, and its confirm and cancel buttons come
        // back through OnClicked.
        _speaker.Show(EChatSpeakerType.BigSpeaker);
    }

    private void OpenSmallSpeaker()
    {
        _speaker.Show(EChatSpeakerType.SmallSpeaker);
    }

    public void SendMessage()
    {
        // Checks run in order: function unlocked, non-blank text, at most 46 characters after
        // trimming, then text still non-empty after filtering.
        if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.ChatModel))
        {
            UIPublicManager.OpenDialogWarnText(Language.ValueForKey("UILockedTip19"));
            return;
        }

        if (string.IsNullOrEmpty(_input.value.Trim()))
        {
            UIPublicManager.OpenDialogWarnText(Language.ValueForKey("ChatPanel_tip_noContent"));
            return;
        }
        string content = _input.value.Trim();

        CAppLogPrint.InfoFormat("____________>sendmessage : {0}", content);
        if (content.Length > 46)
        {
            UIPublicManager.OpenDialogWarnText(Language.ValueForKey("ChatPanel_tip_moreLength"));
            return;
        }

        // After the word filter, any surrogate code units are removed, which strips characters
        // outside the Basic Multilingual Plane such as most emoji. If nothing is left, the input
        // is cleared and a warning is shown.
        _sCheckContent = WordFilter.doFilter(content);
        _sCheckContent = Regex.Replace(_sCheckContent, @"\p{Cs}", string.Empty);
        if (string.IsNullOrEmpty(_sCheckContent))
        {
            UIPublicManager.OpenDialogWarnText(Language.ValueForKey("ChatPanel_tip_noContent"));
            _input.value = string.Empty;
            return;
        }

        ulong id = 0;
        id = GetID();

        // A zero id blocks only private chat; world and room go on to send even with id 0.
        if (id == 0 && _eChatType == EChatType.Single)
        {//好友聊天时判断有没有选择好友
            UIPublicManager.OpenDialogWarnText(Language.ValueForKey("ChatPanel_tip_haventSelectFriend"));
        }
        else
        {
            // With ConfigData.isMilink the server approves the message first and OnSendMsg runs
            // only on success. Otherwise OnSendMsg runs at once and sends through the chat
            // control.
            if (ConfigData.isMilink)
            {
                _chatControl.RequestSendChat(id, _eChatType, (response) => 
                {
                    GlobalUI.OnNetCall(response, OnSendMsg);
                });             
            }
            else
            {
                OnSendMsg();
            }
        }
    }

    private ulong GetID()
    {
        // World uses the stored GameChannel preference, defaulting to 0. Single uses the selected
        // friend's id. Room uses the host room id, offset by 100000 when ConfigData.isMilink is
        // set; for example, room 42 becomes 100042, or stays 42 without the flag. Any missing
        // friend or room gives 0.
        ulong id = 0;
        switch (_eChatType)
        {
            case EChatType.World:
                id = (ulong)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel, 0);
                break;
            case EChatType.Single:
                if (_P2PTalk._curFriend != null)
                {
                    id = _P2PTalk._curFriend._ulId;
                }
                break;
            case EChatType.Room:
                if (_bIsInRoom && _roomModel.hostRoom != null)
                {
                    if (ConfigData.isMilink)
                    {
                        id = (ulong)_roomModel.hostRoom.roomId + 100000;
                    }
                    else
                    {
                        id = (ulong)_roomModel.hostRoom.roomId;
                    }
                }
                break;
        }
        return id;
    }

    private void OnSendMsg()
    {
        // Sends the text stored in _sCheckContent. A world send restarts the cooldown before the
        // message goes out.
        CAppLogPrint.InfoFormat("后端验证结果成功，可以发送消息");
        if (_eChatType == EChatType.World)
        {
            _chatModel._uiWorldTime = NetTime.uNetTime + _fWorldChatInterval;
        }
        if (ConfigData.isMilink)
        {
            // With the SDK, the text is delivered by Send_Message; otherwise the chat control
            // sends a group or P2P talk and refreshes the active pack on response.
            Send_Message(_sCheckContent);
        }
        else
        {
            if (_eChatType != EChatType.Single)
            {
                _chatControl.SendGroupTalk(_eChatType, _sCheckContent, GetID(),
                 (response) =>
                 {
                     GlobalUI.OnNetCall(response, _preView.Refresh);
                 }
                );
            }
            else
            {
                if (_P2PTalk._curFriend == null)
                {
                    UIPublicManager.OpenDialogWarnText(Language.ValueForKey("ChatPanel_tip_haventSelectFriend"));
                    // This early return skips the input clear below, so the typed text stays when
                    // no friend is selected.
                    return;
                }
                _chatControl.SendP2PTalk(_sCheckContent, _P2PTalk._curFriend.GetFriendInfo(EFriendInfoType.Name), _P2PTalk._curFriend._ulId,
                     (response) =>
                     {
                         GlobalUI.OnNetCall(response, _preView.Refresh);
                     }
                );
            }
        }
        _input.value = string.Empty;
    }

    public void SetObjInputState(bool state, bool bisCheckFunc = false)
    {
        // With state false the mask is shown and the input disabled. bisCheckFunc chooses between
        // the locked-function placeholder and a blank one.
        UIUtils.SetActive(_obj_inputMask, !state);
        if (!state)
        {
            _input.defaultText = bisCheckFunc ? Language.ValueForKey("ChatPanel_tip_FuncNotOpen") : string.Empty;
        }
        else
        {
            _input.defaultText = Language.ValueForKey("ChatPanel_tip_inputDefaultText");
        }
        _input.enabled = state;
    }

    #region temp

    private void OnTab_Click()
    {
        // Runs on every toggle value change, both on and off, but acts only for the toggle that
        // was switched on.
        if (_bIsRecording)
        {
            return;
        }
        UIToggle t = UIToggle.current;
        if (t.value)
        {
            // The room tab is refused outside a room, and the toggle of the current channel is
            // switched back on. When no channel is set yet, GetIndex returns 0, so the world tab
            // is chosen.
            if (t.name == "Tab_1" && !_bIsInRoom)
            {
                UIPublicManager.OpenDialogWarnText(Language.ValueForKey("ChatPanel_tip_notInRoom"));
                _arrToggle[GetIndex(_eChatType)].value = true;
                return;
            }
            // Playback stops on each switch, and all packs are hidden before one is shown, so
            // exactly one pack is visible.
            StopAudio();
            UIUtils.SetActive(_P2PTalk.gameObject, false);
            UIUtils.SetActive(_worldTalk.gameObject, false);
            UIUtils.SetActive(_roomTalk.gameObject, false);

            switch (t.name)
            {
                case "Tab_0":
                    _eChatType = _arrType[0];
                    _worldTalk.Show(_eChatType);
                    _preView = _worldTalk;
                    UIUtils.SetActive(_worldTalk.gameObject, true);
                    // World input is enabled only at grade 10 or above. The true argument makes a
                    // disabled input show the locked-function placeholder.
                    SetObjInputState(_attriModel.GetPlayerGrade() >= worldLevelLimited, true);
                    break;
                case "Tab_1":
                    _eChatType = _arrType[1];
                    // The room pack is activated here, like the other two tabs.
                    _roomTalk.Show(_eChatType);
                    _preView = _roomTalk;
                    UIUtils.SetActive(_roomTalk.gameObject, true);
                    SetObjInputState(true, false);
                    break;
                case "Tab_2":
                    _eChatType = _arrType[2];
                    _P2PTalk.Show(_eChatType);
                    _preView = _P2PTalk;
                    UIUtils.SetActive(_P2PTalk.gameObject, true);
                    SetObjInputState(true, false);
                    break;
                default:
                    break;
            }
        }
    }

    public void ReLoad()
    {
        // Only the private channel is re-shown; world and room do nothing here.
        switch (_eChatType)
        {
            case EChatType.World:
                break;
            case EChatType.Single:
                _P2PTalk.Show(_eChatType);
                break;
            case EChatType.Room:
                break;
            default:
                break;
        }
    }
    public void ShowPvPFriend()
    {
        // Re-shows the P2P pack whatever tab is currently active.
        _P2PTalk.Show(EChatType.Single);
    }

    public void Refresh()
    {
        // Skipped while no channel is chosen, because _preView is unset until OnTab_Click runs.
        if (_eChatType != EChatType.Max)
        {
            _preView.Refresh();
            ResetRedDot();
        }
    }

    public void ResetRedDot()
    {
        // The chat model recomputes its pending news first, then GlobalUI shows or hides the red
        // dot on Tab_2 from that state.
        _chatModel.CheckFuncNews();
        GlobalUI.CheckFuncNewsState(EFuncOpen.ChatModel, _icon_reddot, null);
    }

    #endregion temp

    #region Support

    private void SetScrollText(UIPanel panel)
    {
        // The labels are drawn two depth levels above the panel, so a panel at depth 5 puts them
        // at 7. The texts are set even when panel is null.
        if (panel != null)
        {
            _arrText[0].SetDepth(panel.depth + 2);
            _arrText[1].SetDepth(panel.depth + 2);
            _arrText[2].SetDepth(panel.depth + 2);
            _text_send.SetDepth(panel.depth + 2);
        }

        _arrText[0].text = Language.ValueForKey("ChatPanel_tip_world");
        _arrText[1].text = Language.ValueForKey("ChatPanel_tip_room");
        _arrText[2].text = Language.ValueForKey("ChatPanel_tip_privateChat");
        _text_send.text = Language.ValueForKey("ChatPanel_tip_send");
    }

    private void Send_Message(string content, EChatPropType propType = EChatPropType.None)
    {
        // Maps channel to SDK channel: Single goes to CHANNEL_USER, Room to CHANNEL_GROUP and
        // World to CHANNEL_ROOM. Each message goes from the player id to the GetID target, and
        // other channel types send nothing.
        PlayerAttriModel model = ModelManager.GetModel<PlayerAttriModel>();
        TextBody body = Singleton<MiMsgSdkMgr>.Instance.GetTextBody(content, _eChatType, propType);
        switch (_eChatType)
        {
            case EChatType.Single:
                if (_P2PTalk._curFriend == null)
                {
                    UIPublicManager.OpenDialogWarnText(Language.ValueForKey("ChatPanel_tip_haventSelectFriend"));
                    return;
                }
                MiMessage singleMessage = Singleton<MiMsgSdkMgr>.Instance.genMessage(model.m_baseInfo._playerId.ToString(), GetID().ToString()
                               , body, (int)EMiMessageType.MSG_TYPE_TEXT);
                Singleton<MiMsgSdkMgr>.Instance.SendMessage(MiMsgSDK.eMsgChannelType.CHANNEL_USER, singleMessage);
                break;
            case EChatType.Room:
                MiMessage roomMessage = Singleton<MiMsgSdkMgr>.Instance.genMessage(model.m_baseInfo._playerId.ToString(), GetID().ToString()
                               , body, (int)EMiMessageType.MSG_TYPE_TEXT);
                Singleton<MiMsgSdkMgr>.Instance.SendMessage(MiMsgSDK.eMsgChannelType.CHANNEL_GROUP, roomMessage);
                break;
            case EChatType.World:
                MiMessage worldMessage = Singleton<MiMsgSdkMgr>.Instance.genMessage(model.m_baseInfo._playerId.ToString(), GetID().ToString()
                       , body, (int)EMiMessageType.MSG_TYPE_TEXT);
                Singleton<MiMsgSdkMgr>.Instance.SendMessage(MiMsgSDK.eMsgChannelType.CHANNEL_ROOM, worldMessage);
                break;
            default:
                break;
        }
    }

    private void Send_Audio(string url, long length, EChatPropType propType = EChatPropType.None)
    {
        // Called after a recording finishes. The clip goes to the same channel mapping as
        // Send_Message, but the server approval request comes here, and the SDK send runs only in
        // its success callback. For any other channel type msg stays null and nothing is requested
        // or sent.
        CAppLogPrint.InfoFormat("MiMsgSDK---> 发送音频，url:{0}, length:{1}, 当前客户端链接状态：{2}", url, length, Singleton<MiMsgSdkMgr>.Instance.status);
        PlayerAttriModel model = ModelManager.GetModel<PlayerAttriModel>();
        AudioBody body = Singleton<MiMsgSdkMgr>.Instance.GetAudioBody(url, length, _eChatType, propType);
        MiMessage msg = null;
        MiMsgSDK.eMsgChannelType type = MiMsgSDK.eMsgChannelType.CHANNEL_UNKNOWN;
        switch (_eChatType)
        {
            case EChatType.Single:
                if (_P2PTalk._curFriend == null)
                {
                    UIPublicManager.OpenDialogWarnText(Language.ValueForKey("ChatPanel_tip_haventSelectFriend"));
                    return;
                }
                msg = Singleton<MiMsgSdkMgr>.Instance.genMessage(model.m_baseInfo._playerId.ToString(),
                    _P2PTalk._curFriend._ulId.ToString(), body, (int)EMiMessageType.MSG_TYPE_AUDIO);
                type = MiMsgSDK.eMsgChannelType.CHANNEL_USER;
                break;
            case EChatType.Room:
                msg = Singleton<MiMsgSdkMgr>.Instance.genMessage(model.m_baseInfo._playerId.ToString(), GetID().ToString(), body,
                    (int)EMiMessageType.MSG_TYPE_AUDIO);
                type = MiMsgSDK.eMsgChannelType.CHANNEL_GROUP;
                break;
            case EChatType.World:
                msg = Singleton<MiMsgSdkMgr>.Instance.genMessage(model.m_baseInfo._playerId.ToString(), GetID().ToString(), body,
                    (int)EMiMessageType.MSG_TYPE_AUDIO);
                type = MiMsgSDK.eMsgChannelType.CHANNEL_ROOM;
                break;
            default:
                break;
        }


        if (msg != null)
        {
            _chatControl.RequestSendChat(GetID(), _eChatType, (respose) => 
            {
                GlobalUI.OnNetCall(respose, () => 
                {
                    Singleton<MiMsgSdkMgr>.Instance.SendMessage(type, msg);
                });
            });
        }
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        // Handles SDK broadcasts and chat events. Most SDK cases only log; the ones that act
        // refresh the view, send or drop a recording, or advance the playback queue.
        PlayerAttriModel model = ModelManager.GetModel<PlayerAttriModel>();

        switch (evt)
        {
            case eEventDefine.EventType_MiLinkBroadcast:
                MiLinkBroadCast r = param as MiLinkBroadCast;
                if (r.BroadCastType == eMiLinkBroadCastType.MILINK_MsgReceiveMessage)
                {
                    CAppLogPrint.InfoFormat("UIChatPanel---->收到消息，刷新界面显示消息");
                    // Incoming messages refresh the active pack and the red dot.
                    Refresh();
                }
                else if (r.BroadCastType == eMiLinkBroadCastType.MILINK_MsgDataSendResponse)
                {
                    CAppLogPrint.InfoFormat("UIChatPanel---->发出消息，刷新界面显示消息");
                    Refresh();

                    // The refresh happens before the result is checked, so the list updates either
                    // way. A nonzero retCode logs the message and shows a network error dialog.
                    MiLinkMsgDataSendResponseItem mmdsri = r.CallBackData as MiLinkMsgDataSendResponseItem;
                    MiMsgSDK.eMsgChannelType cTtype = (MiMsgSDK.eMsgChannelType)mmdsri.channel;
                    RetValue retValue = mmdsri.retValue;
                    MiMessage msg = mmdsri.message;

                    if (retValue.retCode == 0)
                    {
                        MiLinkMsgReceiveMessageItem item = new MiLinkMsgReceiveMessageItem();
                        item.channel = (int)cTtype;
                        item.message = msg;
                    }
                    else
                    {
                        CAppLogPrint.ErrorFormat("发送消息失败:{0}", retValue.retMsg);
                        UIPublicManager.OpenDialogWarnText(Language.ValueForKey("ChatPanel_tip_netError"));
                    }
                }
                else if (r.BroadCastType == eMiLinkBroadCastType.MILINK_MsgReceiveOldUserMessage)
                {
                    CAppLogPrint.InfoFormat("UIChatPanel---->收到单人历史消息，刷新界面显示消息");
                    Refresh();
                }
                else if (r.BroadCastType == eMiLinkBroadCastType.MILINK_MsgReceiveOldGroupMessage)
                {
                    CAppLogPrint.InfoFormat("UIChatPanel---->收到群组历史消息，刷新界面显示消息");
                    Refresh();
                }
                else if (r.BroadCastType == eMiLinkBroadCastType.MILINK_MsgConnectionStateChanged)
                {
                    CAppLogPrint.InfoFormat("UIChatPanel---->SDK连接状态发生改变");
                }
                else if (r.BroadCastType == eMiLinkBroadCastType.MILINK_AudioOnRecordFinished)
                {
                    MiLinkAudioOnRecordFinishedItem malrfi = r.CallBackData as MiLinkAudioOnRecordFinishedItem;
                    // A cancelled recording's finished event is dropped once, and the flag is
                    // cleared so the next recording sends normally.
                    if (_bIsCancelRecord)
                    {
                        CAppLogPrint.InfoFormat("MiMsgSDK---> 取消录音完成...,录音时间：   {0}", malrfi.length);
                        _bIsCancelRecord = false;
                        return;
                    }
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 录音完成，发送录音...,录音时  间：{0}", malrfi.length);
                    // The local file path and length from the SDK become the audio message.
                    Send_Audio(malrfi.localPath, malrfi.length);
                }
                else if (r.BroadCastType == eMiLinkBroadCastType.MILINK_AudioOnRecordStart)
                {
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 开始录音...");
                }
                else if (r.BroadCastType == eMiLinkBroadCastType.MILINK_AudioOnEndingRecord)
                {
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 停止录音...");
                }
                else if (r.BroadCastType == eMiLinkBroadCastType.MILINK_AudioOnRecordFailed)
                {
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 录音失败...");
                }
                else if (r.BroadCastType == eMiLinkBroadCastType.MILINK_AudioOnPlayBegin)
                {
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 正在播放录音...");
                }
                else if (r.BroadCastType == eMiLinkBroadCastType.MILINK_AudioOnPlayEnd)
                {
                    MiLinkAudioOnPlayEndItem playEndItem = r.CallBackData as MiLinkAudioOnPlayEndItem;
                    if (playEndItem.isSuccess)
                    {
                        CAppLogPrint.InfoFormat("MiMsgSDK---> 录音播放完成...恢复按钮状态...");
                        // The head is the clip that just ended, so it is removed and its OnEnd
                        // runs. The next clip is peeked rather than dequeued, so it stays at the
                        // head while it plays. When the queue is empty and nothing is recording,
                        // volumes are restored according to the prefs.
                        AudioPlayInfo playInfo = _audioPlay.Dequeue();
                        if (playInfo != null)
                            playInfo.OnEnd();

                        if (_audioPlay.Count > 0)
                        {
                            playInfo = _audioPlay.Peek();
                            playInfo.OnBegin();
                            playInfo.Play();
                        }
                        else if (!_bIsRecording)
                        {
                            if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.MusicOpen))
                            {
                                Singleton<SoundManager>.Instance.SetMusicVolume(1f);
                            }
                            if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.MusicEffOpen))
                            {
                                Singleton<SoundManager>.Instance.SetSFXVolume(1f);
                            }
                        }

                    }
                    else
                    {
                        // A failed playback advances the queue exactly like a successful one,
                        // after showing a warning.
                        CAppLogPrint.InfoFormat("MiMsgSDK---> 语音播放失败，停止录音播放...恢复按钮状态...");
                        UIPublicManager.OpenDialogWarnText("语音播放失败");
                        AudioPlayInfo playInfo = _audioPlay.Dequeue();
                        if (playInfo != null)
                            playInfo.OnEnd();
                        if (_audioPlay.Count > 0)
                        {
                            playInfo = _audioPlay.Peek();
                            playInfo.OnBegin();
                            playInfo.Play();
                        }
                        else if (!_bIsRecording)
                        {
                            if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.MusicOpen))
                            {
                                Singleton<SoundManager>.Instance.SetMusicVolume(1f);
                            }
                            if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.MusicEffOpen))
                            {
                                Singleton<SoundManager>.Instance.SetSFXVolume(1f);
                            }
                        }
                    }
                }
                break;
            case eEventDefine.EventType_Chat:
                ChatParam para = param as ChatParam;
                CAppLogPrint.InfoFormat("UIChatPanel-------->收到消息类型" + para.type.ToString());
                CAppLogPrint.InfoFormat("UIChatPanel----> eEventDefine.EventType_Chat , para.type: {0}", para.type.ToString());
                // Only a chat event for the active channel refreshes the visible pack; the red dot
                // is rechecked for every chat event.
                if (para.type == _eChatType)
                {
                    _preView.Refresh();
                }
                ResetRedDot();
                break;
            default:
                break;
        }
    }

    #endregion

    #region Record


    /// <summary>
    /// 录音按钮按下，开始录音
    /// </summary>
    public void OnRecordStart()
    {
        // Sound effects and music are muted whether or not the SDK is used. Playback is stopped
        // before recording starts.
        CAppLogPrint.InfoFormat("MiMsgSDK---> 正在录音...");
        Singleton<SoundManager>.Instance.SetSFXVolume(0f);
        Singleton<SoundManager>.Instance.SetMusicVolume(0f);

        if (ConfigData.isMilink)
        {
            StopAudio();
            Singleton<MiMsgSdkMgr>.Instance.StartRecord();
        }
    }

    /// <summary>
    /// 录音按钮松开，录音结束
    /// </summary>
    public void OnRecordStop()
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 录音结束...");
        // Each volume returns to full only if its preference is on, so a player who turned music
        // off stays silent. StopRecord leads to the record-finished broadcast handled in
        // ProcessEvent.
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.MusicOpen))
        {
            Singleton<SoundManager>.Instance.SetMusicVolume(1f);
        }
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.MusicEffOpen))
        {
            Singleton<SoundManager>.Instance.SetSFXVolume(1f);
        }
        if (ConfigData.isMilink)
        {
            Singleton<MiMsgSdkMgr>.Instance.StopRecord();
        }
    }

    /// <summary>
    /// Restores volumes like OnRecordStop and warns that nothing will be sent. The clip still
    /// finishes, and ProcessEvent drops it because OnMicCancel set _bIsCancelRecord first.
    /// </summary>
    public void OnRecordCancel()
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 取消语音");
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.MusicOpen))
        {
            Singleton<SoundManager>.Instance.SetMusicVolume(1f);
        }
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.MusicEffOpen))
        {
            Singleton<SoundManager>.Instance.SetSFXVolume(1f);
        }
        UIPublicManager.OpenDialogWarnText(Language.ValueForKey("ChatPanel_tip_dontSendAudio"));
        if (ConfigData.isMilink)
        {
            Singleton<MiMsgSdkMgr>.Instance.StopRecord();
        }
    }

    #endregion

    #region 聊天回执，小红点
    public int GetIndex(EChatType type)
    {
        // Linear search over _arrType. A type not in the array, such as Max, returns 0, which is
        // the world tab.
        for (int i = 0; i < _arrType.Length; i++)
        {
            if (_arrType[i] == type)
            {
                return i;
            }
        }
        return 0;
    }
    #endregion

    /// <summary>
    /// 判断选择好友的聊天
    /// </summary>
    /// <param name="friend"></param>
    /// <returns></returns>
    public bool IsSelectedFriend(GameFriend friend)
    {
        // True only when a friend is selected in the P2P pack and its id equals the given friend's
        // id.
        if (_P2PTalk._curFriend == null)
            return false;
        if (_P2PTalk._curFriend._ulId == friend._ulId)
            return true;
        return false;
    }

    public void PlayAudio(string url, Action begin, Action end)
    {
        // With an empty queue the clip plays at once and begin runs. Otherwise the current clip is
        // stopped and the new one waits. For example, with A playing the queue is [A];
        // PlayAudio(B) stops A and makes it [A,B]; A's play-end broadcast then dequeues A, runs
        // A.OnEnd, runs B.OnBegin and plays B.
        if (_audioPlay.Count == 0)
        {
            Singleton<MiMsgSdkMgr>.Instance.AudioPlay(url);
            begin();
        }
        else
        {
            CAppLogPrint.InfoFormat("UIChapPanel----->PlayAudio:正在播放音频，停止上一个音频再继续播放");
            Singleton<MiMsgSdkMgr>.Instance.AudioStop();
        }
        AudioPlayInfo info = new AudioPlayInfo();
        info.url = url;
        info.OnBegin = begin;
        info.OnEnd = end;
        _audioPlay.Enqueue(info);
    }

    public void StopAudio()
    {
        // Stops only the SDK playback. The queue is left as is, and entries leave it only through
        // play-end broadcasts in ProcessEvent.
        if (ConfigData.isMilink)
        {
            Singleton<MiMsgSdkMgr>.Instance.AudioStop();
        }
    }
}
