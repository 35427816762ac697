/*
 * Drives the hall screen that comes before entering the game. OnInit finds labels and buttons by
 * child path and subscribes to language-change events, and ClearDataComponent drops those
 * references and unsubscribes. Show picks the visible buttons from the runtime platform and
 * ConfigData flags. When the channel table has exactly one row, Show also binds to that channel,
 * rebuilds the URL map and queries the move-code state. RefreshChannelBtn picks and saves the
 * channel shown on the channel button and keeps it in the channel field, so ProcessEvent can
 * redraw its name and state icon after a language switch.
 */
using System.Collections.Generic;
using UnityEngine;
using AltaRix;

/// <summary>
/// 游戏大厅
/// </summary>
public class UIEnterHall : UILogoPackBase, EventManager.EventProcessInterface
{
    UILabel btn_label_notice;
    UILabel btn_label_register;
    UILabel label_enter;
    UIWidget wight_enter;
    UILabel label_channel;
    UISprite icon_state;
    UILabel label_language;
    GameObject obj_btnAccont;
    GameObject obj_bottom;
    GameObject obj_loginType;
    GameObject obj_tencent;
    GameObject obj_btnBinding;
    GameObject obj_btnChange;
    GameObject obj_btnMoveCode;
    GameObject obj_btnFeedBack;
    GameObject obj_notice;
    GameObject obj_channel;
    GameObject prefab;
    /// <summary>
    /// Set to true only by RefreshChannelBtn when more than one channel exists and never set back
    /// to false. While it is false, Show hides the channel button.
    /// </summary>
    bool isShowChannel = false;
    /// <summary>
    /// The channel last resolved by RefreshChannelBtn. It stays null until that method runs, and
    /// ProcessEvent skips the channel label while it is null.
    /// </summary>
    Table_GameChannel channel;

    public UIEnterHall(Transform tranf) : base(tranf) { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        btn_label_notice = null;
        btn_label_register = null;
        label_enter = null;
        wight_enter = null;
        label_channel = null;
        icon_state = null;
        obj_btnAccont = null;
        obj_bottom = null;
        obj_loginType = null;
        obj_tencent = null;
        obj_btnBinding = null;
        obj_btnChange = null;
        obj_btnMoveCode = null;
        obj_btnFeedBack = null;
        // Matches the RegisterEvent in OnInit, so ProcessEvent is no longer registered for
        // language changes once the references are dropped.
        EventManager.UnRegisterEvent(eEventDefine.EventType_LanguageChange, this);
    }

    protected override void OnInit()
    {
        btn_label_notice = UIUtils.FindComponentByChild<UILabel>(transform, "right/Btn_notice/label");
        btn_label_register = UIUtils.FindComponentByChild<UILabel>(transform, "right/Btn_register/label");
        label_enter = UIUtils.FindComponentByChild<UILabel>(transform, "bottom/label_enter");
        wight_enter = UIUtils.FindComponentByChild<UIWidget>(transform, "Btn_enter");
        label_channel = UIUtils.FindComponentByChild<UILabel>(transform, "bottom/Btn_channel/label");
        icon_state = UIUtils.FindComponentByChild<UISprite>(transform, "bottom/Btn_channel/icon_1");
        obj_btnAccont = UIUtils.FindGameObectByChild(transform, "right/Btn_register");
        obj_bottom = UIUtils.FindGameObectByChild(transform, "bottom");
        obj_loginType = UIUtils.FindGameObectByChild(transform, "loginType");
        obj_tencent = UIUtils.FindGameObectByChild(transform, "tencent");
        obj_btnBinding = UIUtils.FindGameObectByChild(transform, "right/Btn_binding");
        obj_btnChange = UIUtils.FindGameObectByChild(transform, "right/Btn_change");
        obj_btnMoveCode = UIUtils.FindGameObectByChild(transform, "right/Btn_movecode");
        obj_btnFeedBack = UIUtils.FindGameObectByChild(transform, "right/Btn_FeedBack");
        obj_channel = UIUtils.FindGameObectByChild(transform, "bottom/Btn_channel");
        label_language = UIUtils.FindComponentByChild<UILabel>(transform, "right/Btn_language/Label");
        obj_notice = UIUtils.FindGameObectByChild(transform, "right/Btn_notice");
        // The null check lets the view work when no Btn_enter widget is found. When the widget is
        // found, its click plays the start-game sound.
        if (wight_enter != null)
        {
            wight_enter._clickSoundName = SoundManager.sfx_menu_startGame;
        }
        SetState(false);
        prefab = GameObject.Find("LoginAnim");
        // label_enter must exist here, because its gameObject is read directly to attach the text
        // effect.
        GlobalUI.LoadUIFX(label_enter.gameObject, "fx_dengluyouxi-zi01");
        EventManager.RegisterEvent(eEventDefine.EventType_LanguageChange, this);
    }

    void ImgSwitch()
    {
    }

    public override void Show()
    {
        base.Show();
        // The channel button stays visible on later Show calls once RefreshChannelBtn has found
        // more than one channel.
        if (!isShowChannel)
        {
            UIUtils.SetActive(obj_channel, false);
        }
        ImgSwitch();
        // Everything except the feedback button starts hidden, and the platform checks below turn
        // parts back on.
        UIUtils.SetActive(obj_loginType, false);
        UIUtils.SetActive(obj_btnBinding, false);
        UIUtils.SetActive(obj_btnChange, false);
        UIUtils.SetActive(obj_btnAccont, false);
        UIUtils.SetActive(obj_bottom, false);
        UIUtils.SetActive(obj_btnFeedBack, true);
        List<int> tableIds = TableInit.GameChannel.GetAll();
        UIUtils.SetText(btn_label_notice, "EnterHall_btn_notice");
        UIUtils.SetText(btn_label_register, "EnterHall_btn_registerOrLogin");
        UIUtils.SetText(label_enter, "Login_tip_002");
        // On iPhone with the platform flow on, visibility follows the saved account type through
        // ShowEnterType. Otherwise the account button and bottom bar come back, and Android with
        // the platform flow hides the account button again. Example: Android with
        // isOpenPlatformFlow true ends with obj_bottom shown and obj_btnAccont hidden.
        if (Application.platform == RuntimePlatform.IPhonePlayer && ConfigData.isOpenPlatformFlow)
        {
            ShowEnterType();
        }
        else
        {
            UIUtils.SetActive(obj_btnAccont, true);
            UIUtils.SetActive(obj_bottom, true);
            if (Application.platform == RuntimePlatform.Android && ConfigData.isOpenPlatformFlow)
            {
                UIUtils.SetActive(obj_btnAccont, false);
            }

        }

        // With exactly one channel row there is nothing to choose, so the client binds to it at
        // once. With zero or several rows this block is skipped and obj_btnMoveCode keeps its
        // previous state.
        if (tableIds.Count == 1)
        {
            //只有一个服时自动连接
            ControlManager.GetControl<LoginControl>()._iCurChannel = tableIds[0];
            //临时地址处理
            CUrlManager._dicUrl.Clear();
            // The old URL map is cleared and replaced by the map built from the channel's
            // sAddress. InitControlUrl runs only after the new map is in place.
            CUrlManager._dicUrl = CUrlManager.GetServerUrl(TableInit.GameChannel[tableIds[0]].sAddress);
            ControlManager.InitControlUrl();
            // When IOS_ShenHe is set, the move-code button is hidden without any request.
            // Otherwise the callback closes the loading dialog and shows the button only when
            // movecodeState is 0.
            if (!ConfigData.IOS_ShenHe)
            {
                ControlManager.GetControl<LoginControl>().Get_DevMoveCodeState(a =>
                {
                    UIPublicManager.CloseDialogLoading(false);
                    UIUtils.SetActive(obj_btnMoveCode, ControlManager.GetControl<LoginControl>().movecodeState == 0 && !ConfigData.IOS_ShenHe);
                });
            }
            else
                UIUtils.SetActive(obj_btnMoveCode, false);
        }
        // Runs on every Show, so the enter label and obj_tencent match the current SDK login
        // state.
        RefreshTencent();
    }

    /// <summary>
    /// 刷新腾讯登录
    /// </summary>
    public void RefreshTencent()
    {
        // By default the enter label is shown and obj_tencent is hidden. The two swap only for the
        // channel source checked below, and only while the platform SDK reports no login.
        UIUtils.SetActive(obj_tencent, false);
        UIUtils.SetActive(label_enter, true);
        if (ConfigData.eACSType == eAppChannelSourceType.Tencent)
        {
            if (!Singleton<PlatformManager>.Instance.platform.SDKHasLogin())
            {
                UIUtils.SetActive(label_enter, false);
                UIUtils.SetActive(obj_tencent, true);
            }
        }

    }

    /// <summary>
    /// 渠道战斗切服功能按钮刷新
    /// </summary>
    public void RefreshChannelBtn()
    {
        //读取上次选择的对局模式
        int channelId = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel);
        // The saved id indexes the channel table. Per the notes below, a hidden or unknown id
        // gives null and falls back to GetNewChannelInfo. Either lookup may still yield null, and
        // the check further down handles that case.
        channel = TableInit.GameChannel[channelId];
        //如果读取的时候大区没有开启，则默认值取最后一个大区
        //如果读取的channel为空，说明该大区对客户端隐藏，此时默认通过最后一个大区进入
        //如果列表为空，则不处理
        if (channel == null)
        {
            channel = TableInit.GameChannel.GetNewChannelInfo();
        }
        List<int> tableIds = TableInit.GameChannel.GetAll();
        // The channel button is turned on only when more than one channel exists. isShowChannel
        // records this so later Show calls don't hide it.
        if (tableIds != null && tableIds.Count > 1) {
            isShowChannel = true;
            UIUtils.SetActive(obj_channel, true);
        }
        // The resolved id is written back, so a fallback channel becomes the saved choice for the
        // next read. Example: if saved id 5 is not in the table and the fallback row is 7, then 7
        // is stored.
        if (channel != null)
        {
            UIUtils.SetText(label_channel, channel.sChannelName);
            UIUtils.SetSprite(icon_state, channel.GetServerState(), true);
            //存储对局模式的来源下次读取待选的来源
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.GameChannel, channel.iTableId);
        }
    }

    /// <summary>
    /// 打开大区已满提示
    /// </summary>
    public void OpenWarnDialog()
    {
        // Both the enter label and obj_tencent stay hidden while the channel-full dialog is open.
        UIUtils.SetActive(label_enter, false);
        UIUtils.SetActive(obj_tencent, false);

        // Both dialog buttons use this action. It resets the auto-connect counter to 0 and
        // restores the same label and obj_tencent visibility that RefreshTencent computes.
        System.Action call = () =>
        {
            LoginControl.iChannelAotuConnect = 0;
            UIUtils.SetActive(label_enter, true);
            if (ConfigData.eACSType == eAppChannelSourceType.Tencent)
            {
                if (!Singleton<PlatformManager>.Instance.platform.SDKHasLogin())
                {
                    UIUtils.SetActive(label_enter, false);
                    UIUtils.SetActive(obj_tencent, true);
                }
            }
        };

        // Only a title key is given: the body is empty and the dialog uses the Timer style.
        UIPublicManager.OpenDialogOK(call, call, EDialogOK.Timer, "Dialog_normalOk_ChannelFullTitle", string.Empty);
    }

    /// <summary>
    /// Sends a login request to the platform SDK according to ConfigData.eACSType. Channel sources
    /// not listed here do nothing.
    /// </summary>
    public void LoginType(eLoginType loginType)
    {
        CAppLogPrint.InfoFormat("SDK---> login type :{0}", loginType.ToString());
        // The base value and the _IOS value of a source take the same path, and the login type is
        // passed as its int value.
        if (ConfigData.eACSType == eAppChannelSourceType.Xiao_Mi || ConfigData.eACSType == eAppChannelSourceType.Xiao_Mi_IOS)
        {
            AltaRix.XiaoMiIOSLoginInfo info = new AltaRix.XiaoMiIOSLoginInfo();
            info.login_type = (int)loginType;
            Singleton<PlatformManager>.Instance.platform.SDKLogin(info);
        }
        else if (ConfigData.eACSType == eAppChannelSourceType.DOSDK || ConfigData.eACSType == eAppChannelSourceType.DOSDK_IOS)
        {
            // For this pair, Switch and Binding call their own platform methods instead of
            // SDKLogin. Switch returns early, and Binding skips the SDKLogin branch.
            if (loginType == eLoginType.eLoginType_Switch)
            {
                AltaRix.AccountSwitchBase info = new AltaRix.AccountSwitchBase();
                Singleton<PlatformManager>.Instance.platform.AccountSwitch();
                return;
            }
            if (loginType == eLoginType.eLoginType_Binding)
            {
                AltaRix.AccountBindingBase info = new AltaRix.AccountBindingBase();
                Singleton<PlatformManager>.Instance.platform.AccountBinding(info);
            }
            else
            {
                AltaRix.DoSDKLoginInfo info = new AltaRix.DoSDKLoginInfo();
                info.login_type = (int)loginType;
                Singleton<PlatformManager>.Instance.platform.SDKLogin(info);
            }
        }
        else if (ConfigData.eACSType == eAppChannelSourceType.Pritefen || ConfigData.eACSType == eAppChannelSourceType.Pritefen_IOS)
        {
            // This pair ignores loginType and sends a bare LoginInfoBase.
            AltaRix.LoginInfoBase info = new AltaRix.LoginInfoBase();            
            Singleton<PlatformManager>.Instance.platform.SDKLogin(info);
        }
    }
    public void PopBindingNotice()
    {
        // Runs only on iPhone with the platform flow on. Anywhere else it returns before reading
        // the saved account type.
        if (Application.platform != RuntimePlatform.IPhonePlayer || !ConfigData.isOpenPlatformFlow)
        {
            return;
        }
        eAccountType accionType = (eAccountType)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.AccountType);
        // A saved guest account type opens a fixed-text notice that asks the player to bind the
        // account. Any other type shows nothing.
        if (accionType == eAccountType.eAccountType_Guest)
        {
            UIPublicManager.OpenDialogOK(null, EDialogOK.Normal, "您正在使用游客登陆", "您登陆了游客账户，为了账号安全，避免数据丢失，请点击右上角\"绑定\"至小米账户");
        }
    }

    /// <summary>
    /// 拟真登录
    /// </summary>
    public void MoniLogin()
    {
        // Shows the login-type picker and hides the bottom bar and every account button. Show and
        // ShowEnterType turn the bottom bar back on.
        UIUtils.SetActive(obj_loginType, true);
        UIUtils.SetActive(obj_bottom, false);
        UIUtils.SetActive(obj_btnAccont, false);
        UIUtils.SetActive(obj_btnBinding, false);
        UIUtils.SetActive(obj_btnChange, false);
    }
    public void HideMoveCodeBtn()
    {
        UIUtils.SetActive(obj_btnMoveCode, false);
    }
    public void ShowEnterType()
    {
        // Unknown, guest and normal accounts all get the bottom bar with the account and binding
        // buttons hidden. Any other saved value leaves visibility as it was.
        eAccountType type = (eAccountType)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.AccountType);
        switch (type)
        {
            case eAccountType.eAccountType_Unknown:
            case eAccountType.eAccountType_Guest:
            case eAccountType.eAccountType_NormalUser:
                UIUtils.SetActive(obj_loginType, false);
                UIUtils.SetActive(obj_bottom, true);
                UIUtils.SetActive(obj_btnAccont, false);
                UIUtils.SetActive(obj_btnBinding, false);
                // The change-account button is hidden for the DOSDK pair and shown for every other
                // source.
                if (ConfigData.eACSType == eAppChannelSourceType.DOSDK_IOS || ConfigData.eACSType == eAppChannelSourceType.DOSDK)
                    UIUtils.SetActive(obj_btnChange, false);
                else
                    UIUtils.SetActive(obj_btnChange, true);
                break;
            default:
                break;
        }
    }

    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        // Re-applies the localized keys set in Show, plus the language button label. The channel
        // name and icon are refreshed only after RefreshChannelBtn has set channel.
        if (evt == eEventDefine.EventType_LanguageChange)
        {
            UIUtils.SetText(btn_label_notice, "EnterHall_btn_notice");
            UIUtils.SetText(btn_label_register, "EnterHall_btn_registerOrLogin");
            UIUtils.SetText(label_enter, "Login_tip_002");
            UIUtils.SetText(label_language, "btn_language");
            if (channel != null)
            {
                UIUtils.SetText(label_channel, channel.sChannelName);
                UIUtils.SetSprite(icon_state, channel.GetServerState(), true);

            }
        }
    }
}
