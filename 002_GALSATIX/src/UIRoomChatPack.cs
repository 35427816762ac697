/// <summary>
/// 文字聊天组件
/// </summary>
public class UIRoomChatPack:ComponentBase
{
    /// <summary>
    /// Shows the newest chat entry, GetLastChat(0). label_chat_2 shows GetLastChat(1).
    /// </summary>
    UILabel label_chat_1;
    UILabel label_chat_2;
    UIInput input_chat;//输入框
    UIScrollText scroll_send;
    UIButton btn_earphone;
    UIButton btn_mack;
    RoomManagerModel roomModel;
    RoomManagerControl roomControl;
    PlayerAttriModel playerModel;

    public UIRoomChatPack(UnityEngine.Transform tranf)
        : base(tranf)
    { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        roomControl = null;
        roomModel = null;
        playerModel = null;
    }

    protected override void OnInit()
    {
        roomModel = ModelManager.GetModel<RoomManagerModel>();
        roomControl = ControlManager.GetControl<RoomManagerControl>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        input_chat = UIUtils.FindComponentByChild<UIInput>(transform, "input");
        label_chat_1 = UIUtils.FindComponentByChild<UILabel>(transform, "label_chat_1");
        label_chat_2 = UIUtils.FindComponentByChild<UILabel>(transform, "label_chat_2");
        scroll_send = UIUtils.FindComponentByChild<UIScrollText>(transform, "Btn_send/text");
        btn_earphone = UIUtils.FindComponentByChild<UIButton>(transform, "Btn_earphone");
        btn_mack = UIUtils.FindComponentByChild<UIButton>(transform, "Btn_mack");
    }

    public void Show()
    {
        SetState(true);
        RefreshChat();
        // Each button's enabled flag stands for its on/off setting and is restored from the
        // player's saved prefs.
        btn_earphone.isEnabled = Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.Room_earphone);
        btn_mack.isEnabled = Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.Room_mic);
    }

    public override void OnClick(UnityEngine.GameObject go)
    {
        base.OnClick(go);
        switch(go.name)
        {
            case "Btn_send":
                OnClick_Send();
                break;
            case "Btn_earphone":
                // Each toggle flips the flag and saves it straight away.
                btn_earphone.isEnabled = !btn_earphone.isEnabled;
                Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.Room_earphone, btn_earphone.isEnabled);
                break;
            case "Btn_mack":
                btn_mack.isEnabled = !btn_mack.isEnabled;
                Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.Room_mic, btn_mack.isEnabled);
                break;
        }
    }

    public void RefreshChat()
    {
        GameRoomHost.ChatInfo info = roomModel.hostRoom.GetLastChat(0);
        if(info!=null)
        {
            // Messages sent by the player use the custom_chat_001 format, and messages from others
            // use custom_chat_002. Both formats receive the sender's name and the text.
            if(info.playerId == playerModel.GetPlayerId())
            {
                UIUtils.SetData(label_chat_1,Language.ValueForKey("custom_chat_001", info.playerName, info.content));
            }else
            {
                UIUtils.SetData(label_chat_1, Language.ValueForKey("custom_chat_002", info.playerName, info.content));
            }
        }else
        {
            // An empty first slot is cleared to blank text. An empty second slot shows the
            // custom_chat_003 text instead.
            UIUtils.SetData(label_chat_1, "");
        }

        info = roomModel.hostRoom.GetLastChat(1);
        if (info != null)
        {
            if (info.playerId == playerModel.GetPlayerId())
            {
                UIUtils.SetData(label_chat_2, Language.ValueForKey("custom_chat_001", info.playerName, info.content));
            }
            else
            {
                UIUtils.SetData(label_chat_2, Language.ValueForKey("custom_chat_002", info.playerName, info.content));
            }
        }
        else
        {
            UIUtils.SetData(label_chat_2, "custom_chat_003", true);
        }
    }

    public void Send_Chat(string content)
    {
        // The message is added to the local model under the player's own id before it is sent with
        // no callback. The input is cleared afterwards. This method makes no empty or
        // sensitive-word checks itself; OnClick_Send performs them.
        roomModel.RecvChatInfo(playerModel.GetPlayerId(), content);
        roomControl.SendChatInfo(null, content);
        input_chat.value = string.Empty;
    }

    private void OnClick_Send()
    {
        // Both checks and the sent text use the trimmed input. A message of only spaces is
        // rejected, and outer spaces are dropped from the text that is sent.
        if(string.IsNullOrEmpty(input_chat.value.Trim()))
        {
            //聊天信息为空
            UIPublicManager.OpenDialogWarnText("custom_chat_101");
            return;
        }
        if (WordFilter.IsSensitive(input_chat.value.Trim()))
        {
            //不能出现敏感词
            UIPublicManager.OpenDialogWarnText("PlayerInput_tip_haveSensitive");
            return;
        }
        Send_Chat(input_chat.value.Trim());
    }
}
