/*
 * Runs the start-up logo and login screen. It builds three sub-panels keyed by ELogoState and
 * plays the logo tween while localisation text and a filter word list load; once both finish, it
 * loads scene UI assets and starts the loading pack's check. Button clicks and channel SDK
 * broadcasts lead into BindingAddress, EnterGame_impl, autoLogin or Login, which save credentials
 * and ask LoginControl to log in once Send_ServerState answers. An EventType_LoginResult then runs
 * onEnterGame, which syncs player models and enters a scene chosen through EnterState. The static
 * Instance, account, password and bReConnect carry state between the static entry points, the
 * event handler and the asynchronous callbacks.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Resource;
using System.IO;
using System.Text.RegularExpressions;
using AltaRix;

/// <summary>
/// Implements EventManager.EventProcessInterface so that ProcessEvent receives the three events
/// registered in Start. Other code reaches the single live panel through the static Instance.
/// </summary>
public class UILogoPanel : MonoBehaviour, EventManager.EventProcessInterface
{
    #region data
    /// <summary>
    /// Credentials of the current non-third-party login. Login and Register write them inside their
    /// server-state callbacks, and autoLogin writes them directly. The login-result handler reads
    /// account to decide whether the latest saved account must be saved again. Being static, they
    /// outlive the panel, so a reconnect can reuse them.
    /// </summary>
    static string account;
    static string password;

    /// <summary>
    /// Set by InitLogoPanel only when it creates a panel. Start reads it to skip the intro logo.
    /// autoLogin reads it to keep the static account and password instead of reloading the latest
    /// saved ones.
    /// </summary>
    static bool bReConnect = false;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. InitLogoPanel and UpdateState treat null as "no panel
    /// exists".
    /// </summary>
    public static UILogoPanel Instance;

    /// <summary>
    /// Intro logo that Start plays first on a fresh start. Its completion callback starts config
    /// loading and the main logo tween. It is kept outside _dicLogo, so ShowState and HideState
    /// never touch it.
    /// </summary>
    UILogo2Show logo2Show;

    /// <summary>
    /// Sub-panels keyed by state, filled in Awake with Logo, Loading and EnterHall. Get, ShowState
    /// and HideState look them up, and OnDestroy clears each one before dropping the dictionary.
    /// </summary>
    Dictionary<ELogoState, UILogoPackBase> _dicLogo;

    //Logo动画完成
    bool _bLogoAnim;
    //资源加载完成
    bool _bLoadRes;

    /// <summary>
    /// Enter container that ShowThirdBtn finds and hides; OnDestroy releases the reference.
    /// </summary>
    GameObject _testBtn;
    /// <summary>
    /// 登陆成功后的回调事件
    /// </summary>
    Action<int> loginCall;

    DownloadFile _NewAddressDownload;

    /// <summary>
    /// Chooses what BindingAddress does after it points the URLs at the chosen server. A value of 2
    /// (register button) opens the login popup. A value of 1 (enter and social buttons, and a
    /// successful broadcast in one iOS account-password branch) runs EnterGame_impl. Any other
    /// value, including the initial 0, only rebinds the URLs.
    /// </summary>
    int _iOperType = 0;

    /// <summary>
    /// Last channel login result. Broadcast handlers set it, and the iOS paths rebuild it from the
    /// latest saved account. While it is non-null, EventType_LoginResult takes the third-party
    /// branch, which clears it at the end. Btn_FeedBack also reads it for the account uid.
    /// </summary>
    LoginResultInfoBase _thirdLoginResult;

    /// <summary>
    /// Set by ReLoginSDK. When the next successful broadcast in the branch that checks this flag
    /// arrives, the flag is cleared and that branch logs straight into the game instead of waiting
    /// for the enter button.
    /// </summary>
    bool _reLoginSdk = false;

    #endregion data

    /// <summary>
    /// Destination chosen after the data sync: 0 is the hall scene, 1 the initial battle setup, and
    /// 2 and 3 the test match scene. onEnterGame sets it through UpdateState and reads it in its
    /// switch right afterwards.
    /// </summary>
    public int EnterState
    {
        get;
        set;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public static void InitLogoPanel(bool reconnect = false)
    {
        // Creates at most one panel. A call while Instance exists does nothing at all, so
        // bReConnect keeps its earlier value.
        if (Instance == null)
        {
            GameObject go = ResourceManager.LoadResource<GameObject>("UILogoPanel", LoadedAssetType.AssetType_SceneUI);
            if (null != go)
            {
                // The loaded prefab is only a template. The copy is parented under the UI root and
                // given this component, and Unity runs that component's Awake, which sets
                // Instance.
                go = UnityEngine.Object.Instantiate(go);
                Utils.AddChild(GUIManager.Instance.UIRoot, go);
                Utils.AddComponent<UILogoPanel>(go);
            }

            // Assigned after AddComponent. This still takes effect because Start, which reads it,
            // runs only later, before the component's first frame update.
            bReConnect = reconnect;
            UIStopTouchLayer.RemoveStopTouchLayer(1000);
        }
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    /// <param name="state"></param>
    public static void UpdateState(int state)
    {
        // Ignored when no panel exists, so static callers need no null check.
        if (Instance == null)
            return;

        Instance.EnterState = state;
    }

    public T Get<T>(ELogoState state) where T : UILogoPackBase
    {
        // Returns null both when the state is absent and when the stored pack is not a T, because
        // "as" yields null on a type mismatch.
        if (!_dicLogo.ContainsKey(state))
            return null;

        return _dicLogo[state] as T;
    }
    /// <summary>
    /// 显示状态界面
    /// </summary>
    public void ShowState(ELogoState state)
    {
        if (_dicLogo.ContainsKey(state))
        {
            _dicLogo[state].Show();
        }
        // Showing EnterHall also hides Loading, so the entry buttons and the loading view are not
        // visible together.
        if (state == ELogoState.EnterHall)
        {
            _dicLogo[ELogoState.Loading].Hide();
        }
    }
    /// <summary>
    /// 隐藏状态界面
    /// </summary>
    public void HideState(ELogoState state)
    {
        // Unlike ShowState, this has no effect on other states; a missing state is ignored.
        if (_dicLogo.ContainsKey(state))
        {
            _dicLogo[state].Hide();
        }
    }
    /// <summary>
    /// Scene switching destroys the panel and releases its prefab. A channel broadcast routes a
    /// login result by its source type. A login result finishes the login, saves credentials and
    /// enters the game.
    /// </summary>
    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        switch (evt)
        {
            case eEventDefine.EventType_SwitchingSceneStart:
                // Destroy takes effect at the end of the frame, so the ClearRes call below still
                // runs; OnDestroy then unregisters the events.
                Destroy(gameObject);
                ResourceManager.ClearRes("UILogoPanel", LoadedAssetType.AssetType_SceneUI);
                break;
            case eEventDefine.EventType_ThirdChannelBroadcast:
                // Params that are not broadcasts, or whose callback data is not a login result,
                // are ignored without logging.
                AppChannelBroadcast appChannelBroadcast = param as AppChannelBroadcast;
                if (appChannelBroadcast != null)
                {
                    LoginResultInfoBase loginResult = appChannelBroadcast.CallbackData as LoginResultInfoBase;
                    if (loginResult != null)
                    {
                        // Most success branches store the result and call Login with the channel
                        // uid and password as a Channel player, and most failures only log.
                        // Several branches instead hand the whole result to
                        // LoginControl.OnSDKLoginSuccess. Two iOS account-password branches only
                        // save the account type and refresh the entry buttons, which leaves the
                        // login to the enter button.
                        if (loginResult.SourceType == eAppChannelSourceType.Xiao_Mi && loginResult.LoginResult == eAppLoginResult.Login_Success)
                        {
                            //小米直接使用第三方的id(account_uid)登录游戏
                            CAppLogPrint.InfoFormat("xiao mi login success!");
                            _thirdLoginResult = loginResult;
                            Login(loginResult.account_uid_str, loginResult.UserPassword, LoginControl.PlayerType.Channel, loginResult.SourceType);
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.Xiao_Mi_IOS)//IOS下账密方式登录
                        {
                            if (loginResult.LoginResult == eAppLoginResult.Login_Success)
                            {
                                CAppLogPrint.InfoFormat("xiao mi ios login success!");
                                _thirdLoginResult = loginResult;
                                // Saves the account type as an int preference; IOSLogin reads this
                                // preference back.
                                Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.AccountType, (int)loginResult.AccountType);
                                // Entry buttons are refreshed on both success and failure, so the
                                // player can press enter or retry.
                                Get<UIEnterHall>(ELogoState.EnterHall).ShowEnterType();
                            }
                            else
                            {
                                CAppLogPrint.InfoFormat("xiao mi ios login failed!");
                                Get<UIEnterHall>(ELogoState.EnterHall).ShowEnterType();
                            }
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.XSDK && loginResult.LoginResult == eAppLoginResult.Login_Success)
                        {
                            CAppLogPrint.InfoFormat("m7659 login success!");
                            _thirdLoginResult = loginResult;
                            Login(loginResult.account_uid_str, loginResult.UserPassword, LoginControl.PlayerType.Channel, loginResult.SourceType);
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.DOSDK)
                        {
                            if (loginResult.LoginResult == eAppLoginResult.Login_Success)
                            {
                                CAppLogPrint.InfoFormat("dosdk login success!");

                                _thirdLoginResult = loginResult;

                                Login(loginResult.account_uid_str, loginResult.UserPassword, LoginControl.PlayerType.Channel, loginResult.SourceType);
                            }
                            else
                            {
                                CAppLogPrint.InfoFormat("dosdk login failed!");
                            }
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.DOSDK_IOS)
                        {
                            if (loginResult.LoginResult == eAppLoginResult.Login_Success)
                            {
                                CAppLogPrint.InfoFormat("dosdk login success!");
                                _thirdLoginResult = loginResult;
                                Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.AccountType, (int)loginResult.AccountType);
                                Get<UIEnterHall>(ELogoState.EnterHall).ShowEnterType();
                                // After ReLoginSDK, a success logs in at once instead of waiting
                                // for the enter button. Guest accounts log in as Tourist and all
                                // others as Channel.
                                if (_reLoginSdk)
                                {
                                    //需要进行游戏登录
                                    CAppLogPrint.InfoFormat("如果是loginsession过期重新登录的，成功了直接进入游戏。。");
                                    _reLoginSdk = false;
                                    if (_thirdLoginResult.AccountType == eAccountType.eAccountType_Guest)
                                    {
                                        Login(_thirdLoginResult.account_uid_str, _thirdLoginResult.UserPassword, LoginControl.PlayerType.Tourist, _thirdLoginResult.SourceType);
                                    }
                                    else
                                    {
                                        Login(_thirdLoginResult.account_uid_str, _thirdLoginResult.UserPassword, LoginControl.PlayerType.Channel, _thirdLoginResult.SourceType);
                                    }
                                }
                            }
                            else
                            {
                                CAppLogPrint.InfoFormat("dosdk login failed!");
                                Get<UIEnterHall>(ELogoState.EnterHall).ShowEnterType();
                                // On failure, the network error dialog receives ReLoginSDK as its
                                // callback. ReLoginSDK sets _reLoginSdk, so the next success in
                                // this branch logs in automatically.
                                UIPublicManager.OpenNetError(ReLoginSDK, "CommonText_NetTip", "CommonText_CheckNet");
                            }
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.VIVO 
                            || loginResult.SourceType == eAppChannelSourceType.m4399
                            || loginResult.SourceType == eAppChannelSourceType.Gionee
                            || loginResult.SourceType == eAppChannelSourceType.Oppo)
                        {
                            // Four source types share this branch; the log line includes the
                            // source type name so the entries stay distinguishable.
                            if (loginResult.LoginResult == eAppLoginResult.Login_Success)
                            {
                                CAppLogPrint.InfoFormat("{0} login success!", loginResult.SourceType.ToString());

                                _thirdLoginResult = loginResult;

                                Login(loginResult.account_uid_str, loginResult.UserPassword, LoginControl.PlayerType.Channel, loginResult.SourceType);

                            }
                            else
                            {
                                CAppLogPrint.InfoFormat("{0} login failed!", loginResult.SourceType.ToString());
                            }
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.Coolpad && loginResult.LoginResult == eAppLoginResult.Login_Success)
                        {
                            CAppLogPrint.InfoFormat("coolpad login success!");

                            _thirdLoginResult = loginResult;

                            // These channels go through LoginControl.OnSDKLoginSuccess with the
                            // whole result rather than through Login. This panel therefore neither
                            // saves credentials nor calls Send_ServerState for them.
                            ControlManager.GetControl<LoginControl>().OnSDKLoginSuccess(loginResult);
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.Lenovo && loginResult.LoginResult == eAppLoginResult.Login_Success)
                        {
                            CAppLogPrint.InfoFormat("Lenovo login success!");

                            _thirdLoginResult = loginResult;

                            ControlManager.GetControl<LoginControl>().OnSDKLoginSuccess(loginResult);
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.Qihoo && loginResult.LoginResult == eAppLoginResult.Login_Success)
                        {
                            CAppLogPrint.InfoFormat("Qihoo login success!");

                            _thirdLoginResult = loginResult;

                            ControlManager.GetControl<LoginControl>().OnSDKLoginSuccess(loginResult);
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.UC && loginResult.LoginResult == eAppLoginResult.Login_Success)
                        {
                            CAppLogPrint.InfoFormat("UC login success!");

                            _thirdLoginResult = loginResult;

                            ControlManager.GetControl<LoginControl>().OnSDKLoginSuccess(loginResult);
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.Baidu && loginResult.LoginResult == eAppLoginResult.Login_Success)
                        {
                            CAppLogPrint.InfoFormat("Baidu login success!");

                            _thirdLoginResult = loginResult;

                            Login(loginResult.account_uid_str, loginResult.UserPassword, LoginControl.PlayerType.Channel, loginResult.SourceType);
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.Meizu && loginResult.LoginResult == eAppLoginResult.Login_Success)
                        {
                            CAppLogPrint.InfoFormat("Meizu login success!");

                            _thirdLoginResult = loginResult;

                            Login(loginResult.account_uid_str, loginResult.UserPassword, LoginControl.PlayerType.Channel, loginResult.SourceType);
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.Tencent && loginResult.LoginResult == eAppLoginResult.Login_Success)
                        {
                            CAppLogPrint.InfoFormat("Tencent login success!");

                            _thirdLoginResult = loginResult;

                            Login(loginResult.account_uid_str, loginResult.UserPassword, LoginControl.PlayerType.Channel, loginResult.SourceType);
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.HuaWei)
                        {
                            if (loginResult.LoginResult == eAppLoginResult.Login_Success)
                            {
                                CAppLogPrint.InfoFormat("huawei login success!");

                                _thirdLoginResult = loginResult;

                                Login(loginResult.account_uid_str, loginResult.UserPassword, LoginControl.PlayerType.Channel, loginResult.SourceType);

                            }
                            else
                            {
                                CAppLogPrint.InfoFormat("huawei login failed!");
                            }
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.XiGua)
                        {
                            if (loginResult.LoginResult == eAppLoginResult.Login_Success)
                            {
                                CAppLogPrint.InfoFormat("xigua login success!");

                                _thirdLoginResult = loginResult;

                                ControlManager.GetControl<LoginControl>().OnSDKLoginSuccess(loginResult);
                            }
                            else
                            {
                                CAppLogPrint.InfoFormat("xigua login failed!");
                            }
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.Pritefen)
                        {
                            if (loginResult.LoginResult == eAppLoginResult.Login_Success)
                            {
                                CAppLogPrint.InfoFormat("pritefen login success!");

                                _thirdLoginResult = loginResult;

                                Login(loginResult.account_uid_str, loginResult.UserPassword, LoginControl.PlayerType.Channel, loginResult.SourceType);

                            }
                            else
                            {
                                CAppLogPrint.InfoFormat("pritefen login failed!");
                            }
                        }
                        else if (loginResult.SourceType == eAppChannelSourceType.Pritefen_IOS)//IOS下账密方式登录
                        {
                            if (loginResult.LoginResult == eAppLoginResult.Login_Success)
                            {
                                CAppLogPrint.InfoFormat("pritefen_ios login success!");
                                _thirdLoginResult = loginResult;

                                // Unlike the other iOS account-password branch, success here goes
                                // straight through BindingAddress with operation 1, which reaches
                                // EnterGame_impl. On an iPhone build with platform flow on and
                                // this source type configured, that method calls Login with the
                                // stored result.
                                _iOperType = 1;
                                BindingAddress();
                            }
                            else
                            {
                                CAppLogPrint.InfoFormat("pritefen_ios login failed!");
                                Get<UIEnterHall>(ELogoState.EnterHall).ShowEnterType();
                            }
                        }
                    }
                }
                break;
            case eEventDefine.EventType_LoginResult:
                {
                    // A stored third-party result marks this as a channel login. Before anything
                    // is saved, the uid is replaced by the SDKAccount that LoginControl reports.
                    // The saved credentials and the platform's SDKAccount and UserUUID all use
                    // that id.
                    if (_thirdLoginResult != null)
                    {
                        LoginControl loginControl = ControlManager.GetControl<LoginControl>();

                        string sdkAccount = loginControl.SDKAccount;
                        _thirdLoginResult.account_uid_str = sdkAccount;
                        Singleton<PlatformManager>.Instance.platform.SDKAccount = sdkAccount;
                        Singleton<PlatformManager>.Instance.platform.UserUUID = sdkAccount;

                        CAppLogPrint.InfoFormat("渠道登录成功后，需要重新验证用户ID:{0}", sdkAccount);
                        CAppLogPrint.InfoFormat("------------------------------------>>>>第三方登陆：account:{0}, serverId:{1}, PlayerId:{2}, accountType:{3}", _thirdLoginResult.account_uid_str, ControlManager.GetControl<LoginControl>()._iCurChannel.ToString(), loginControl.PlayerId, _thirdLoginResult.AccountType.ToString());
                        
                        // The scene work of onEnterGame runs inside its Send_SyncData callback.
                        // The saves below follow the call that sends the sync.
                        onEnterGame();
                        //保存一份账密信息到本地
                        if (_thirdLoginResult.AccountType == eAccountType.eAccountType_Guest)
                        {
                            // Guest accounts are saved as Tourist and all others as Channel. This
                            // matches the player type that EnterGame_impl and IOSLogin later
                            // rebuild from a saved account.
                            Singleton<PlayerPrefsData>.Instance.SaveAccountPwd(_thirdLoginResult.account_uid_str, _thirdLoginResult.UserPassword, LoginControl.PlayerType.Tourist.ToString(), _thirdLoginResult.SourceType.ToString(),loginControl.PlayerId);
                        }
                        else
                        {
                            Singleton<PlayerPrefsData>.Instance.SaveAccountPwd(_thirdLoginResult.account_uid_str, _thirdLoginResult.UserPassword, LoginControl.PlayerType.Channel.ToString(), _thirdLoginResult.SourceType.ToString(),loginControl.PlayerId);
                        }
                        // The server is saved both per account and as the GameChannel preference,
                        // which BindingAddress reads on the next entry.
                        Singleton<PlayerPrefsData>.Instance.SaveServer(_thirdLoginResult.account_uid_str, ControlManager.GetControl<LoginControl>()._iCurChannel.ToString());
                        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.GameChannel, ControlManager.GetControl<LoginControl>()._iCurChannel);
                        QualityManager.Init();
                        // Cleared so that the next login result, for example a plain account
                        // login, takes the non-third-party branch.
                        _thirdLoginResult = null;
                    }
                    else
                    {
                        // A non-third-party result carries its code in an IntParam. Only code 0
                        // continues; any other code leaves the panel as it is.
                        IntParam result = param as IntParam;
                        if (result.paramInt == 0)
                        {
                            // The callback passed to Login or Register is invoked only on success,
                            // with the code 0.
                            if (loginCall != null)
                                loginCall(result.paramInt);

                            onEnterGame();

                            ulong PlayerID = ControlManager.GetControl<LoginControl>().PlayerId;
                            CAppLogPrint.InfoFormat("非第三方登录player id: {0}", PlayerID);

                            PlayerPrefsData.AccountPwd lastAccount = Singleton<PlayerPrefsData>.Instance.GetLatestAccount();
                            // If the latest saved account matches the static account, only the
                            // server and channel preference are updated. Otherwise the account is
                            // saved as an Account player with no channel source before the server
                            // is stored.
                            if (lastAccount.sAccount == account)
                            {
                                CAppLogPrint.InfoFormat("账号：{0}", lastAccount.ToString());
                                Singleton<PlayerPrefsData>.Instance.SaveServer(account, ControlManager.GetControl<LoginControl>()._iCurChannel.ToString());
                                Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.GameChannel, ControlManager.GetControl<LoginControl>()._iCurChannel);

                                QualityManager.Init();
                            }
                            else //新用户
                            {
                                Singleton<PlayerPrefsData>.Instance.SaveAccountPwd(account, password, LoginControl.PlayerType.Account.ToString(), eAppChannelSourceType.None.ToString(), ControlManager.GetControl<LoginControl>().PlayerId);
                                Singleton<PlayerPrefsData>.Instance.SaveServer(account, ControlManager.GetControl<LoginControl>()._iCurChannel.ToString());

                                //保存当前的服务器ID
                                Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.GameChannel, ControlManager.GetControl<LoginControl>()._iCurChannel);

                                QualityManager.Init();
                            }
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// SetVersion and SetResversion both forward to the Logo pack and do nothing when it is missing
    /// or of another type.
    /// </summary>
    public void SetVersion(string version)
    {
        UILogoShow ui = Get<UILogoShow>(ELogoState.Logo);
        if (ui != null)
        {
            ui.SetVersion(version);
        }
    }
    public void SetResversion(string resversion)
    {
        UILogoShow ui = Get<UILogoShow>(ELogoState.Logo);
        if (ui != null)
        {
            ui.SetResversion(resversion);
        }
    }
    /// <summary>
    /// 登陆
    /// </summary>
    /// <param name="userAccount"></param>
    /// <param name="pwd"></param>
    public void Login(string userAccount, string pwd, LoginControl.PlayerType playerType, eAppChannelSourceType channel,Action<int> action = null)
    {
        // Credentials are saved before the server-state request is sent. The static account,
        // password and loginCall are replaced only inside the callback. LoginControl.OnLogin then
        // sends the actual login, and its outcome is handled in ProcessEvent under
        // EventType_LoginResult.
        CAppLogPrint.InfoFormat("游戏登录account2:{0}", userAccount);
        Singleton<PlayerPrefsData>.Instance.SaveAccountPwd(userAccount, pwd, playerType.ToString(), channel.ToString(), ControlManager.GetControl<LoginControl>().PlayerId);
        ControlManager.GetControl<LoginControl>().Send_ServerState(userAccount, (response) =>
        {
            loginCall = action;
            account = userAccount;
            password = pwd;
            CAppLogPrint.InfoFormat("Send_ServerState-----> account:{0}, channel:{1}", account, (int)channel);
            ControlManager.GetControl<LoginControl>().OnLogin(account, pwd, playerType, channel);
        });
    }
    /// <summary>
    /// 注册
    /// </summary>
    /// <param name="code"></param>
    /// <param name="userAccount"></param>
    /// <param name="pwd"></param>
    public void Register(string code, string userAccount, string pwd, Action<int> action = null)
    {
        // Uses the same order as Login but saves no credentials first. OnRegister receives the
        // code with the account and password stored in the statics. When no third-party result is
        // stored, a successful result reaches the branch that saves the account if it differs from
        // the latest one.
        ControlManager.GetControl<LoginControl>().Send_ServerState(userAccount, (response) =>
        {
            loginCall = action;
            account = userAccount;
            password = pwd;

            ControlManager.GetControl<LoginControl>().OnRegister(code, account, pwd);
        });
    }

    /// <summary>
    /// Hides the enter container and the button found under it in every case. The register button
    /// under the open view is hidden only when platform flow is on.
    /// </summary>
    public void ShowThirdBtn()
    {
        _testBtn = UIUtils.FindGameObectByChild(transform, "logoPanel/enter");
        if (_testBtn != null)
        {
            _testBtn.SetActive(false);
        }

        Transform XiaoMiBtn = transform.Find("logoPanel/enter/Btn_XiaoMi");
        Transform accountBtn = transform.Find("logoPanel/open/right/Btn_register");
        if (ConfigData.isOpenPlatformFlow)
        {
            if (null != XiaoMiBtn)
            {
                XiaoMiBtn.gameObject.SetActive(false);
            }

            if (null != accountBtn)
            {
                accountBtn.gameObject.SetActive(false);
            }

        }
        else
        {
            if (null != XiaoMiBtn)
            {
                XiaoMiBtn.gameObject.SetActive(false);
            }
        }
    }

    #region unity
    /// <summary>
    /// Builds the sub-packs from fixed child paths. Any exception is caught and logged with its
    /// stack trace, so Awake runs to its end log. Later code may then find _dicLogo only partly
    /// filled or logo2Show null.
    /// </summary>
    void Awake()
    {
        // Instance is set before the try block, so it is available even if building the packs
        // fails.
        Instance = this;
        CAppLogPrint.InfoFormat("UILogoPanel.Awake Start");
        try
        {
            GlobalUI.RegesiterClickEvent(transform, Click);
            logo2Show = new UILogo2Show(UIUtils.FindComponentByChild<Transform>(transform, "logoPanel/logo2"));
            _dicLogo = new Dictionary<ELogoState, UILogoPackBase>();
            _dicLogo.Add(ELogoState.Logo, new UILogoShow(UIUtils.FindComponentByChild<Transform>(transform, "logoPanel/logo")));
            GameObject loadObject = UIUtils.FindGameObectByChild(transform, "logoPanel/load");
            GameObject load43Object = UIUtils.FindGameObectByChild(transform, "logoPanel/load43");

            _dicLogo.Add(ELogoState.Loading, new UILoadingPack(loadObject.transform));


            _dicLogo.Add(ELogoState.EnterHall, new UIEnterHall(UIUtils.FindComponentByChild<Transform>(transform, "logoPanel/open")));

            //暂时关闭 海外的快速登录
            ShowThirdBtn();
            // Every child tween whose tweenGroup is 1 or more is disabled here, while group 0
            // tweens keep their state. ShowLogo1 later calls Play(1, true) on the panel's
            // UIPlayTween.
            UITweener[] uiTweens_ = transform.GetComponentsInChildren<UITweener>();
            if (uiTweens_ != null)
            {
                foreach (UITweener tw in uiTweens_)
                {
                    if (tw.tweenGroup >= 1)
                    {
                        tw.enabled = false;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            CAppLogPrint.InfoFormat("UILogoPanel.Awake is error  {0} ", ex.StackTrace);
        }
        
        CAppLogPrint.InfoFormat("UILogoPanel.Awake End");
    }
    /// <summary>
    /// Registers the three events, refreshes the channel button and starts the UI music. It then
    /// either plays the intro logo on a fresh start or goes straight to the logo and entry views on
    /// a reconnect.
    /// </summary>
    void Start()
    {
        CAppLogPrint.InfoFormat("UILogoPanel.Start");

        EventManager.RegisterEvent(eEventDefine.EventType_SwitchingSceneStart, this);
        EventManager.RegisterEvent(eEventDefine.EventType_ThirdChannelBroadcast, this);
        EventManager.RegisterEvent(eEventDefine.EventType_LoginResult, this);

        // Every panel start resets the network mode to strong networking; Btn_DanJi later switches
        // it to single-game.
        ConfigData.NetStatus = ENetStatus.StrongNetWorking;
        Get<UIEnterHall>(ELogoState.EnterHall).RefreshChannelBtn();
        Singleton<SoundManager>.Instance.PlayUIBGMMusic(0);
        if (!bReConnect)
        {
            // The intro logo's completion callback hides it and records a timing point. It then
            // starts loading the language and word data and shows the main logo, whose tween
            // finish pairs with that data load to start scene asset loading.
            logo2Show.Show(delegate
            {
                logo2Show.Hide();
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_ShowLogoBeforLoadConfig_3, "UILogoPanel,游戏中的logo图标隐藏，uilogo界面显示", Utils.GetGameRunningTime());
                StartCoroutine(InitGameConfig());
                ShowState(ELogoState.Logo);
                ShowLogo1();
            });
        }
        else
        {
            // A reconnect skips the intro and shows EnterHall at once, which also hides Loading;
            // the logo tween starts after 0.2 seconds. InitGameConfig is not started on this path,
            // so isLoaded stays false in this instance and the tween finish does not start scene
            // asset loading.
            ShowState(ELogoState.Logo);
            ShowState(ELogoState.EnterHall);

            vp_Timer.In(0.2f, ShowLogo1, null);
            Get<UILogoShow>(ELogoState.Logo).ShowWarn();
            var enter = Get<UIEnterHall>(ELogoState.EnterHall);
            enter.RefreshChannelBtn();
        }
    }

    /// <summary>
    /// Unity calls OnEnable after Awake and before Start, so the platform splash is hidden as soon
    /// as the panel becomes active.
    /// </summary>
    void OnEnable()
    {
        CAppLogPrint.InfoFormat("UILogoPanel.OnEnable");
        Singleton<PlatformManager>.Instance.platform.HideSplash();
    }

    /// <summary>
    /// Unregisters the three events first so that no handler reaches a destroyed panel, and clears
    /// Instance so InitLogoPanel can build a new one. It then releases each pack and owned helper
    /// before unloading unused assets and forcing a garbage collection.
    /// </summary>
    void OnDestroy()
    {
        EventManager.UnRegisterEvent(eEventDefine.EventType_SwitchingSceneStart, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_ThirdChannelBroadcast, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_LoginResult, this);

        Instance = null;

        // Keys are copied to an array first, so entries can be set to null while looping.
        ELogoState[] logoStates = _dicLogo.Keys.ToArray();
        for (int i = 0, max = logoStates.Length; i < max; i++)
        {
            _dicLogo[logoStates[i]].ClearDataComponent();
            _dicLogo[logoStates[i]] = null;
        }

        _dicLogo.Clear();
        _dicLogo = null;

        if (logo2Show != null)
        {
            logo2Show.ClearDataComponent();
            logo2Show = null;
        }
        _testBtn = null;
        if (_NewAddressDownload != null)
        {
            _NewAddressDownload.Destroy();
        }
        _NewAddressDownload = null;

        if (langangeAndWords != null)
        {
            langangeAndWords.Clear();
        }
        langangeAndWords = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    #endregion unity

    #region ui

    /// <summary>
    /// 按钮点击事件
    /// </summary>
    /// <param name="go"></param>
    void Click(GameObject go)
    {
        // Dispatches by the clicked object's name. Any unlisted name goes to TestScene, which
        // accepts only "Btn_" followed by digits.
        switch (go.name)
        {
            case "Btn_notice":
                {
                    Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_OpenNotice_48, "打开公告事件打点", Utils.GetGameRunningTime());
                    // If reading notice info from the loading pack throws for any reason, the
                    // notice panel opens with ConfigData.dicNotice instead.
                    try
                    {
                        Dictionary<string, string> notice = null;
                        notice = Get<UILoadingPack>(ELogoState.Loading).checkRes.getNoticeInfo();
                        GUIManager.Instance.ShowPanel<UINoticePanel>(null, notice);
                    }
                    catch
                    {
                        GUIManager.Instance.ShowPanel<UINoticePanel>(null, ConfigData.dicNotice);
                    }
                }
                break;
            case "Btn_register":
                // Operation 2 makes BindingAddress open the login popup after binding the server
                // URLs.
                _iOperType = 2;
                BindingAddress();
                break;
            case "Btn_movecode":
                {
                    // Move code login needs both fields. An empty key and an empty password each
                    // show their own warning and return before LoginControl is called.
                    Action<string, string> callback = (string tkey, string pwd) =>
                    {
                        CAppLogPrint.InfoFormat("移行码：{0}", tkey);
                        if (string.IsNullOrEmpty(tkey))
                        {
                            UIPublicManager.OpenDialogWarnText("NoticeMsg_tip_inputDataPassWord");
                            return;
                        }

                        if (string.IsNullOrEmpty(pwd))
                        {
                            UIPublicManager.OpenDialogWarnText("NoticeMsg_tip_DataTranslateFailed");
                            return;
                        }

                        ControlManager.GetControl<LoginControl>().UseMoveCode_Login(tkey, pwd, OnUseMoveCodeResponse);

                    };
                    // Returns its input unchanged, so this popup adds no filtering of its own.
                    Func<string, string> check = (string str) =>
                    {
                        return str;
                    };

                    // Opens the two-field input popup with the callback and check above.
                    // OnUseMoveCodeResponse removes the popup after a successful response.
                    GUIManager.Instance.ShowPanel<UIPopPlayerInput>(EPopInput.TwoInput,
                                                                                    "PlayerInput_tip_OK",
                                                                                    "PlayerInput_tip_fbCancel",
                                                                                    "PlayerInput_tip_Accountconnect",
                                                                                    "PlayerInput_tip_Accountconnect_des",
                                                                                    callback,
                                                                                    check,
                                                                                    12, 16,
                                                                                    "PlayerInput_tip_Ac_inputdes",
                                                                                    "PlayerInput_tip_Ac_inputkey");
                }
                break;
            case "Btn_XiaoMi":
                break;
            case "Btn_enter":
                {
                    // For one configured source type, if its SDK has not logged in yet, the enter
                    // button only refreshes that entry view and returns without binding a server
                    // or logging in.
                    if (ConfigData.eACSType == eAppChannelSourceType.Tencent && !Singleton<PlatformManager>.Instance.platform.SDKHasLogin())
                    {
                        UIEnterHall uIEnter = Instance.Get<UIEnterHall>(ELogoState.EnterHall);
                        if (uIEnter != null)
                        {
                            uIEnter.RefreshTencent();
                        }
                        return;
                    }
                    Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_GameStart_50, "点击开始游戏事件打点", Utils.GetGameRunningTime());
                    // Operation 1 routes BindingAddress to EnterGame_impl.
                    _iOperType = 1;
                    BindingAddress();
                }
                break;
            case "Btn_DanJi":
                {
                    // Single-game mode makes autoLogin use the device MAC address and default
                    // password as a Tourist, whatever account was saved before. Unless bisQuik is
                    // set, onEnterGame then picks EnterState 0.
                    ConfigData.NetStatus = ENetStatus.SingleGame;
                    HideState(ELogoState.Loading);
                    autoLogin();
                }
                break;
            case "Btn_channel":
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_OpenGameChannelPanel_47, "打开选服事件打点", Utils.GetGameRunningTime());
                GUIManager.Instance.ShowPanel<UIGameChannelPanel>();
                break;
            case "Btn_tourist":
                {
                    // Both dialog callbacks do the same thing: switch the entry view to the
                    // switch-login type and remove the dialog.
                    UIPublicManager.OpenDialogOKAndCancel(
                        () =>
                        {
                            Get<UIEnterHall>(ELogoState.EnterHall).LoginType(eLoginType.eLoginType_Switch);
                            GUIManager.Instance.RemovePanel<UIDialogOkAndCancel>();

                        }, () =>
                        {
                            Get<UIEnterHall>(ELogoState.EnterHall).LoginType(eLoginType.eLoginType_Switch);
                            GUIManager.Instance.RemovePanel<UIDialogOkAndCancel>();
                        },
                        EDialog2.LoginNotice,
                        Language.ValueForKey("LoginPop_tip_loginDialogTitle"),
                        string.Empty,
                        Language.ValueForKey("LoginPop_tip_loginDialogContent"));

                    

                }
                break;
            case "Btn_mi":
                Get<UIEnterHall>(ELogoState.EnterHall).LoginType(eLoginType.eLoginType_Switch);
                break;
            case "Btn_qq":
                // This case and the next store a LoginType parameter on the platform, then follow
                // the Btn_enter path without its SDK-login check.
                Singleton<PlatformManager>.Instance.platform.SetParams("LoginType", "qq");
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_GameStart_50, "点击开始游戏事件打点", Utils.GetGameRunningTime());
                _iOperType = 1;
                BindingAddress();
                break;
            case "Btn_wx":
                Singleton<PlatformManager>.Instance.platform.SetParams("LoginType", "wx");
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_GameStart_50, "点击开始游戏事件打点", Utils.GetGameRunningTime());
                _iOperType = 1;
                BindingAddress();
                break;
            case "Btn_binding":
                Get<UIEnterHall>(ELogoState.EnterHall).LoginType(eLoginType.eLoginType_Binding);
                break;
            case "Btn_change":
                CAppLogPrint.InfoFormat("SDK---> change account...");
                Get<UIEnterHall>(ELogoState.EnterHall).LoginType(eLoginType.eLoginType_Switch);
                break;
            case "Btn_FeedBack":
                {
                    CAppLogPrint.InfoFormat("客服反馈 ");
                    // The id sent to Get_CheckDosdkState starts empty. It becomes the latest saved
                    // account's player id when one exists, and a stored successful third-party uid
                    // overrides it.
                    string playerIdStr = string.Empty;
                    PlayerPrefsData.AccountPwd lastAccount = Singleton<PlayerPrefsData>.Instance.GetLatestAccount();
                    if (lastAccount != null)
                    {
                        CAppLogPrint.InfoFormat("-----------------------> 有上次登录数据，账号的playerId:{0}, account:{1}",lastAccount.ulID, lastAccount.sAccount);
                        playerIdStr = lastAccount.ulID.ToString();
                    }

                    if(_thirdLoginResult != null && _thirdLoginResult.LoginResult == eAppLoginResult.Login_Success && !string.IsNullOrEmpty(_thirdLoginResult.account_uid_str))
                    {
                        CAppLogPrint.InfoFormat("---------> 如果第三方登录成功， 用第三方的account:{0}", _thirdLoginResult.account_uid_str);
                        playerIdStr = _thirdLoginResult.account_uid_str;
                    }
                    ControlManager.GetControl<LoginControl>().Get_CheckDosdkState(playerIdStr,
                        (a) =>
                        {
                            // The check callback closes the loading dialog and builds the feedback
                            // notice. The notice's callback acts only on "SendEmailInfo": it fills
                            // an email record and hands it to the platform.
                            UIPublicManager.CloseDialogLoading(false);
                            CAppLogPrint.InfoFormat("------检查结果:{0}", ControlManager.GetControl<LoginControl>().dosdkPlayerId.ToString());
                            Dictionary<string, string> feedBackDic = new Dictionary<string, string>();
                            Action<string> callback = (str) =>
                            {
                                if (str == "SendEmailInfo")
                                {
                                    SendEmailBase emailBase = new SendEmailBase();
                                    // Index 0 is the default when no server has been saved. When
                                    // the table has no row for the index, the serverid URL entry
                                    // is used instead.
                                    int index = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel, 0);
                                    Table_GameChannel currServer = TableInit.GameChannel[index];
                                    if(currServer != null)
                                    {
                                        emailBase.serverid = currServer.sChannelName;
                                    }
                                    else
                                    {
                                        emailBase.serverid = CUrlManager.GetUrlByLogicName("serverid");
                                    }
                                    CAppLogPrint.InfoFormat("----------> 使用检查状态后的playerId :{0}", ControlManager.GetControl<LoginControl>().dosdkPlayerId.ToString());
                                    if (!string.IsNullOrEmpty(ControlManager.GetControl<LoginControl>().dosdkPlayerId.ToString()))
                                    {
                                        emailBase.playerid = ControlManager.GetControl<LoginControl>().dosdkPlayerId.ToString();
                                    }
                                    // The timestamp uses the device's local time in the current
                                    // culture's default format.
                                    emailBase.time = System.DateTime.Now.ToString();
                                    emailBase.version = ConfigData.CurrentVersion;
                                    emailBase.context = string.Empty;
                                    CAppLogPrint.InfoFormat("FeedBack : " + emailBase.ToJsonString());
                                    Singleton<PlatformManager>.Instance.platform.SendEmailInfo(emailBase);
                                }
                            };

                            feedBackDic.Add("title_0", Language.ValueForKey("SetFrame_GM_title"));
                            // "&" in the localized content marks line breaks, turned into newlines
                            // here.
                            feedBackDic.Add("content_0", Language.ValueForKey("SetFrame_GM_content").Replace("&", "\n"));
                            feedBackDic.Add("picLeft", "Picture/notice/notice_pic_left01.png");
                            feedBackDic.Add("font_title", "24");
                            feedBackDic.Add("font_content", "20");

                            GUIManager.Instance.ShowPanel<UINoticePanel>(null, feedBackDic, Language.ValueForKey("SetFrame_GM"),
                                                                                            "ui-denglu-kefu01",
                                                                                            callback);
                        }
                    );
                }
                break;
            case "Btn_language":
                    GUIManager.Instance.ShowPanel<UILanguagePop>();
                break;
            default:
                TestScene(go.name);
                break;
        }
    }

    /// <summary>
    /// Shows the success warning, removes the two-field input popup if it is still open and hides
    /// the move code button. The response itself is only logged, not inspected.
    /// </summary>
    void OnUseMoveCodeResponse(ResponseBase rb)
    {
        CAppLogPrint.InfoFormat("Move Code Response:{0}", rb);

        UIPublicManager.OpenDialogWarnText("NoticeMsg_tip_DataTranslateSuccess");

        var panel = GUIManager.Instance.GetPanel<UIPopPlayerInput>();
        if (panel != null)
        {
            GUIManager.Instance.RemovePanel<UIPopPlayerInput>();
        }

        Get<UIEnterHall>(ELogoState.EnterHall).HideMoveCodeBtn();
    }

    #endregion ui

    #region funciton

    void TestScene(string strBtn)
    {
        // The quick flag is set before validation, so even a rejected name leaves
        // ConfigData.bisQuik true. For example, "Btn_123" becomes "123", matches ^\d+$ and sets
        // the test scene id to 123, while "Btn_abc" logs an error and returns.
        ConfigData.bisQuik = true;

        strBtn = strBtn.Replace("Btn_", "");
        Regex reg = new Regex(@"^\d+$");

        if (reg.IsMatch(strBtn))
        {
            Tags.scene_TestID = Utils.ToInt32(strBtn);
        }
        else
        {
            CAppLogPrint.ErrorFormat("SceneID is Error  ------{0}", strBtn);
            return;
        }
        // A valid id hides Loading and logs in like the single-game path. Because bisQuik is set,
        // onEnterGame picks EnterState 3, the test match scene.
        HideState(ELogoState.Loading);
        autoLogin();
    }
    /// <summary>
    /// Plays the panel's UIPlayTween and sets finishAnim when it ends. Scene asset loading starts
    /// from whichever of this callback and initGameShow runs second, because each sets its own flag
    /// and then checks both.
    /// </summary>
    private void ShowLogo1()
    {
        UIPlayTween tween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);
        if (tween != null)
        {
            tween.AddFinish(
                delegate()
                {
                    finishAnim = true;
                    if (isLoaded && finishAnim)
                    {
                        // The "public" scene's UI resources come first and the login scene's list
                        // is appended, giving one list for StartLoadSceneAsset.
                        var list = SceneManager.GetUIResBySceneName("public");
                        var _list = SceneManager.GetUIResBySceneName("02_Test_LoginScene");
                        list.AddRange(_list);
                        StartCoroutine(StartLoadSceneAsset(list));
                    }
                }
                );
            tween.Play(1, true);
        }
    }

    /// <summary>
    /// Handles three cases. With no saved account, or in single-game mode, it logs in as a Tourist
    /// with the device MAC address and default password. After a used move code, it logs in with
    /// that MAC address but the saved player type and channel. Otherwise it logs in as Channel with
    /// no channel source, using the saved account, or on reconnect the static credentials kept from
    /// before.
    /// </summary>
    void autoLogin()
    {
        PlayerPrefsData.AccountPwd latestAccount;

        latestAccount = Singleton<PlayerPrefsData>.Instance.GetLatestAccount();

        //玩家是否登录过游戏
        if (latestAccount == null || string.IsNullOrEmpty(latestAccount.sAccount) || ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            //没有登陆过 使用mac地址登录
            account = Utils.GetDeviceMacAddress();
            password = PlayerPrefsData.sDefaultPwd;

            Login(account, password, LoginControl.PlayerType.Tourist, eAppChannelSourceType.None);
        }
        else
        {
            if (ControlManager.GetControl<LoginControl>() != null && ControlManager.GetControl<LoginControl>().movecodeState == 1)
            {
                CAppLogPrint.InfoFormat(" 已经使用过移行码登录。。。{0}", Utils.GetDeviceMacAddress());
                account = Utils.GetDeviceMacAddress();
                password = PlayerPrefsData.sDefaultPwd;

                // Both saved strings must be member names of their enums or Enum.Parse throws.
                // Login and the login-result handler write them with ToString.
                LoginControl.PlayerType playerType = (LoginControl.PlayerType)System.Enum.Parse(typeof(LoginControl.PlayerType), latestAccount.sPlayerType);
                eAppChannelSourceType channel = (eAppChannelSourceType)System.Enum.Parse(typeof(eAppChannelSourceType), latestAccount.sChannel);
                CAppLogPrint.InfoFormat("使用账号移行码登录，老账号:{0},type:{1}, channel:{2}", latestAccount.sAccount,playerType.ToString(), channel.ToString());
                Login(account, password, playerType, channel);

                return;
            }

            //玩家登陆过使用 最后一次登陆的账号登录游戏
            if (!bReConnect)//不是重连
            {
                account = latestAccount.sAccount;
                password = latestAccount.sPwd;
            }

            CAppLogPrint.InfoFormat("没有使用移行码登录:{0}", account);
            Login(account, password, LoginControl.PlayerType.Channel, eAppChannelSourceType.None); //不管是不是第三方登录，使用的账号都是第三方账号
        }
    }

    /// <summary>
    /// Sends a sync for four models, and only its callback finishes the login data, computes the
    /// guide number, picks EnterState and enters a scene. For example, when not quick and
    /// networked, guide number 1000 gives state 1 and the battle scene setup, and any other number
    /// gives state 0 and the hall.
    /// </summary>
    void onEnterGame()
    {
        ControlManager.GetControl<CommonControl>().Send_SyncData((response) =>
        {
            ControlManager.GetControl<LoginControl>().LoginInitDataFinish();

            UIPublicManager.CloseDialogLoading();

            // With guides turned off, the guide number is set to -1 before CalculateGuideNo runs.
            if (!ConfigData.bGuideOpen)
            {
                GuideStatic.SetGuideNo(-1, "LoginControl");
            }

            GuideStatic.CalculateGuideNo();

            if (ConfigData.bisQuik)
            {
                UpdateState(3);
            }
            else if (ConfigData.NetStatus == ENetStatus.SingleGame)
            {
                UpdateState(0);
            }
            else
            {
                int noviceState = GuideStatic.GetGuideNo();
                if (noviceState == 1000)
                {
                    UpdateState(1);
                }
                else
                {
                    UpdateState(0);
                }

            }
            GuideStatic.Init();

            CUrlManager.Init();
            // States 2 and 3 enter the same test match scene; a value outside 0 to 3 enters no
            // scene.
            switch (EnterState)
            {
                case 0:
                    SceneManager.Instance.EnterHallScene(typeof(UIMainView).Name);
                    break;
                case 1:
                    SceneManager.Instance.InitBattleSceneData(10010000, EGameMatchType.NormalPVE);
                    break;
                case 2:
                    //战斗场景用于测试
                    SceneManager.Instance.EnterTestMatchScene(10010001, EGameMatchType.NormalPVE);
                    break;
                case 3:
                    SceneManager.Instance.EnterTestMatchScene(10010001, EGameMatchType.NormalPVE);
                    break;
            }
        }, new ModelBase[] { ModelManager.GetModel<PlayerAttriModel>(),
        ModelManager.GetModel<GameBagManagerModel>(),
        ModelManager.GetModel<ActivityModel>(),
        ModelManager.GetModel<GameFriendModel>() });
    }
    /// <summary>
    /// Shows Loading and requests every listed asset. It then waits for the local configs before
    /// setting _bLoadRes and recording a timing point. At the end of the frame it initializes the
    /// SDK for one source type, sets the displayed version and starts the loading pack's check.
    /// </summary>
    IEnumerator StartLoadSceneAsset(List<LoadingAssetConfig> _loadData)
    {
        ShowState(ELogoState.Loading);
        string assetPath;
        foreach (LoadingAssetConfig config in _loadData)
        {
            assetPath = config.AssetPath;
            // The loaded objects are discarded; only the load call itself matters here.
            ResourceManager.LoadResource<GameObject>(config.AssetPath, config.AssetType);
        }

        // Everything below waits until the local config coroutine has finished.
        yield return StartCoroutine(LoadConfigs.LoadConfigFromABLocal());
        _bLoadRes = true;
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_ShowLogoFinishStartCheckConfig_4, "开始加载场景资源", Utils.GetGameRunningTime());
        yield return new WaitForEndOfFrame();
        if (ConfigData.eACSType == eAppChannelSourceType.Tencent) //qq微信启动
        {
            Singleton<PlatformManager>.Instance.platform.SDKInit();
        }
        SetAPPVersion();

        Get<UILoadingPack>(ELogoState.Loading).StartCheck();
    }
    /// <summary>
    /// Counts InitGameConfig runs; it is used only in that method's log line.
    /// </summary>
    int manifestLoadCount = 0;

    /// <summary>
    /// Built at the end of InitGameConfig with initGameShow as its callback; OnDestroy clears and
    /// drops it.
    /// </summary>
    InitLanggeAndWords langangeAndWords;
    /// <summary>
    /// 加载本地化文本与屏蔽词
    /// </summary>
    /// <returns></returns>
    IEnumerator InitGameConfig()
    {
        // Loads the language bytes, then the filter word text, each with an async Resources
        // request. Either may be missing, which leaves null language content or an empty word
        // string, and both still go to InitLanggeAndWords. A manifest that is not loaded is only
        // logged as an error.
        manifestLoadCount++;
        if (!ResourceManager.ManifestIsLoad())
        {
            CAppLogPrint.ErrorFormat("------------------------------Manifest not load-------------------------------------");
        }
        CAppLogPrint.InfoFormat("--------------- ManifestLoad End {0} ----------------{1}",manifestLoadCount, Utils.GetNowTime());

        string languagePath = Language.InitLocal(true);
        string languageName = Path.GetFileNameWithoutExtension(languagePath);
        // GetFileNameWithoutExtension strips ".bytes" because Resources paths leave out file
        // extensions.
        string lanBytes = FileUtils.CombinePathAndFile("Config/Languages", Path.GetFileNameWithoutExtension("languages.bytes"));
        Dictionary<string, byte[]> languageContent = null;
        ResourceRequest request = Resources.LoadAsync<TextAsset>(lanBytes);
        yield return request;
        TextAsset asset = request.asset as TextAsset;
        if (asset != null)
        {
            byte[] bytes = asset.bytes;
            languageContent = FileUtils.ParseBytes(bytes);
        }

        string wordPath = WordFilter.InitLocal();
        string wordsContent = string.Empty;
        ResourceRequest requestWord = Resources.LoadAsync<TextAsset>(wordPath);
        yield return requestWord;
        TextAsset assetWord = requestWord.asset as TextAsset;
        if (assetWord != null)
        {
            wordsContent = assetWord.text;
        }
        langangeAndWords = new InitLanggeAndWords(languageContent, wordsContent, initGameShow);
    }

    private bool isLoaded = false;
    private bool finishAnim = false;

    /// <summary>
    /// Callback from InitLanggeAndWords. It sets isLoaded and calls the logo pack's ShowWarn, then
    /// starts scene asset loading if the logo tween has already finished.
    /// </summary>
    void initGameShow()
    {
        isLoaded = true;
        Get<UILogoShow>(ELogoState.Logo).ShowWarn();
        if (isLoaded && finishAnim)
        {
            var list = SceneManager.GetUIResBySceneName("public");
            var _list = SceneManager.GetUIResBySceneName("02_Test_LoginScene");//得到scenes/UI/public_modules/需要加载列表
            list.AddRange(_list);
            StartCoroutine(StartLoadSceneAsset(list));
        }
    }

    /// <summary>
    /// 绑定地址
    /// </summary>
    public void BindingAddress()
    {
        // Picks the server from the saved GameChannel preference, default 0. If the table has no
        // such row, it falls back to GetNewChannelInfo and saves that row's iTableId. The chosen
        // address then rebuilds CUrlManager's URL table and the control URLs before _iOperType
        // decides what follows.
        int iChannel = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel, 0);
        Table_GameChannel currChannel = TableInit.GameChannel[iChannel];
        if (currChannel == null)
        {
            currChannel = TableInit.GameChannel.GetNewChannelInfo();
        }

        if (currChannel != null)
        {
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.GameChannel, currChannel.iTableId);
        }
        else
        {
            CAppLogPrint.ErrorFormat("BindingAddress is null {0 }", iChannel);
        }

        CAppLogPrint.InfoFormat("选区登陆地址对应的ID : {0}", currChannel.sAddress);
        ControlManager.GetControl<LoginControl>()._iCurChannel = iChannel;
        // The URL table is cleared and replaced before InitControlUrl, so the controls pick up the
        // new server's addresses.
        CUrlManager._dicUrl.Clear();
        CUrlManager._dicUrl = CUrlManager.GetServerUrl(currChannel.sAddress);
        ControlManager.InitControlUrl();

        if (_iOperType == 2)
        {
            GUIManager.Instance.ShowPanel<UILoginPop>();
        }
        else if (_iOperType == 1)
        {
            EnterGame_impl();
        }
    }
    /// <summary>
    /// 进入游戏
    /// </summary>
    public void EnterGame_impl()
    {
        // Without platform flow, or on platforms other than iPhone and Android, it hides Loading
        // and runs autoLogin. On Android it starts either SDK login or SDK init. On iPhone the
        // configured source type picks among IOSLogin, a login from a stored or saved result, and
        // SDK init.
        if (ConfigData.isOpenPlatformFlow)
        {
            CAppLogPrint.InfoFormat("SDK---> BTN ENTER ...");
            HideState(ELogoState.Loading);
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if(ConfigData.eACSType == eAppChannelSourceType.Xiao_Mi || ConfigData.eACSType == eAppChannelSourceType.Xiao_Mi_IOS)
                {
                    IOSLogin();
                }
                else if(ConfigData.eACSType == eAppChannelSourceType.DOSDK || ConfigData.eACSType == eAppChannelSourceType.DOSDK_IOS)
                {
                    CAppLogPrint.InfoFormat("DoSDK---> ios平台 点击进入游戏...");
                    // A used move code skips the SDK and logs in through autoLogin.
                    if (ControlManager.GetControl<LoginControl>() != null && ControlManager.GetControl<LoginControl>().movecodeState == 1)//使用过移行码登录的直接进
                    {
                        CAppLogPrint.InfoFormat("移行码。。。");
                        autoLogin();
                        return;
                    }
                    // Without a usable stored success, the latest saved account becomes a stored
                    // result: guest for a Tourist, normal user otherwise. It then logs in with its
                    // saved player type and channel. With no saved account, the entry view
                    // switches to the switch-login type.
                    if (_thirdLoginResult == null || string.IsNullOrEmpty(_thirdLoginResult.account_uid_str) || _thirdLoginResult.LoginResult != eAppLoginResult.Login_Success)
                    {
                        PlayerPrefsData.AccountPwd lastAccount = Singleton<PlayerPrefsData>.Instance.GetLatestAccount();
                        if (lastAccount != null)
                        {
                            CAppLogPrint.InfoFormat("------> 最近登陆的账号：{0}, 用户类型:{1}, 渠道:{2}", lastAccount.sAccount, lastAccount.sPlayerType, lastAccount.sChannel);
                        }
                        if (lastAccount != null && !string.IsNullOrEmpty(lastAccount.sAccount))
                        {
                            CAppLogPrint.InfoFormat("-----用渠道要求的类型登录-------");
                            _thirdLoginResult = new LoginResultInfoBase();

                            _thirdLoginResult.account_uid_str = lastAccount.sAccount;
                            _thirdLoginResult.UserPassword = lastAccount.sPwd;
                            _thirdLoginResult.SourceType = (eAppChannelSourceType)System.Enum.Parse(typeof(eAppChannelSourceType), lastAccount.sChannel);
                            LoginControl.PlayerType playerType = (LoginControl.PlayerType)System.Enum.Parse(typeof(LoginControl.PlayerType), lastAccount.sPlayerType);
                            if(playerType == LoginControl.PlayerType.Tourist)
                            {
                                _thirdLoginResult.AccountType = eAccountType.eAccountType_Guest;
                                _thirdLoginResult.account_type = (int)_thirdLoginResult.AccountType;
                                Login(lastAccount.sAccount, lastAccount.sPwd, playerType, (eAppChannelSourceType)System.Enum.Parse(typeof(eAppChannelSourceType), lastAccount.sChannel));
                            }
                            else
                            {
                                _thirdLoginResult.AccountType = eAccountType.eAccountType_NormalUser;
                                _thirdLoginResult.account_type = (int)_thirdLoginResult.AccountType;
                                Login(lastAccount.sAccount, lastAccount.sPwd, playerType, (eAppChannelSourceType)System.Enum.Parse(typeof(eAppChannelSourceType), lastAccount.sChannel));
                            }
                           
                        }
                        else
                        {
                            CAppLogPrint.InfoFormat("账号数据为空！！");
                            Get<UIEnterHall>(ELogoState.EnterHall).LoginType(eLoginType.eLoginType_Switch);
                        }
                    }
                    else
                    {
                        // A stored success logs in as Tourist for guest accounts and as Channel
                        // for every other account type.
                        if(_thirdLoginResult.AccountType == eAccountType.eAccountType_Guest)
                        {
                            Login(_thirdLoginResult.account_uid_str, _thirdLoginResult.UserPassword, LoginControl.PlayerType.Tourist, _thirdLoginResult.SourceType);
                        }
                        else
                        {
                            Login(_thirdLoginResult.account_uid_str, _thirdLoginResult.UserPassword, LoginControl.PlayerType.Channel, _thirdLoginResult.SourceType);
                        }
                    }
                    
                }
                else if (ConfigData.eACSType == eAppChannelSourceType.Pritefen_IOS)//IOS下账密方式登录
                {
                    CAppLogPrint.InfoFormat("PritefenSDK---> ios平台 点击进入游戏...");
                    // A stored successful result logs in directly; otherwise SDKInit is called
                    // instead.
                    if (_thirdLoginResult != null && _thirdLoginResult.LoginResult == eAppLoginResult.Login_Success)
                    {
                        Login(_thirdLoginResult.account_uid_str, _thirdLoginResult.UserPassword, LoginControl.PlayerType.Channel, _thirdLoginResult.SourceType);
                    }
                    else//进行登录流程
                    {
                        Singleton<PlatformManager>.Instance.platform.SDKInit();
                    }
                }
                else
                {
                    Singleton<PlatformManager>.Instance.platform.SDKInit();
                }
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (ConfigData.eACSType == eAppChannelSourceType.Tencent)
                {
                    Singleton<PlatformManager>.Instance.platform.SDKLogin();
                }
                else
                {
                    Singleton<PlatformManager>.Instance.platform.SDKInit();
                }
            }
            else
            {
                CAppLogPrint.InfoFormat("没有接入渠道并且并非ios安卓平台的登录。。。");
                HideState(ELogoState.Loading);
                autoLogin();
            }
        }
        else
        {
            HideState(ELogoState.Loading);
            autoLogin();
        }
    }

    /// <summary>
    /// Starts from CUrlManager's app version and replaces it with the platform's version name when
    /// the platform says to show it. The result goes to SetResversion, not SetVersion.
    /// </summary>
    private void SetAPPVersion()
    {
        string appVersion = CUrlManager.GetAPPVersion();
        CAppLogPrint.InfoFormat("------------>  appversion :{0}",appVersion);
        if (Singleton<PlatformManager>.Instance.platform.IsShowVersion)
        {
            appVersion = Singleton<PlatformManager>.Instance.platform.GetVersionName();
        }
        SetResversion(appVersion);
    }

    /// <summary>
    /// Sets _reLoginSdk first, so a later success in the branch that checks it logs in
    /// automatically. On Android it restarts SDK login or init, and on iPhone it only switches the
    /// entry view. Any other platform with platform flow on gets nothing beyond the flag, and
    /// without platform flow it falls back to autoLogin.
    /// </summary>
    public void ReLoginSDK()
    {
        _reLoginSdk = true;
        CAppLogPrint.InfoFormat("-------> ReLoginSDK, 这个主要是为了处理loginSession 失败的情况");
        if (ConfigData.isOpenPlatformFlow)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (ConfigData.eACSType == eAppChannelSourceType.Tencent)
                {
                    Singleton<PlatformManager>.Instance.platform.SDKLogin();
                }
                else
                {
                    Singleton<PlatformManager>.Instance.platform.SDKInit();
                }

            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Get<UIEnterHall>(ELogoState.EnterHall).LoginType(eLoginType.eLoginType_Switch);
            }
        }
        else
        {
            HideState(ELogoState.Loading);
            autoLogin();
        }
    }

    /// <summary>
    /// Follows the same saved-account logic as EnterGame_impl, except that guest accounts first get
    /// a two-button dialog. The first callback opens the binding view for two source types and the
    /// switch view otherwise. The second callback logs in as the guest anyway. Normal accounts log
    /// in directly.
    /// </summary>
    public void IOSLogin()
    {
        if (_thirdLoginResult == null || string.IsNullOrEmpty(_thirdLoginResult.account_uid_str) || _thirdLoginResult.LoginResult != eAppLoginResult.Login_Success)
        {
            PlayerPrefsData.AccountPwd lastAccount = Singleton<PlayerPrefsData>.Instance.GetLatestAccount();
            if (lastAccount != null)
            {
                CAppLogPrint.InfoFormat("------> 最近登陆的账号：{0}, 用户类型:{1}, 渠道:{2}", lastAccount.sAccount, lastAccount.sPlayerType, lastAccount.sChannel);
            }

            if (lastAccount != null && !string.IsNullOrEmpty(lastAccount.sAccount))
            {
                _thirdLoginResult = new LoginResultInfoBase();
                _thirdLoginResult.account_uid_str = lastAccount.sAccount;
                _thirdLoginResult.UserPassword = lastAccount.sPwd;
                _thirdLoginResult.SourceType = (eAppChannelSourceType)System.Enum.Parse(typeof(eAppChannelSourceType), lastAccount.sChannel);
                // The parsed player type decides between guest and normal account; both saved
                // strings must be enum member names or Enum.Parse throws.
                LoginControl.PlayerType _type = (LoginControl.PlayerType)System.Enum.Parse(typeof(LoginControl.PlayerType), lastAccount.sPlayerType);
                if (_type == LoginControl.PlayerType.Tourist)//游客账号
                {
                    _thirdLoginResult.AccountType = eAccountType.eAccountType_Guest;
                    _thirdLoginResult.account_type = (int)_thirdLoginResult.AccountType;
                    UIPublicManager.OpenDialogOKAndCancel(
                        () =>
                        {
                            if (ConfigData.eACSType == eAppChannelSourceType.DOSDK || ConfigData.eACSType == eAppChannelSourceType.DOSDK_IOS)
                            {
                                Get<UIEnterHall>(ELogoState.EnterHall).LoginType(eLoginType.eLoginType_Binding);
                            }
                            else
                            {
                                Get<UIEnterHall>(ELogoState.EnterHall).LoginType(eLoginType.eLoginType_Switch);
                            }
                        }, () =>
                        {
                            // The lambda captures the lastAccount reference, so the guest login
                            // uses that saved record when the button is pressed.
                            Login(lastAccount.sAccount, lastAccount.sPwd, _type, (eAppChannelSourceType)System.Enum.Parse(typeof(eAppChannelSourceType), lastAccount.sChannel));
                        },
                        EDialog2.Normal,
                        Language.ValueForKey("LoginPop_tip_bindingAccountTitle"),
                        Language.ValueForKey("LoginPop_tip_bindingAccountContent"),
                        null,
                        Language.ValueForKey("LoginPop_tip_bindingAccountTrue"),
                        Language.ValueForKey("LoginPop_tip_bindingAccountFalse"));

                }
                else
                {
                    _thirdLoginResult.AccountType = eAccountType.eAccountType_NormalUser;
                    _thirdLoginResult.account_type = (int)_thirdLoginResult.AccountType;
                    Login(lastAccount.sAccount, lastAccount.sPwd, _type, (eAppChannelSourceType)System.Enum.Parse(typeof(eAppChannelSourceType), lastAccount.sChannel));
                }
            }
            else
            {
                CAppLogPrint.InfoFormat("账号数据为空！！");
                Get<UIEnterHall>(ELogoState.EnterHall).LoginType(eLoginType.eLoginType_Switch);
            }
        }
        else
        {

            CAppLogPrint.InfoFormat("SDK---> BTN ENTER: TYPE:{0}", _thirdLoginResult.AccountType.ToString());
            eAccountType _type = (eAccountType)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.AccountType, 0);
            if (_thirdLoginResult.AccountType == eAccountType.eAccountType_Guest)
            {
                UIPublicManager.OpenDialogOKAndCancel(
                    () =>
                    {
                        if (ConfigData.eACSType == eAppChannelSourceType.DOSDK || ConfigData.eACSType == eAppChannelSourceType.DOSDK_IOS)
                        {
                            Get<UIEnterHall>(ELogoState.EnterHall).LoginType(eLoginType.eLoginType_Binding);
                        }
                        else
                        {
                            Get<UIEnterHall>(ELogoState.EnterHall).LoginType(eLoginType.eLoginType_Switch);
                        }
                    }, () =>
                    {
                        // This lambda reads _thirdLoginResult when the button is pressed, not when
                        // the dialog opens, so it uses whatever result is stored at that moment.
                        Login(_thirdLoginResult.account_uid_str, _thirdLoginResult.UserPassword, LoginControl.PlayerType.Tourist, _thirdLoginResult.SourceType);

                    },
                    EDialog2.Normal,
                    Language.ValueForKey("LoginPop_tip_bindingAccountTitle"),
                    Language.ValueForKey("LoginPop_tip_bindingAccountContent"),
                    null,
                    Language.ValueForKey("LoginPop_tip_bindingAccountTrue"),
                    Language.ValueForKey("LoginPop_tip_bindingAccountFalse"));

            }
            else
            {
                Login(_thirdLoginResult.account_uid_str, _thirdLoginResult.UserPassword, LoginControl.PlayerType.Channel, _thirdLoginResult.SourceType);
            }
        }
    }
    #endregion function
}
