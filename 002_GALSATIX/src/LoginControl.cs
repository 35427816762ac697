/*
 * Runs the client's network login and registration: it checks the server, builds and sends the
 * register or login packets, reads the server's replies, and on success prepares local storage,
 * models, chat binding and push registration before posting the login-result event. Most flows
 * begin with Send_ServerState, which stores a callback in _NetClientCall and sends a check;
 * OnCheckServer runs that callback only when the check succeeds. SDK logins go OnSDKLoginSuccess,
 * then an InitLogin packet, then InitLoginCallback, OnLogin, LoginCallback, Login, and finally
 * enterGame, either directly or after MiLinkInfoFromWeb. _status blocks a second send while one is
 * in flight, and serverState caches a successful check. The stored account, password, type and
 * channel let the timer retry and the activation dialog resend the same request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BestHTTP;
using UnityEngine;

///<summary>
/// 功能:网络登录
///</summary>
public class LoginControl : ControlBase, EventManager.EventProcessInterface
{
    public enum ELoginStatus
    {
        None        = 0,
        Login       = 1,    //登陆
        Register    = 2,    //注册
        RegisterCode = 3,   //激活码注册
    }

    /// <summary>
    /// Sent as an int in the "playerType" packet field, so Tourist=0, Account=1 and Channel=2 are
    /// the values the server receives.
    /// </summary>
    public enum PlayerType
    {
        Tourist = 0, //游客
        Account = 1, //账号
        Channel = 2, //渠道玩家
    }

    /// <summary>
    /// Lifecycle of one request: onSend and onSendRegister set Process, Login sets Success, the
    /// default error branch of LoginCallback sets Fail, and Reset or InitDataInfo go back to Ready.
    /// OnLogin and OnRegister refuse to send while the value is Process.
    /// </summary>
    public enum StatusType
    {
        Ready = 0,
        Process = 1,
        Success = 2,
        Fail = 3,
        Synchro = 4,
    }

    /// <summary>
    /// Filled from the reply's "uid". Zero means no logged-in player, and enterGame stops on zero
    /// in strong-network mode.
    /// </summary>
    private ulong _playerId;
    public ulong PlayerId
    {
        get
        {
            return _playerId;
        }
    }
    
    /// <summary>
    /// Copy of _loginAccount, taken when LoginCallback runs, whatever the reply's result.
    /// </summary>
    public string SDKAccount
    {
        get; private set;
    }
    
    private LoginControl.StatusType _status = LoginControl.StatusType.Ready; //0 准备 1 连接 2 成功 3 失败
    /// <summary>
    /// Starts as Account, but InitDataInfo, Reset and the ban handler all set it to Tourist; onSend
    /// and onSendRegister then overwrite it with the type actually sent.
    /// </summary>
    private PlayerType _type = PlayerType.Account;
    /// <summary>
    /// Channel recorded by onSend; Update_1Second passes it back into OnLogin when it retries.
    /// </summary>
    private AltaRix.eAppChannelSourceType _channel = AltaRix.eAppChannelSourceType.None;

    private RecvMessage _serverMsg = null;
    /// <summary>
    /// Signature of the local account data, taken from DBManger.LocalDataSign when a local file
    /// loads. It is sent as "infoSignature", and an empty value makes InitData create a new DB
    /// file.
    /// </summary>
    private string _sign = string.Empty;//账号本地数据标签
    /// <summary>
    /// Set to true by OnRegister and to false by OnLogin, so it tells which kind of request was
    /// sent last.
    /// </summary>
    private bool _bRegister = true;	//登录或注册

    /// <summary>
    /// Reset does not clear this or the password below, so they are still there for the timer retry
    /// and for the activation dialog opened by LoginCallback.
    /// </summary>
    private string _loginAccount = string.Empty;       //登录帐号
    private string _loginPassWWord = string.Empty;      //登录密码
    /// <summary>
    /// Read from the reply's "OpenServerTime"; IsDiaoChaWenZhuan returns true only when it equals
    /// 3.
    /// </summary>
    public int loginDays { get; private set; }		//登录第几天
	/// <summary>
	/// Read from the reply's "LoginType". A value of 1 makes InitData wipe the local user data and
	/// makes LoginInitDataFinish report role creation instead of a login.
	/// </summary>
	public int loginType{ get; private set; }		//是否新账号
    /// <summary>
    /// Session id from the login reply; Login passes it to WebManager.InitNet together with the
    /// account.
    /// </summary>
    private string sessionId = string.Empty;

    /// <summary>
    /// Static count of automatic retries. Update_1Second adds one for each timer retry, and a
    /// successful LoginCallback sets it back to 0.
    /// </summary>
    public static int iChannelAotuConnect;
    public int _iCurChannel;
    #region 常规C#方法
    //构造函数
    public LoginControl()
        : base()
    {
    }

    /// <summary>
    /// Names PlayerAttriModel as the model that belongs to this control.
    /// </summary>
    protected override string GetModelName()
    {
        return "PlayerAttriModel";
    }

    public override void PostInit()
    {
        base.PostInit();
    }

    public override void InitDataInfo()
    {
        // Clears the login fields to their starting values. Unlike Reset, it leaves serverState,
        // movecodeState and dosdkPlayerId alone and does not touch DBManger or MiMsgSdkMgr.
        base.InitDataInfo();

        _playerId = 0;
        sessionId = string.Empty;
        _status	= LoginControl.StatusType.Ready;
        _type = PlayerType.Tourist;
        _sign = string.Empty;
        _bRegister = true;
        _loginAccount = string.Empty;       //登录帐号
        _loginPassWWord = string.Empty;      //登录密码
                                             //sdk登录
        _channel = AltaRix.eAppChannelSourceType.None;
    }

    /// <summary>
    /// 重置游戏数据
    /// </summary>
    public void Reset()
    {
        // Besides the fields InitDataInfo clears, this also drops serverState, so the next
        // Send_ServerState goes to the server again. It also zeroes the check results and clears
        // the local DB cache and the chat SDK manager.
        _playerId = 0;
        sessionId = string.Empty;
        _status = LoginControl.StatusType.Ready;
        _type = PlayerType.Tourist;
        _sign = string.Empty;
        _bRegister = true;
        serverState = false;
        movecodeState = 0;
        dosdkPlayerId = 0;
        _channel = AltaRix.eAppChannelSourceType.None;
        Singleton<DBManger>.Instance.Clear();
        Singleton<MiMsgSdkMgr>.Instance.Reset();
    }
    #endregion

    #region 第五版
    public void Update_1Second()
    {
        // Called once a second. It acts only on an OK dialog that has IsInitDont set, uses the
        // Timer type, and whose Update_1Sceond reports that its countdown has run out.
        UIDialogNormalOK _dialog = Singleton<GUIManager>.Instance.GetPanel<UIDialogNormalOK>();
        if (_dialog != null)
        {
            if (_dialog.IsInitDont && _dialog.eType == EDialogOK.Timer && _dialog.Update_1Sceond())
            {
                // The dialog is closed first and the retry is counted. The server is then checked
                // again, and the login is resent with the saved credentials, type and channel.
                Singleton<GUIManager>.Instance.OnBack();
                LoginControl.iChannelAotuConnect++;
                // LoginCallback always clears serverState, so after a failed login this check
                // really goes to the server instead of using the cached shortcut.
                Send_ServerState(_loginAccount, response =>
                {
                    ControlManager.GetControl<LoginControl>().OnLogin(_loginAccount, _loginPassWWord, _type, _channel);
                });
            }
        }
    }

    /// <summary>
    /// True after a successful CheckServer reply. It is cleared by LoginCallback, Reset, a failed
    /// check and the ban handler.
    /// </summary>
    bool serverState = false;

    /// <summary>
    /// 服务器正常后 发送登录相关
    /// </summary>
    public void Send_ServerState(string account, System.Action<ResponseBase> action, bool isDOSDK = false)
    {
        LogInfo("发送-状态检测 ");

        // The loading dialog opens even on the cached path below. On a failed check, OnCheckServer
        // closes it.
        UIPublicManager.OpenDialogLoading();
        // Shortcut: if an earlier check succeeded and this is not an SDK check, the callback runs
        // at once with an empty ResponseBase and no packet is sent. isDOSDK=true always forces a
        // real request.
        if (serverState && !isDOSDK)
        {
            action(new ResponseBase());
            return;
        }
        Singleton<WebManager>.Instance.ResetInit();
        // The callback is kept here and run by OnNetActionCall when OnCheckServer sees success. On
        // failure it is never called.
        _NetClientCall = action;
        //发包
        m_packet.AddPacket("Account", account);

        //设备解绑方式 ：UDID(用机器的硬件MAC地址作为标识码)
        string deviceToken = Utils.GetDeviceMacAddress();
        m_packet.AddPacket("deviceToken", deviceToken);

        // An empty account is allowed here; the SDK paths in OnSDKLoginSuccess send the check with
        // string.Empty.
        m_packet.SendPacket("CheckServer", true);
    }

    /// <summary>
    /// "Status" and "uid" from the last successful check. Get_CheckDosdkState always refreshes them
    /// because it forces a real request.
    /// </summary>
    public int movecodeState = 0;
    public ulong dosdkPlayerId = 0;

    public void OnCheckServer(RecvMessage rmg)
    {
        LogInfo("接收-状态检测 : {0}", rmg.LogInfo());

        // The reply's "ret" is cast to EErrorCode; only ErrorCode_Success caches the state and
        // continues the stored flow.
        EErrorCode eError = (EErrorCode)rmg.GetDataI("ret");
        if (eError == EErrorCode.ErrorCode_Success)
        {
            serverState = true;
            movecodeState = rmg.GetDataI("Status");
            dosdkPlayerId = rmg.GetDataUL("uid");
            OnNetActionCall();
        }
        else {
            serverState = false;
            // On failure, the loading dialog is closed and the stored callback is dropped. The
            // player sees a message whose language key is the error's enum name.
            UIPublicManager.CloseDialogLoading(false);
            switch (eError)
            {
                case EErrorCode.StartTimeError:
                case EErrorCode.ServerNotOpen:
                    // 友好提示 服务器开启时间
                    uint time = rmg.GetDataUI("openTime");
                    // An openTime of 0 means the server sent no opening time, so a fixed text is
                    // shown. Otherwise the error's own text is formatted with the time from
                    // NetTime.FormatTime; for example, ServerNotOpen with a nonzero time uses key
                    // "ServerNotOpen" with that formatted time as its argument.
                    if (time == 0)
                    {
                        UIPublicManager.OpenDialogOK(null, EDialogOK.Normal, string.Empty, Language.ValueForKey("ServerNotOpenWithoutTime"));
                    }
                    else{
                        UIPublicManager.OpenDialogOK(null, EDialogOK.Normal, string.Empty, Language.ValueForKey(eError.ToString(), NetTime.FormatTime((uint)(time))));
                    }
                    break;
                default:
                    // For any other code the enum name is the key; for example,
                    // EErrorCode.NetProcess looks up "NetProcess".
                    UIPublicManager.OpenDialogOK(null, EDialogOK.Normal, string.Empty, Language.ValueForKey(eError.ToString()));
                    break;
            }
        }
    }

    public void OnAccountBanned(RecvMessage rmg)
    {
        LogInfo("LoginControl.OnAccountBanned : {0}", rmg.LogInfo());        

        // Any result other than Account_Banned is ignored, so this handler does nothing on success
        // or on other errors.
        EErrorCode eError = (EErrorCode)rmg.GetDataI("ret");
        //账号被封
        if (eError == EErrorCode.Account_Banned)
        {
            // 如果没有配置封禁描述，则取封禁截至时间转换得出封禁描述。
            string desc = rmg.GetDataS("SealingAccountInfo");
            // The server's own ban text wins. Only when it is empty is a text built from the
            // "SealingAccount" end time, through the Account_Banned language key.
            if (string.IsNullOrEmpty(desc))
            {
                desc = NetTime.FormatTime(rmg.GetDataUI("SealingAccount"));
                desc = Language.ValueForKey(EErrorCode.Account_Banned.ToString(), desc);
            }

            UIPublicManager.CloseDialogLoading(false);

            // Passed to OpenNetError as its action, so that dialog's action returns to the login
            // scene.
            System.Action tempCall = delegate ()
            {
                Singleton<WebManager>.Instance.ToLoginScene();
            };
            UIPublicManager.OpenNetError(tempCall, Language.ValueForKey("SystemTips"), desc);
            // The network is torn down after the dialog is opened. The fields are then cleared
            // inline, like Reset but without clearing DBManger, movecodeState or dosdkPlayerId.
            Singleton<WebManager>.Instance.UnInitNet();
            _playerId = 0;
            sessionId = string.Empty;
            _status = LoginControl.StatusType.Ready;
            _type = PlayerType.Tourist;
            _sign = string.Empty;
            _bRegister = true;
            serverState = false;
            _channel = AltaRix.eAppChannelSourceType.None;
            Singleton<MiMsgSdkMgr>.Instance.Reset();
        }
    }

    /// <summary>
    /// 激活码登入
    /// </summary>
    /// <param name="code"></param>
    /// <param name="strAccount"></param>
    /// <param name="strPassword"></param>
    public void CallActivateCodeLogin(string code, string strAccount, string strPassword)
    {
        // An activation-code login is sent as a register request with the code attached.
        OnRegister(code, strAccount, strPassword);
    }
#endregion

    /// <summary>
    /// 发送注册消息
    /// </summary>
    /// <param name="strAccount"></param>
    /// <param name="strPassword"></param>
    public void OnRegister(string code, string strAccount, string strPassword)
    {
        //单机状态不用注册
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            // In single-player mode nothing is sent; an error dialog is shown instead.
            error_deal(EErrorCode.SingleNotRegister);
            return;
        }

        //避免二次发送消息
        if (_status == LoginControl.StatusType.Process)
        {
            // A register attempt while a request is in flight only shows the NetProcess dialog.
            error_deal(EErrorCode.NetProcess);
            return;
        }
        // The credentials are saved before sending so that LoginCallback's not-activated dialog
        // can reuse them.
        _loginAccount = strAccount;       //登录帐号
        _loginPassWWord = strPassword;      //登录密码
        // onSendRegister fills m_packet, sets _status to Process and resets WebManager; only then
        // is the packet sent as "Register".
        onSendRegister(code, strAccount, strPassword, _type, _channel);
        m_packet.SendPacket("Register", true);
        _bRegister = true;
    }

    /// <summary>
    /// Kept so that InitLoginCallback can branch on the same SourceType that started the SDK login.
    /// </summary>
    AltaRix.LoginResultInfoBase sdkLoginResult;
    //sdk登陆成功回调函数
    public void OnSDKLoginSuccess(AltaRix.LoginResultInfoBase loginResult)
    {
        // Stored before the platform check, so it is set even when the method returns early.
        sdkLoginResult = loginResult;

        if (Singleton<PlatformManager>.Instance.platform == null)
        {
            LogInfo("platform is null");
            return;
        }
        // Each supported source type checks the server with an empty account. Inside the callback
        // it sends "InitLogin" with the source type as an int and the SDK auth code. Any other
        // source type sends nothing.
        CAppLogPrint.InfoFormat("OnSDKLoginSuccess from:{0}", (int)loginResult.SourceType);
		//酷派登录
        if (sdkLoginResult.SourceType == AltaRix.eAppChannelSourceType.Coolpad)
        {
            // The packet is built inside the callback, so InitLogin goes out only after a
            // successful or cached server check.
            Send_ServerState(string.Empty, delegate (ResponseBase response)
            {
				CAppLogPrint.InfoFormat("Coolpad InitLogin");
                m_packet.AddPacket("gameFrom", (int)loginResult.SourceType);
                m_packet.AddPacket("authCode", loginResult.authCode);
                m_packet.SendPacket("InitLogin", true);
            });
        }
		//联想登录
        else if (sdkLoginResult.SourceType == AltaRix.eAppChannelSourceType.Lenovo)
        {
            Send_ServerState(string.Empty, delegate (ResponseBase response)
            {
				CAppLogPrint.InfoFormat("Lenovo InitLogin");
                m_packet.AddPacket("gameFrom", (int)loginResult.SourceType);
                m_packet.AddPacket("authCode", loginResult.authCode);
                m_packet.SendPacket("InitLogin", true);
            });
        }
		//360登录
		else if (sdkLoginResult.SourceType == AltaRix.eAppChannelSourceType.Qihoo || sdkLoginResult.SourceType == AltaRix.eAppChannelSourceType.UC)
        {
            Send_ServerState(string.Empty, delegate (ResponseBase response)
            {
				CAppLogPrint.InfoFormat("Qihoo InitLogin");
                m_packet.AddPacket("gameFrom", (int)loginResult.SourceType);
                m_packet.AddPacket("authCode", loginResult.authCode);
                m_packet.SendPacket("InitLogin", true);
            });
        }
		//西瓜登录
        else if (sdkLoginResult.SourceType == AltaRix.eAppChannelSourceType.XiGua)
        {
            Send_ServerState(string.Empty, delegate (ResponseBase response)
            {
				CAppLogPrint.InfoFormat("XiGua InitLogin");
                m_packet.AddPacket("gameFrom", (int)loginResult.SourceType);
                m_packet.AddPacket("authCode", loginResult.authCode);
                m_packet.SendPacket("InitLogin", true);
            });
        }
    }




    //发送登录消息 单机状态 直接进
    public void OnLogin(string strAccount, string strPassword, LoginControl.PlayerType type = LoginControl.PlayerType.Account, AltaRix.eAppChannelSourceType channel = AltaRix.eAppChannelSourceType.None)
    {
        // This flag only adds a log line; the login continues the same way.
        if (ConfigData.IOS_ShenHe)
        {
            CAppLogPrint.InfoFormat("--------------------------    IOSShenHe ----------------------");
        }
        
        //单机状态不用登录
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            // Unlike OnRegister, single-player mode only logs here and shows no dialog.
            CAppLogPrint.ErrorFormat("单机状态不能进入游戏");
            return;
        }

        //避免二次发送消息
        if (_status == LoginControl.StatusType.Process)
        {
            // A second login while _status is Process shows the NetProcess dialog and sends
            // nothing.
            error_deal(EErrorCode.NetProcess);
            return;
        }

        // CheckAccount is called here only for the log; the real check follows.
        CAppLogPrint.InfoFormat("strAccount:{0}, checkAccount:{1}", strAccount, Singleton<DBBase>.Instance.CheckAccount(strAccount));

        //加载本地账号
        if (Singleton<DBBase>.Instance.CheckAccount(strAccount) && Singleton<DBBase>.Instance.InitFile(strAccount))
        {
            // _sign is refreshed only when a local file exists and loads. Otherwise it keeps its
            // earlier value, which is empty after Reset or InitDataInfo.
            _sign = Singleton<DBManger>.Instance.LocalDataSign();
        }

        LogInfo("发送登录请求...strAccount--{0}, PlayerType--{1}, channel--{2}", strAccount, type.ToString(), channel.ToString());
        _loginAccount = strAccount;       //登录帐号
        _loginPassWWord = strPassword;      //登录密码
        // onSend also records the account, type and channel and sets _status to Process before the
        // packet is sent as "Login".
        onSend(strAccount, strPassword, type, channel);
        m_packet.SendPacket("Login", true);
        _bRegister = false;
    }
    
    /// <summary>
    /// 发送米聊服务器绑定
    /// </summary>
    public void SendMiLinkInfo(ulong _plId)
    {
        // The _plId argument is only logged; the binding request uses _playerId. The reply goes to
        // MiLinkInfoFromWeb, which always ends in enterGame. When the control is missing, only an
        // error is logged and enterGame is not reached from this path.
        MiChatControl michatContol = ControlManager.GetControl<MiChatControl>();

        if (null != michatContol)
        {
            CAppLogPrint.InfoFormat("初始化米聊引擎,_plid:{0}, playerId:{1}", _plId, _playerId);
            michatContol.RequestBindAccount(_playerId.ToString(), MiLinkInfoFromWeb);
        }
        else
        {
            CAppLogPrint.ErrorFormat("michatContol is null...");
        }
    }

    /// <summary>
    /// SDK登录回调
    /// </summary>
    /// <param name="mes"></param>
    public void InitLoginCallback(RecvMessage mes)
    {
        LogInfo("SDKCallback: {0} ", mes.LogInfo());

        // Without a platform, the reply is ignored.
        if (Singleton<PlatformManager>.Instance.platform == null)
        {
            LogInfo("platform is null");
            return;
        }

        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");
        //登陆失败 退出SDK
        if (ret != EErrorCode.ErrorCode_Success)
        {
            // On failure, Reset drops the cached serverState and login fields, and WebManager is
            // reset before the error named by the enum is shown.
            Reset();
            Singleton<WebManager>.Instance.ResetInit();
            UIPublicManager.OpenNetError(null, string.Empty, ret.ToString());
            return;
        }

        // Each branch pulls the player's channel identity from the reply and hands extra info to
        // the platform through LoginExtraResult. It then calls OnLogin with that identity as the
        // account, an empty password, PlayerType.Channel and the original source type. An empty
        // identity stops with only a log line.
        if (sdkLoginResult.SourceType == AltaRix.eAppChannelSourceType.Coolpad)
        {
            //取回openId
            string openId = mes.GetDataS("m_openId");
            // This branch forwards both "m_openId" and "m_accessToken"; the next branch reads only
            // "m_openId".
            string accessToken = mes.GetDataS("m_accessToken");
            if (openId == string.Empty)
            { 
                LogInfo("openId is null");
                return;
            }

            //附加信息
            AltaRix.CoolpadLoginExtraInfo extra = new AltaRix.CoolpadLoginExtraInfo();
            extra.openId = openId;
            extra.accessToken = accessToken;
            //上传附加信息
            Singleton<PlatformManager>.Instance.platform.LoginExtraResult(extra);

            LogInfo("login success openId:{0}", openId);

            //服务器登录验证
            if (null != sdkLoginResult)
            {
                OnLogin(openId, string.Empty, LoginControl.PlayerType.Channel, sdkLoginResult.SourceType);
            }
        }
        else if (sdkLoginResult.SourceType == AltaRix.eAppChannelSourceType.Lenovo)
        {
            //取回openId
            string openId = mes.GetDataS("m_openId");
            if (openId == string.Empty)
            { 
                LogInfo("openId is null");
                return;
            }

            //附加信息
            AltaRix.LenovoLoginExtraInfo extra = new AltaRix.LenovoLoginExtraInfo();
            extra.openId = openId;
            //上传附加信息
            Singleton<PlatformManager>.Instance.platform.LoginExtraResult(extra);

            LogInfo("login success openId:{0}", openId);
            //服务器登录验证
            if (null != sdkLoginResult)
            {
                OnLogin(openId, string.Empty, LoginControl.PlayerType.Channel, sdkLoginResult.SourceType);
            }
        }
		else if (sdkLoginResult.SourceType == AltaRix.eAppChannelSourceType.Qihoo)
        {
            // These two branches read the identity from "id" instead of "m_openId", and
            // extra.Init(mes) reads its own fields from the same reply.
            string openId = mes.GetDataS("id");
            if (openId == string.Empty)
            { 
                LogInfo("openId is null");
                return;
            }
            //附加信息
            AltaRix.QihooLoginExtraInfoBase extra = new AltaRix.QihooLoginExtraInfoBase();
            extra.Init(mes);
            //上传附加信息
            Singleton<PlatformManager>.Instance.platform.LoginExtraResult(extra);
            OnLogin(openId, string.Empty, LoginControl.PlayerType.Channel, sdkLoginResult.SourceType);
        }
        else if (sdkLoginResult.SourceType == AltaRix.eAppChannelSourceType.UC)
        {
            string openId = mes.GetDataS("id");
            if (openId == string.Empty)
            { 
                LogInfo("openId is null");
                return;
            }

            //附加信息
            AltaRix.UCLoginExtraInfoBase extra = new AltaRix.UCLoginExtraInfoBase();
            extra.Init(mes);
            //上传附加信息
            Singleton<PlatformManager>.Instance.platform.LoginExtraResult(extra);

            OnLogin(openId, string.Empty, LoginControl.PlayerType.Channel, sdkLoginResult.SourceType);
        }
        else if (sdkLoginResult.SourceType == AltaRix.eAppChannelSourceType.XiGua)
        {
            // All four values are forwarded, but only xgAppId, uid and ts must be non-empty;
            // userName may be empty. uid becomes the login account.
            string xgAppId = mes.GetDataS("xgAppId");
            string uid = mes.GetDataS("uid");
            string userName = mes.GetDataS("userName");
            string ts = mes.GetDataS("ts");

            if (string.IsNullOrEmpty(xgAppId) || string.IsNullOrEmpty(uid) || string.IsNullOrEmpty(ts))
            {
                LogInfo("xgAppId or uid or ts is null");
                return;
            }

            //附加信息
            AltaRix.XiGuaLoginExtraInfo extra = new AltaRix.XiGuaLoginExtraInfo();
            extra.xgAppId = xgAppId;
            extra.uid = uid;
            extra.userName = userName;
            extra.ts = ts;
            //上传附加信息
            Singleton<PlatformManager>.Instance.platform.LoginExtraResult(extra);

            LogInfo("login success xgAppId:{0}, uid:{1}, userName:{2}, ts:{3}", xgAppId, uid, userName, ts);

            //服务器登录验证
            if (null != sdkLoginResult)
            {
                OnLogin(uid, string.Empty, LoginControl.PlayerType.Channel, sdkLoginResult.SourceType);
            }
        }
    }

    /// <summary>
    /// 登录回调
    /// </summary>
    /// <param name="mes"></param>
    public void LoginCallback(RecvMessage mes)
    {
        LogInfo("LoginCallback: {0} ", mes.LogInfo());

        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");

        // These fields are read before ret is checked, so a failed reply also overwrites them. The
        // failure path's Reset then zeroes _playerId and sessionId, but loginDays and loginType
        // stay as read.
        _playerId = mes.GetDataUL("uid");
        sessionId = mes.GetDataS("SessionId");
        loginDays = mes.GetDataI("OpenServerTime");
        loginType = mes.GetDataI("LoginType");
        SDKAccount = _loginAccount;
        string game_account = mes.GetDataS("game_account");
        CAppLogPrint.InfoFormat("服务器返回的用户account: {0}", game_account);
        // The game account from the reply is written to player prefs whatever the result.
        Singleton<PlayerPrefsData>.Instance.SetDoSdkGameAccount(game_account);
        //更新服务器时间
        if (mes.ContainsKey("netTime"))
        {
            // Server time is set only when the reply carries "netTime".
            uint netTime = mes.GetDataUI("netTime");
            NetTime.InitTime(netTime);
        }
        // Every login reply clears the cached check, so the next Send_ServerState sends a real
        // request.
        serverState = false;
        //登录成功
        if (ret == EErrorCode.ErrorCode_Success)
        {
            //临时存储账号信息
            InitData(_serverMsg);
            // InitData prepares the local DB file before Login loads the models.
            Login();
            LoginControl.iChannelAotuConnect = 0;
        }
        else
        {
            // Reset sets _status back to Ready, but the credentials survive. Some cases set Ready
            // again explicitly, and the default case changes it to Fail.
            Reset();

            UIPublicManager.CloseDialogLoading(false);
            switch (ret)
            {
                case EErrorCode.AccountNotActivate:
                    _status = LoginControl.StatusType.Ready;
                    // The confirm action opens the activation panel with the saved account and
                    // password, so the player does not type them again.
                    UIPublicManager.OpenDialogOKAndCancel(
                        delegate()
                        {
                            GlobalUI.CheckOpenAccountActivatePanel(_loginAccount, _loginPassWWord);
                        },
                        null,
                        EDialog2.Normal,
                        Language.ValueForKey("CommonText_noticeInfo"),
                        Language.ValueForKey("Activate_tip_notActivate"));
                    break;
                case EErrorCode.ActivationCodeWrong:
                case EErrorCode.ActivationCodeUsed:
                    _status = LoginControl.StatusType.Ready;
                    UIPublicManager.OpenDialogWarnText(ret.ToString());
                    break;
                case EErrorCode.ChannelFull:
                    // ChannelFull leaves _status at Ready from Reset. The warning is shown only if
                    // the EnterHall panel exists.
                    UIEnterHall enterhallPanel = UILogoPanel.Instance.Get<UIEnterHall>(ELogoState.EnterHall);
                    if (null != enterhallPanel)
                    {
                        enterhallPanel.OpenWarnDialog();
                    }
                    break;
                case EErrorCode.Account_Banned:
                // Builds the same fallback text as OnAccountBanned, but shows it in a plain OK
                // dialog and does not tear the network down.
                string descInfo = mes.GetDataS("SealingAccountInfo");
                if (string.IsNullOrEmpty(descInfo))
                {
                    descInfo = NetTime.FormatTime(mes.GetDataUI("SealingAccount"));
                    descInfo = Language.ValueForKey(ret.ToString(), descInfo);
                }
                //禁止登陆封号提示
                UIPublicManager.OpenDialogOK(null, EDialogOK.Normal, Language.ValueForKey("SystemTips"), descInfo);
                break;
                case EErrorCode.SDKLoginSessionFailed:
				CAppLogPrint.InfoFormat("第三方登录的loginSessionID 超时或为空造成的验证失败，需要重新登陆第三方。。。");
                // This error asks the logo panel to start the SDK login again instead of showing a
                // dialog.
                UILogoPanel.Instance.ReLoginSDK();
                break;
				
                default:
                    // Any other error closes the activation panel, sets Fail and shows the error
                    // through error_deal, which returns the logo panel to EnterHall.
                    Singleton<GUIManager>.Instance.RemovePanel<UIAccountActivatePanel>();
                    _status = LoginControl.StatusType.Fail;
                    error_deal(ret);
                    break;
            }
        }
    }
    #region 米聊
    public void MiLinkInfoFromWeb(HTTPRequest request, HTTPResponse response)
    {
        CAppLogPrint.InfoFormat("------------->米聊 账号绑定 返回消息..........");
        // Every path through this method ends in enterGame, whether the binding worked, failed or
        // got no response, so a chat failure never blocks entering the game.
        if (request.Response == null || response == null)
        {
            CAppLogPrint.ErrorFormat("---------------------> 米聊返回用户数据错误");
            enterGame();
            return;
        }
        CAppLogPrint.InfoFormat("---------------------> is request null:{0}, is request.response null:{1}, is response null:{2}"
            , request == null, request.Response == null, response == null);
        CAppLogPrint.InfoFormat("------------------------------> 米聊返回的用户绑定数据 : {0}", response.DataAsText);

        string jsonData = response.DataAsText;
        if (!string.IsNullOrEmpty(jsonData))
        {
            MiChatControl michatControl = ControlManager.GetControl<MiChatControl>();

            // The reply is parsed into a string dictionary. "ret" 0 sets up the chat SDK manager,
            // -1 logs the reply's "msg", and any other value only falls through to enterGame.
            Dictionary<string, string> lTable = michatControl.GetJsonData(jsonData);
            //错误判断
            int errRet = Utils.ToInt32(lTable["ret"]);
            if (errRet == 0)
            {
                //米聊初始化
                string b2 = lTable["b2"];
                string guid = lTable["guid"];
                string publicid = lTable["publicid"];
                string publickey = lTable["publickey"];
                CAppLogPrint.InfoFormat("------------------> guid:{0}, publicid:{1}, publickey:{2}"
                    , guid, publicid, publickey);
                //米聊初始化
                Singleton<MiMsgSdkMgr>.Instance.gUid = guid;
                // appId comes from ConfigData, not from the reply. Initialize runs only after all
                // five fields are set.
                Singleton<MiMsgSdkMgr>.Instance.appId = ConfigData.MiLinkAppId;
                Singleton<MiMsgSdkMgr>.Instance.pubKey = publickey;
                Singleton<MiMsgSdkMgr>.Instance.pubId = publicid;
                Singleton<MiMsgSdkMgr>.Instance.b2Token = b2;

                Singleton<MiMsgSdkMgr>.Instance.Initialize();
            }
            else if(errRet == -1)
            {
                //数据错误
                string msg = lTable["msg"];
                CAppLogPrint.ErrorFormat("--------------------------> 米聊初始化错误：{0}", msg);
            }
        }
        else
        {
            CAppLogPrint.ErrorFormat("-------------------> 米聊初始化返回数据为空!!!!!");
        }

        enterGame();
    }
    
    /// <summary>
    /// 米聊服务器返回创建房间消息
    /// </summary>
    /// <param name="originalRequest"></param>
    /// <param name="response"></param>
    public void OnCreateRoom(HTTPRequest originalRequest, HTTPResponse response)
    {
        // "ret" 0 and 2601 (the log says the group already exists) both join the room named by the
        // GameChannel int pref. 2701 (the log says the user limit was exceeded) joins using the
        // GameChannel string pref. Any other code does nothing.
        if (originalRequest.Response == null || response == null)
        {
            CAppLogPrint.ErrorFormat("---------------------> 米聊返回创建房间数据错误");
            return;
        }
        CAppLogPrint.InfoFormat("------------------------------> 米聊返回的创建房间数据 : {0}", response.DataAsText);

        string jsonData = response.DataAsText;
        if (!string.IsNullOrEmpty(jsonData))
        {
            MiChatControl michatControl = ControlManager.GetControl<MiChatControl>();
            Dictionary<string, string> lTable = michatControl.GetJsonData(jsonData);

            //错误判断
            int errRet = Utils.ToInt32(lTable["ret"]);
            if (errRet == 0)
            {
                CAppLogPrint.InfoFormat("---------------------> 米聊返回创建房间成功");
                //加入房间
                michatControl.RequestJoinRoom(Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs( ePlayerPrefs.GameChannel, 0 ).ToString(), _playerId.ToString(), OnJoinRoom, MiChatControl.eMiChatRoomType.NORMAL);
            }
            if (errRet == 2601)
            {
                CAppLogPrint.InfoFormat("---------------------> 米聊返回创建房间数据错误:创建群时群已存在");
                michatControl.RequestJoinRoom(Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel, 0).ToString(), _playerId.ToString(), OnJoinRoom, MiChatControl.eMiChatRoomType.NORMAL);

            }
            if (errRet == 2701)
            {
                CAppLogPrint.InfoFormat("---------------------> 米聊返回创建房间数据错误:创建会议用户数超出限制");
                // This join reads the channel with GetPlayerStringPrefs, while the two joins above
                // use the int pref.
                michatControl.RequestJoinRoom(Singleton<PlayerPrefsData>.Instance.GetPlayerStringPrefs(ePlayerPrefs.GameChannel), _playerId.ToString(), OnJoinRoom, MiChatControl.eMiChatRoomType.NORMAL);
            }
        }
    }

    private void OnJoinRoom(HTTPRequest originalRequest, HTTPResponse response)
    {
        // On a missing response or an empty body this returns quietly; nothing else depends on the
        // join result.
        if (originalRequest.Response == null || response == null)
        {
            CAppLogPrint.ErrorFormat("---------------------> 米聊返回加入房间数据错误");
            return;
        }
        CAppLogPrint.InfoFormat("------------------------------> 米聊返回的加入房间数据 : {0}", response.DataAsText);

        string jsonData = response.DataAsText;
        if (!string.IsNullOrEmpty(jsonData))
        {
            MiChatControl michatControl = ControlManager.GetControl<MiChatControl>();
            Dictionary<string, string> lTable = michatControl.GetJsonData(jsonData);

            //错误判断
            int errRet = Utils.ToInt32(lTable["ret"]);
            if (errRet == 0)
            {
                CAppLogPrint.InfoFormat("---------------------> 米聊返回加入房间成功");
                //请求历史消息
				CAppLogPrint.InfoFormat("UIChatPanel---->OnShow:拉取历史消息");
                // After a successful join, group history for the channel room and then the user's
                // own history are requested, both with arguments 0 and 20. Their results are only
                // logged.
                bool isSucc = Singleton<MiMsgSdkMgr>.Instance.PullOldGroupMessage(Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs( ePlayerPrefs.GameChannel, 0 ).ToString(), 0, 20);
                CAppLogPrint.InfoFormat("UIChatPanel---->OnShow:拉取世界历史消息" + (isSucc ? "成功" : "失败"));
                isSucc = Singleton<MiMsgSdkMgr>.Instance.PullOldUserMessage(0, 20);
                CAppLogPrint.InfoFormat("UIChatPanel---->OnShow:拉取个人历史消息" + (isSucc ? "成功" : "失败"));
            }
            else
            {
                CAppLogPrint.ErrorFormat("---------------------> 米聊返回加入房间失败：{0}", errRet);

            }
        }
    }
    #endregion

	#region 登录结果
    /// <summary>
    /// 登陆成功
    /// </summary>
    public void Login()
    {
        // _status becomes Success before the account check, so an empty account stops here with
        // Success already set and no network set up.
        Singleton<SoundManager>.Instance.ReadPlayerPrefs();
        _status = LoginControl.StatusType.Success;
        CAppLogPrint.InfoFormat("Login__ playerId:{0},playerName:{1},loginType:{2}, SDKAccount:{3}", _playerId , _loginAccount, loginType, SDKAccount);
        if (string.IsNullOrEmpty(_loginAccount))
        {
            UIPublicManager.OpenDialogOK("login_username_isNull");
            return;
        }

        // The network layer is given the account and the session id from the reply before the
        // models load.
        Singleton<WebManager>.Instance.InitNet(_loginAccount, sessionId);
        string playerId = _playerId.ToString();
        // "server1" is used when no PlayerAttriModel exists; LogoutAccount uses the same fallback.
        string serverName = "server1";
        PlayerAttriModel pam = ModelManager.GetModel<PlayerAttriModel>();
        if (pam != null)
        {
            serverName = pam.GetServerName();
        }
        StatisticsAnalysisManager.getInstance().Login(playerId, serverName);        

        // false loads existing model data. singleLogin passes true only for an account with no
        // local data.
        ModelManager.InitModelData(false);     

        // m_packet is given the player id from the reply.
        m_packet.SetPlayerId(_playerId);

        // With chat enabled, enterGame runs later from MiLinkInfoFromWeb. Without it, enterGame
        // runs right away. If the model is missing while chat is enabled, enterGame is not called
        // from here.
        if (ConfigData.isMilink)
        {
            //初始化米聊引擎
            PlayerAttriModel _model = ModelManager.GetModel<PlayerAttriModel>();
            if (null != _model)
            {
                CAppLogPrint.InfoFormat("======================================================================");
                SendMiLinkInfo(_model.GetPlayerId());
            }
        }
        else
        {
            enterGame();
        }

		//小米推送
		if (ConfigData.bMiPush)
		{
			// Push registration runs after enterGame has been called or scheduled. The alias and
			// topic lists are only logged; registration sets the alias to _playerId and subscribes
			// to the server name.
			if(Singleton<PlatformManager>.Instance.platform != null)
			{
				List<string> AllAlias = Singleton<PlatformManager>.Instance.platform.getAllAlias();
				if (AllAlias != null)
				{
					CAppLogPrint.InfoFormat("MiPush---> 当前客户端总共拥有的别名数量:{0}", AllAlias.Count);
					for (int i = 0; i < AllAlias.Count; ++i)
					{
						CAppLogPrint.InfoFormat("MiPush---> 当前客户端拥有的别名:{0}", AllAlias[i]);
					}
				}
				else
				{
					CAppLogPrint.InfoFormat("MiPush---> 获取当前客户端总共拥有的别名数量失败。");
				}

				List<string> allTopic = Singleton<PlatformManager>.Instance.platform.getAllTopic();
				if (allTopic != null)
				{
					CAppLogPrint.InfoFormat("MiPush---> 当前客户端总共拥有的主题数量:{0}", allTopic.Count);
					for (int i = 0; i < allTopic.Count; ++i)
					{
						CAppLogPrint.InfoFormat("MiPush---> 当前客户端拥有的主题:{0}", allTopic[i]);
					}
				}
				else
				{
					CAppLogPrint.InfoFormat("MiPush---> 获取当前客户端总共拥有的主题数量失败。");
				}
				
				PlayerAttriModel pamNew = ModelManager.GetModel<PlayerAttriModel>();
				if (pamNew != null)
				{
					string playerIdNew = pamNew.GetPlayerId().ToString();
					//服务器编号
					string serverIdNew = pamNew.GetServerID().ToString();
					//服务器名字
					string serverNameNew = pamNew.GetServerName();
					CAppLogPrint.InfoFormat("MiPush---> 设置当前客户端别名:{0}, _playerId:{1}, 设置当前客户端主题:{2}, 服务器名字:{3}", playerIdNew,_playerId, serverIdNew, serverNameNew);
					// The alias uses _playerId, not playerIdNew, and serverIdNew is only logged.
					// Both calls pass a null callback.
					Singleton<PlatformManager>.Instance.platform.setAlias(_playerId.ToString(), null);
					Singleton<PlatformManager>.Instance.platform.subscribe(serverNameNew, null);
				}
				else
				{
					CAppLogPrint.InfoFormat("MiPush---> 小米推送，pam为空");
				}
			}
		}
		else
		{
			CAppLogPrint.InfoFormat("JPush---> 极光推送");
			//获取游戏信息用id
			if (Singleton<PlatformManager>.Instance.platform != null)
			{
				PlayerAttriModel pamNew = ModelManager.GetModel<PlayerAttriModel>();
				if(pamNew != null)
				{
					string playerIdNew = pamNew.GetPlayerId().ToString();
					//服务器编号
					string serverIdNew = pamNew.GetServerID().ToString();
					//服务器名字
					string serverNameNew = pamNew.GetServerName();
					CAppLogPrint.InfoFormat("JPush---> 设置当前客户端别名:{0}, _playerId:{1}, 设置当前客户端主题:{2}, 服务器名字:{3}", playerIdNew, _playerId, serverIdNew, serverNameNew);
					Singleton<PlatformManager>.Instance.platform.JPushSetAlias(_playerId.ToString());
					Singleton<PlatformManager>.Instance.platform.JPushSetTags(serverNameNew);
				}
				else
				{
					CAppLogPrint.InfoFormat("JPush---> 极光推送，pam为空");
				}
			}
		}
	}
    /// <summary>
    /// 网络初始化数据完成
    /// </summary>
    public void LoginInitDataFinish()
    {
        PlayerAttriModel pam = ModelManager.GetModel<PlayerAttriModel>();
        // Requires both the model and its base info. loginType 1 reports role creation; any other
        // value reports a normal game login.
        if (pam != null && pam.m_baseInfo != null)
        {
            if (loginType == 1)
            {
                Singleton<PlatformManager>.Instance.UploadRoleData(pam, AltaRix.UploadRoleData_State.UPLOAD_CREATE_ROLE);
            }
            else
            {
                Singleton<PlatformManager>.Instance.UploadRoleData(pam, AltaRix.UploadRoleData_State.UPLOAD_LOGIN_GAME);
            }
        }
    }

    public void InitFromNetData(RecvMessage recv)
    {
		
    }
    private void InitData(RecvMessage recv)
    {
		// For a new account (loginType 1), the DB cache and the local user info are cleared and
		// _sign is emptied. That makes the next check create a fresh DB file.
		CAppLogPrint.InfoFormat("Login__ InitData playerName: {0} _sign: {1} loginType: {2}", _loginAccount , _sign, loginType);
        if (loginType == 1)
        {
            CAppLogPrint.InfoFormat("Login__ DeleteUserInfo playerName:{0} ", _loginAccount);
            Singleton<DBManger>.Instance.Clear();
            Singleton<DBBase>.Instance.DeleteUserInfo(_loginAccount);
            _sign = string.Empty;
        }

        // For example, a returning account whose file loaded in OnLogin has a non-empty _sign and
        // loginType 0, so nothing happens here. An account with no local file has an empty _sign,
        // so a DB file is created.
        if(_sign == string.Empty)
        {
            Singleton<DBBase>.Instance.CreateDBFile(_loginAccount);
        }
    }

    #endregion

    #region 内部通用方法
    /// <summary>
    /// 是否为登录第3天
    /// </summary>
    public bool IsDiaoChaWenZhuan()
    {
        // True only on exactly day 3; days 2 or 4 return false.
        if (loginDays == 3)//第3天
        {
            return true;
        }
        return false;
    }
	/// <summary>
    /// 错误信息处理
    /// 调用函数
    /// </summary>
    /// <param name="ret"></param>
    private void error_deal(EErrorCode ret)
    {
        // The dialog text is the language value keyed by the error's enum name. The dialog's OK
        // returns the logo panel to the EnterHall state.
        string desc = Language.ValueForKey(ret.ToString());
		UIPublicManager.OpenDialogOK(delegate
		{
			UILogoPanel.Instance.ShowState(ELogoState.EnterHall);
		}, EDialogOK.Normal, Language.ValueForKey("CommonText_noticeInfo"), desc);
    }

    /// <summary>
    /// Builds the same fields as onSend plus "activateCode", but without "Language" or the
    /// platform's extra login info. It does not record the account or channel; the caller sends the
    /// packet.
    /// </summary>
    private void onSendRegister(string code, string strAccount, string strPassword, LoginControl.PlayerType type = LoginControl.PlayerType.Account, AltaRix.eAppChannelSourceType channel = AltaRix.eAppChannelSourceType.None)
    {

        //数据包格式  md5（version,type,account,password,deviceType,deviceToken,infoSignature）
        m_packet.AddPacket("gameVer", ConfigData.CurrentVersion);          //客户端版本
        m_packet.AddPacket("playerType", (int)type);          //玩家的类型
        m_packet.AddPacket("activateCode", code);
        m_packet.AddPacket("account", strAccount);                         //玩家的帐号
        m_packet.AddPacket("password", strPassword);                       //玩家的密码
        //设备类型
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iPhone builds report "IOS"; every other platform sends the RuntimePlatform enum name
            // as text.
            m_packet.AddPacket("deviceType", "IOS");
        }
        else
        {
            m_packet.AddPacket("deviceType", Application.platform.ToString());
        }

        //设备解绑方式 ：UDID(用机器的硬件MAC地址作为标识码)
        string deviceToken = Utils.GetDeviceMacAddress();
        m_packet.AddPacket("deviceToken", deviceToken);
        m_packet.AddPacket("infoSignature", _sign);
		
		m_packet.AddPacket("sysQuality", QualityManager.GetSysQuality());

        m_packet.AddPacket("phoneType", Client.DeviceName);
        m_packet.AddPacket("gpuName", Client.GPUName);

        //平台统一上传的数据
        if (Singleton<PlatformManager>.Instance.platform != null)
        {
            // The platform's network type is cast to ENetworkType and its name is sent with the
            // "NetworkType_" prefix removed, so a member named NetworkType_X is sent as "X".
            m_packet.AddPacket("netStyle", ((ENetworkType)(Singleton<PlatformManager>.Instance.platform.GetNetworkType())).ToString().Replace("NetworkType_",string.Empty));

            m_packet.AddPacket("gameFrom", (int)channel);
            //SDK sessionId(可能没有)
            m_packet.AddPacket("sdkSession", Singleton<PlatformManager>.Instance.platform.SessionID);
            //米加渠道上传
            m_packet.AddPacket("channel2", Singleton<PlatformManager>.Instance.platform.GetMiGameChannel());
            //米加设备ID上传
            m_packet.AddPacket("channelDeviceId", Singleton<PlatformManager>.Instance.platform.GetMiGameDeviceId());
            //安卓客户端版本名称
            m_packet.AddPacket("appVersionName", Singleton<PlatformManager>.Instance.platform.GetVersionName());


            string sdkChannel = Singleton<PlatformManager>.Instance.platform.GetSDKChannel();
            string sdkVersion = Singleton<PlatformManager>.Instance.platform.GetSDKVersion();
            m_packet.AddPacket("SDKChannel", sdkChannel);
            m_packet.AddPacket("SDKVersion", sdkVersion);
            CAppLogPrint.InfoFormat("-----------------> SDKChannel:{0}, SDKVersion:{1} ", sdkChannel, sdkVersion);
            CAppLogPrint.InfoFormat("-----------------> channel2: {0}, appVersionName :{1}, channelDeviceId:{2}", Singleton<PlatformManager>.Instance.platform.GetMiGameChannel(), Singleton<PlatformManager>.Instance.platform.GetVersionName(), Singleton<PlatformManager>.Instance.platform.GetMiGameDeviceId());

            //IOS设备ID上传
            m_packet.AddPacket("iosDeviceId", Singleton<PlatformManager>.Instance.platform.IOSDeviceId);
            //当前时间戳
            m_packet.AddPacket("timeStamp", Singleton<PlatformManager>.Instance.platform.TimeStamp);
        }
        // The OS version is added for every platform, even when no platform object exists.
        m_packet.AddPacket("systemVersion", SystemInfo.operatingSystem);
        CAppLogPrint.InfoFormat("----------------> systemVersion:{0}", SystemInfo.operatingSystem);

        // Process is set after the packet is built, so OnLogin and OnRegister refuse new sends
        // until a reply handler changes _status.
        _status = LoginControl.StatusType.Process;
        _type = type;

        //初始化Web消息交互机制
        Singleton<WebManager>.Instance.Reset();
    }
    private void onSend(string strAccount, string strPassword, LoginControl.PlayerType type = LoginControl.PlayerType.Account, AltaRix.eAppChannelSourceType channel = AltaRix.eAppChannelSourceType.None)
    {
        //数据包格式  md5（version,type,account,password,deviceType,deviceToken,infoSignature）
        m_packet.AddPacket("gameVer", ConfigData.CurrentVersion);          //客户端版本
        m_packet.AddPacket("playerType", (int)type);          //玩家的类型
        m_packet.AddPacket("account", strAccount);                         //玩家的帐号
        m_packet.AddPacket("password", strPassword);                       //玩家的密码
		// Unlike the register packet, login also sends the default language.
		m_packet.AddPacket("Language", ConfigData.defaultLan.ToString());//玩家的默认语言
        //设备类型
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            m_packet.AddPacket("deviceType", "IOS");
        }
        else
        {
            m_packet.AddPacket("deviceType", Application.platform.ToString());
        }

        //设备解绑方式 ：UDID(用机器的硬件MAC地址作为标识码)
        string deviceToken = Utils.GetDeviceMacAddress();
        m_packet.AddPacket("deviceToken", deviceToken);
        CAppLogPrint.InfoFormat("-----------> device Token :{0}", deviceToken);

        m_packet.AddPacket("infoSignature", _sign);
		m_packet.AddPacket("sysQuality", QualityManager.GetSysQuality());
        m_packet.AddPacket("phoneType", Client.DeviceName);
        m_packet.AddPacket("gpuName", Client.GPUName);

        //平台统一上传的数据
        if (Singleton<PlatformManager>.Instance.platform != null)
        {

            m_packet.AddPacket("netStyle", ((ENetworkType)(Singleton<PlatformManager>.Instance.platform.GetNetworkType())).ToString().Replace("NetworkType_", string.Empty));

            m_packet.AddPacket("gameFrom", (int)channel);
            //SDK sessionId(可能没有)
            m_packet.AddPacket("sdkSession", Singleton<PlatformManager>.Instance.platform.SessionID);
            //米加渠道上传
            m_packet.AddPacket("channel2", Singleton<PlatformManager>.Instance.platform.GetMiGameChannel());
            //米加设备ID上传
            m_packet.AddPacket("channelDeviceId", Singleton<PlatformManager>.Instance.platform.GetMiGameDeviceId());
            //安卓客户端版本名称
            m_packet.AddPacket("appVersionName", Singleton<PlatformManager>.Instance.platform.GetVersionName());


            string sdkChannel = Singleton<PlatformManager>.Instance.platform.GetSDKChannel();
            string sdkVersion = Singleton<PlatformManager>.Instance.platform.GetSDKVersion();
            m_packet.AddPacket("SDKChannel", sdkChannel);
            m_packet.AddPacket("SDKVersion", sdkVersion);
            CAppLogPrint.InfoFormat("-----------------> SDKChannel:{0}, SDKVersion:{1} ", sdkChannel, sdkVersion);
            CAppLogPrint.InfoFormat("-----------------> channel2: {0}, appVersionName :{1}, channelDeviceId:{2}", Singleton<PlatformManager>.Instance.platform.GetMiGameChannel(), Singleton<PlatformManager>.Instance.platform.GetVersionName(), Singleton<PlatformManager>.Instance.platform.GetMiGameDeviceId());

            //IOS设备ID上传
            m_packet.AddPacket("iosDeviceId", Singleton<PlatformManager>.Instance.platform.IOSDeviceId);
            //当前时间戳
            m_packet.AddPacket("timeStamp", Singleton<PlatformManager>.Instance.platform.TimeStamp);
            
            // The platform can add its own login fields last, after the shared platform fields.
            Singleton<PlatformManager>.Instance.platform.AddLoginExtInfo(m_packet);
        }
        m_packet.AddPacket("systemVersion", SystemInfo.operatingSystem);
        CAppLogPrint.InfoFormat("----------------> systemVersion:{0}", SystemInfo.operatingSystem);
        // Recording the account, type and channel here lets Update_1Second replay the exact same
        // login.
        _loginAccount = strAccount;
        _status = LoginControl.StatusType.Process;
        _type = type;
        _channel = channel;

        //初始化Web消息交互机制
        Singleton<WebManager>.Instance.Reset();
    }
    /// <summary>
    /// With no local account, fresh model data is created and timed saves are started for the
    /// models and the DB. Otherwise saved data is loaded. Either way the game is entered.
    /// </summary>
    private void singleLogin(string strAccount)
    {
        //加载本地账号
        if (!Singleton<DBBase>.Instance.CheckAccount(strAccount))
        {
            ModelManager.InitModelData(true);
            ModelManager.TimingSave();
            Singleton<DBManger>.Instance.TimingDB();
        }
        else
        {
            ModelManager.InitModelData(false);
        }

        enterGame();
    }

    /// <summary>
    /// 进入游戏
    /// </summary>
    private void enterGame()
    {

        try
        {
            // Strong-network mode requires a nonzero player id; other network modes may enter with
            // id 0.
            if(_playerId == 0 && ConfigData.NetStatus == ENetStatus.StrongNetWorking)
            {
                error_deal(EErrorCode.PlayerIDNULL);
                return;
            }

            PlayerAttriModel pam = ModelManager.GetModel<PlayerAttriModel>();
            if (pam == null)
            {
                error_deal(EErrorCode.ModelNULL);
                return;
            }

			// 给账户系统设置账号等级
	        StatisticsAnalysisManager.getInstance ().SetLevel (pam.GetPlayerGrade());


            // The logged-in id is copied into the model before the login-result event is posted
            // with paramInt 0.
            pam.SetPlayerId(_playerId);

            IntParam param = new IntParam();
            param.paramInt = 0;
            EventManager.PostEvent(eEventDefine.EventType_LoginResult, param);

            // The heartbeat and the PVP log upload start only after the event has been posted.
            WebHeartBeatControl.Init();

            PVPLog.Upload();

        }
        catch (System.Exception e)
        {
            // An exception is logged with its stack trace and not rethrown, so any later steps in
            // the try block are skipped.
            CAppLogPrint.InfoFormat("游戏进入异常 {0} ", e.StackTrace);
        }
    }

    public string GetAccount()
    {
        return _loginAccount;
    }

    //统计分析退出通知
    public void LogoutAccount()
    {
        // Sends the logout to the statistics manager with the same player id and server-name
        // fallback that Login used.
        string playerId = _playerId.ToString();
        //服务器名字
        string serverName = "server1";
        PlayerAttriModel pam = ModelManager.GetModel<PlayerAttriModel>();
        if (pam != null)
        {
            serverName = pam.GetServerName();
        }
        StatisticsAnalysisManager.getInstance().Logout(playerId, serverName);
    }

    #endregion

    #region 跨平台通信

    public void DOSDKLogin(AltaRix.eDOSDK_AccountFromType accountFromType)
    {
        // The account source type is put into a DoSDKLoginInfo and handed to the platform's
        // SDKLogin.
        CAppLogPrint.InfoFormat("SDK---> DOSDKLogin accountFromType :{0}", accountFromType.ToString());
        AltaRix.DoSDKLoginInfo loginInfo = new AltaRix.DoSDKLoginInfo();
        loginInfo.login_client_from = accountFromType;
        Singleton<PlatformManager>.Instance.platform.SDKLogin(loginInfo);
    }
    #endregion

    #region 迁移码使用登录

    public void UseMoveCode_Login(string code, string pwd, System.Action<ResponseBase> action)
    {
        // This request skips the server check; it stores the callback, resets WebManager and sends
        // the device id, code and password as "UseMoveCode".
        UIPublicManager.OpenDialogLoading();
        _NetClientCall = action;
        Singleton<WebManager>.Instance.Reset();
        //发包
        string deviceToken = Utils.GetDeviceMacAddress();
        m_packet.AddPacket("devId", deviceToken);
        m_packet.AddPacket("moveCode", code);
        m_packet.AddPacket("pwd", pwd);
        m_packet.SendPacket("UseMoveCode", true);
    }

    public void OnUseMoveCodeResponse(RecvMessage rm)
    {
        // The loading dialog closes in every case. Failure shows a dialog keyed by the enum name
        // and never runs the callback; success runs it with a ResponseBase built from the result.
        EErrorCode result = (EErrorCode)rm.GetDataI("ret");

        // 非成功情况下
        UIPublicManager.CloseDialogLoading(false);
        if (result != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(result.ToString());
            return;
        }

        // 处理结果回调给调用方
        OnNetActionCall(new ResponseBase(result));
    }

    public void Get_DevMoveCodeState(System.Action<ResponseBase> action)
    {
        // Uses the cached check when one exists, and otherwise checks the server with the saved
        // login account.
        Send_ServerState(_loginAccount, action, false);
    }

    public void Get_CheckDosdkState(string platAccount, System.Action<ResponseBase> action)
    {
        // isDOSDK=true always sends a real check, so movecodeState and dosdkPlayerId are refreshed
        // for the given account.
        Send_ServerState(platAccount, action, true);
    }

    #endregion
}
