/*
 * Connects the game's platform SDK layer to a native SDK. On Android it calls methods on a Java
 * activity object through AndroidJavaObject, and on iOS it passes JSON strings to SDKCallIOS.
 * Requests such as pay, login, role upload, logs, email, share and local push are turned into JSON
 * by the info classes and sent out. Native results come back as strings into the *Result
 * overrides, which call the base override first and then read fields such as initResult,
 * loginResult and payResult. A successful init starts login, a successful login posts a broadcast
 * event, and a successful pay hands the order to PlayerAttriControl.
 */
using UnityEngine;
using LitJson;
using AltaRix;
using System.Collections.Generic;

namespace AltaRix
{
    public class DoSDK : PlatformSDK
    {
        /// <summary>
        /// Channel name taken from the "channel" entry of m_Dicdata in LoginResult. GetSDKChannel
        /// returns it on non-Android platforms, and it stays empty until a login result supplies
        /// that entry.
        /// </summary>
        string s_Channel = string.Empty;
        /// <summary>
        /// Version string taken from the "version" entry of m_Dicdata in LoginResult. GetSDKVersion
        /// returns it off Android, and it keeps its last value when a later result lacks the key.
        /// </summary>
        string s_Version = string.Empty;

        /// <summary>
        /// Only on an Android player does this set _javaClass and _javaObj. The Android-bound
        /// methods below check _javaObj for null and log an error instead of calling.
        /// </summary>
        public DoSDK()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                _javaClass = new AndroidJavaClass("com.welrevio.xracing.dosdk.DoSDKActivity");
                // Gets the activity instance through a static Java method. If that returns null,
                // every call path that needs _javaObj takes its error branch.
                _javaObj = _javaClass.CallStatic<AndroidJavaObject>("PuppetsActivityInstance");
            }
        }

        override public void SDKPay(OrderInfo orderInfo)
        {
            // Turns off the current view's collider so the screen takes no input while the payment
            // runs. PayResult turns it back on, or the branch below when no pay call can be made.
            Singleton<GUIManager>.Instance.SetCurViewCollider(false);

            // Copies the order into the SDK pay message. Price, original price and count become
            // strings, and cpUserInfo is a fixed literal that does not come from the order.
            DoSDKPayInfo info = new DoSDKPayInfo();
            info.order_id = orderInfo.order_id;
            info.product_id = orderInfo.product_id;
            info.product_name = orderInfo.product_name;
            info.price = orderInfo.price.ToString();
            info.orignal_price = orderInfo.orignal_price.ToString();
            info.count = orderInfo.count.ToString();
            info.description = orderInfo.description;
            info.cpUserInfo = "cpUserInfo";
            string str = info.ToJsonString();

            CAppLogPrint.InfoFormat("DOSDK---> dosdk pay param :{0}", str);
            if (null != _javaObj)
            {
                // The pay call returns at once. Its outcome arrives later as a string through
                // PayResult.
                _javaObj.Call(ANDROID_METHOD_PAY, str);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
                Singleton<GUIManager>.Instance.SetCurViewCollider(true);
            }
        }

        /// <summary>
        /// Runs the base upload first, then flattens the role into string fields. role_infostate
        /// carries the integer value of upload_state, so the default UPLOAD_LOGIN_GAME is sent as
        /// its enum number. puid carries the base SDKAccount. When _javaObj is null, only an error
        /// is logged and nothing is uploaded.
        /// </summary>
        override public void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME)
        {
            CAppLogPrint.InfoFormat("Login__ SDKUploadRoleData:{0}", upload_state.ToString());
            base.SDKUploadRoleData(roleInfo, upload_state);

            DoSDKUploadInfo uploadInfo = new DoSDKUploadInfo();
            uploadInfo.role_id = roleInfo.role_id;
            uploadInfo.role_name = roleInfo.role_name;
            uploadInfo.role_level = roleInfo.role_level.ToString();
            uploadInfo.role_balance = roleInfo.role_balance.ToString();
            uploadInfo.role_vip = roleInfo.role_vip;
            uploadInfo.role_userparty = roleInfo.role_userparty;
            uploadInfo.server_name = roleInfo.role_servername;
            uploadInfo.server_id = roleInfo.role_serverid.ToString();
            uploadInfo.role_infostate = ((int)upload_state).ToString();
            uploadInfo.puid = SDKAccount;
            string str = uploadInfo.ToJsonString();

            CAppLogPrint.InfoFormat("SDK---> 上传数据:{0}", str);
            if (null != _javaObj)
            {
                _javaObj.Call(ANDROID_METHOD_UPLOADDATA, str);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> 没有找到对应的 AndroidJavaObject!");
            }
        }

        /// <summary>
        /// Opens the loading dialog before handing off to the base init.
        /// </summary>
        override public void SDKInit()
        {
            UIPublicManager.OpenDialogLoading();
            base.SDKInit();
        }

        /// <summary>
        /// Opens the loading dialog before handing off to the base login.
        /// </summary>
        override public void SDKLogin()
        {
            UIPublicManager.OpenDialogLoading();
            base.SDKLogin();
        }

        /// <summary>
        /// Records a login-start tracking point with the game running time, then sends the login
        /// JSON to the Java login method as a single-element argument array. The argument is cast
        /// with "as", so callers must pass a DoSDKLoginInfo. The loading dialog opens even when the
        /// Java object is missing.
        /// </summary>
        override public void SDKLogin(AltaRix.LoginInfoBase loginInfo)
        {
            UIPublicManager.OpenDialogLoading();
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SDKLoginStart_42, "SDK登陆开始打点", Utils.GetGameRunningTime());
            if (null != _javaObj)
            {
                DoSDKLoginInfo info = loginInfo as DoSDKLoginInfo;
                CAppLogPrint.InfoFormat("SDK---> login info :{0}", info.ToJsonString());
                object[] args = { info.ToJsonString() };
                _javaObj.Call(ANDROID_METHOD_LOGIN, args);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }

        /// <summary>
        /// On init_result 0 it sends a fixed success log, hides the bar, and starts login. Android
        /// asks LoginControl for a Google-sourced login. iOS uses the LOGIN_YOUAI source and falls
        /// back to a direct SDKLogin when no LoginControl exists. A nonzero result shows a warning
        /// instead: the numeric code on Android, the message text on iOS.
        /// </summary>
        override public void InitResult(string result)
        {
            base.InitResult(result);
            CAppLogPrint.InfoFormat("******************* DoSDK INIT RESULT: result :{0}, message:{1}",
                                     initResult.init_result, initResult.init_message);
            if (initResult.init_result == 0)
            {
                // The success log has level info, type SDK, status "1" and module Login. Its body
                // is the JSON of RESULT "0" and info "tester".
                SendLogBase baseLog = new SendLogBase();
                baseLog.logLevel = "info";
                baseLog.logType = "SDK";
                baseLog.status = "1";
                baseLog.module = "Login";
                Dictionary<string, object> dicUploadData = new Dictionary<string, object>();
                dicUploadData.Add("RESULT", "0");
                dicUploadData.Add("info", "tester");
                baseLog.log = JsonMapper.ToJson(dicUploadData);
                SendLog_SDK(baseLog);

                SDKHidebar();
                if (Application.platform == RuntimePlatform.Android)
                {
                    ControlManager.GetControl<LoginControl>().DOSDKLogin(eDOSDK_AccountFromType.LOGIN_GOOGLE);
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    CAppLogPrint.InfoFormat("DoSDK---> iOS平台初始化成功...");
                    LoginControl loginControl = ControlManager.GetControl<LoginControl>();
                    if (loginControl != null)
                    {
                        CAppLogPrint.InfoFormat("LoginControl  不为空。。。");
                        loginControl.DOSDKLogin(eDOSDK_AccountFromType.LOGIN_YOUAI);
                    }
                    else
                    {
                        CAppLogPrint.InfoFormat("LoginControl  为空。。。");
                        CAppLogPrint.InfoFormat("SDK---> DOSDKLogin accountFromType :{0}", eDOSDK_AccountFromType.LOGIN_YOUAI.ToString());
                        DoSDKLoginInfo info = new DoSDKLoginInfo();
                        info.login_client_from = eDOSDK_AccountFromType.LOGIN_YOUAI;
                        // Builds a fresh DoSDKLoginInfo with the LOGIN_YOUAI source. It goes
                        // through the PlatformManager's current platform object, not this instance
                        // directly.
                        Singleton<PlatformManager>.Instance.platform.SDKLogin(info);
                    }
                }
            }
            else
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    UIPublicManager.OpenDialogWarnText(initResult.init_result.ToString());
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    UIPublicManager.OpenDialogWarnText(initResult.init_message);
                }
            }
        }

        /// <summary>
        /// Only logs the exit code and message that the base call left in exitResult.
        /// </summary>
        override public void ExitResult(string result)
        {
            base.ExitResult(result);
            CAppLogPrint.InfoFormat("******************* EXIT RESULT: result :{0}, message:{1}",
                                    exitResult.exit_result, exitResult.exit_message);

        }

        /// <summary>
        /// Tags loginResult with a source type chosen by platform and stores its uid and session in
        /// UserUUID and SessionID. It then copies channel and version from m_Dicdata and acts on
        /// the result code.
        /// </summary>
        override public void LoginResult(string result)
        {
            base.LoginResult(result);

            // A null result or a null message logs an error, but only a null result stops here. A
            // result whose message is null still goes on to the switch.
            if (loginResult == null || loginResult.login_message == null)
            {
                CAppLogPrint.ErrorFormat("Login result failed...");
            }
            if (loginResult == null)
            {
                return;
            }

            if (Application.platform == RuntimePlatform.Android)
            {
                loginResult.SourceType = eAppChannelSourceType.DOSDK;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                loginResult.SourceType = eAppChannelSourceType.DOSDK_IOS;
            }
            else
            {
                loginResult.SourceType = eAppChannelSourceType.None;
            }

            UserUUID = loginResult.account_uid_str;
            SessionID = loginResult.login_session;

            if (m_Dicdata.ContainsKey("channel")) {
                s_Channel = m_Dicdata["channel"];
            }
            if (m_Dicdata.ContainsKey("version")) {
            	s_Version = m_Dicdata["version"];
            }

            switch (loginResult.login_result)
            {
                // Codes 0 and 1 both count as success. A LogIn broadcast carrying the whole
                // loginResult is posted on the third-channel broadcast event, for listeners
                // elsewhere to finish the login.
                case 0:
                case 1:
                    {
                        CAppLogPrint.InfoFormat("SDK--->  有爱互动登陆结果:{0}", loginResult.LoginResult.ToString());
                        AppChannelBroadcast acb = new AppChannelBroadcast();
                        acb.BroadcastType = eAppChannelBroadcastType.LogIn;
                        acb.CallbackData = loginResult;
                        EventManager.PostEvent(eEventDefine.EventType_ThirdChannelBroadcast, acb);
                    }
                    break;
                // Codes 400, 401, 301 and 600 each log their own line and show the raw numeric
                // code as the warning text. Any other code does nothing except the summary log
                // below.
                case 400:
                    CAppLogPrint.ErrorFormat("SDK---> login failed...");
                    UIPublicManager.OpenDialogWarnText(loginResult.login_result.ToString());
                    break;
                case 401:
                    CAppLogPrint.ErrorFormat("SDK---> login cancel...");
                    UIPublicManager.OpenDialogWarnText(loginResult.login_result.ToString());
                    break;
                case 301:
                    CAppLogPrint.ErrorFormat("SDK---> not init...");
                    UIPublicManager.OpenDialogWarnText(loginResult.login_result.ToString());
                    break;
                case 600:
                    CAppLogPrint.ErrorFormat("SDK---> switch account failed...");
                    UIPublicManager.OpenDialogWarnText(loginResult.login_result.ToString());
                    break;
                default:
                    break;
            }
            // The session is printed as a literal "***", so the real session value never reaches
            // the log.
            CAppLogPrint.InfoFormat("******************* LOGIN RESULT : result :{0} " +
                                    "|uid str:{1} |user name :{2} " +
                                    "|nick name :{3} |session:{4} |message:{5}",
                                     loginResult.login_result, loginResult.account_uid_str, loginResult.account_user_name,
                                     loginResult.account_nick_name, "***", loginResult.login_message);
        }

        override public void LogoutResult(string result)
        {
            base.LogoutResult(result);
            CAppLogPrint.InfoFormat("******************* LOGOUT RESULT : result :{0} |message :{1}",
                                    logoutResult.logout_result, logoutResult.logout_message);
        }

        /// <summary>
        /// The base call runs first, then the collider is re-enabled before any check. Input
        /// therefore comes back whatever the outcome, even when payResult is null.
        /// </summary>
        override public void PayResult(string result)
        {
            base.PayResult(result);
            Singleton<GUIManager>.Instance.SetCurViewCollider(true);

            // Same pattern as LoginResult: a null description only logs an error, while a null
            // result stops processing.
            if (payResult == null || payResult.description == null)
            {
                CAppLogPrint.ErrorFormat("pay result failed...");
            }
            if (payResult == null)
            {
                return;
            }
            switch (payResult.result)
            {
                // When result is 0 and both UserUUID and the order serial are non-empty, it
                // records the purchase in statistics, then asks PlayerAttriControl to send the buy
                // request for this payResult. The price is parsed with the invariant culture, so
                // "1.5" reads as 1.5 on any locale. A non-numeric price throws FormatException
                // before the buy request is sent. The currency code is fixed to "JPY".
                case 0:
                    {
                        string orderId = payResult.order_serial;
                        if (string.IsNullOrEmpty(UserUUID) || string.IsNullOrEmpty(orderId))
                        {
                            CAppLogPrint.ErrorFormat("SDK---> userUUID is null or orderId is null...");
                        }
                        else
                        {
                            //gio 统计
                            StatisticsAnalysisManager.getInstance().
                                Pay(orderId, payResult.product_name, double.Parse(payResult.price, System.Globalization.CultureInfo.InvariantCulture), "JPY", "有爱支付", payResult.count);
                            PlayerAttriControl control = ControlManager.GetControl<PlayerAttriControl>();
                            if (control != null)
                            {
                                CAppLogPrint.InfoFormat("SDK---> dosdk sdk pay success... order id :{0} userUUID:{1}", orderId, UserUUID);
                                if (!string.IsNullOrEmpty(orderId) && !string.IsNullOrEmpty(UserUUID))
                                {
                                    control.SendBuyProduct(this, payResult);
                                }
                                else
                                {
                                    CAppLogPrint.ErrorFormat("SDK---> useruuid 为空或者订单号为空。。。");
                                }
                            }
                            else
                            {
                                CAppLogPrint.ErrorFormat("SDK---> dosdk sdk :: playerattricontrol is null!!");
                            }
                        }
                    }
                    break;
                // Result 1 is split by description. "-12" shows the PayFrame_tip_PayCancel text
                // key, and any other value shows PayFrame_tip_PayFailed. The cases below show the
                // SDK's own description text instead.
                case 1:
                    CAppLogPrint.ErrorFormat("SDK---> pay failed ");
                    {
                        if (payResult.description == "-12")
                        {
                            UIPublicManager.OpenDialogWarnText("PayFrame_tip_PayCancel");
                        }
                        else
                        {
                            UIPublicManager.OpenDialogWarnText("PayFrame_tip_PayFailed");
                        }
                    }
                    break;
                // Codes 2, 302 to 306, 308 and 702 each log their own line and show
                // payResult.description as the warning. An unlisted code only logs.
                case 2:
                    CAppLogPrint.ErrorFormat("SDK---> pay cancel ");
                    UIPublicManager.OpenDialogWarnText(payResult.description);
                    break;
                case 302:
                    CAppLogPrint.ErrorFormat("SDK---> order id is null ");
                    UIPublicManager.OpenDialogWarnText(payResult.description);
                    break;
                case 303:
                    CAppLogPrint.ErrorFormat("SDK---> amount is null ");
                    UIPublicManager.OpenDialogWarnText(payResult.description);
                    break;
                case 304:
                    CAppLogPrint.ErrorFormat("SDK---> productid is null ");
                    UIPublicManager.OpenDialogWarnText(payResult.description);
                    break;
                case 305:
                    CAppLogPrint.ErrorFormat("SDK---> product name is null ");
                    UIPublicManager.OpenDialogWarnText(payResult.description);
                    break;
                case 306:
                    CAppLogPrint.ErrorFormat("SDK---> description is null ");
                    UIPublicManager.OpenDialogWarnText(payResult.description);
                    break;
                case 308:
                    CAppLogPrint.ErrorFormat("SDK---> pay failed reason unknown ");
                    UIPublicManager.OpenDialogWarnText(payResult.description);
                    break;
                case 702:
                    CAppLogPrint.ErrorFormat("SDK---> platform pay failed ");
                    UIPublicManager.OpenDialogWarnText(payResult.description);
                    break;
                default:
                    CAppLogPrint.ErrorFormat("SDK---> pay failed , default ");
                    break;
            }

            // Runs for every non-null result, including unknown codes, after the switch has acted.
            CAppLogPrint.InfoFormat("******************* PAY RESULT : result :{0} |order:{1} |" +
                                    "product id :{2} |product name :{3} |price :{4}" +
                                    " |orignal price:{5} |count :{6} |description:{7}",
                                     payResult.result, payResult.order_serial, payResult.product_id, payResult.product_name,
                                     payResult.price, payResult.orignal_price, payResult.count, payResult.description);
        }

        /// <summary>
        /// Counts as success only when shareResult compares equal to "1". Any other value,
        /// including an empty string, shows the failure tip.
        /// </summary>
        override public void ShareResult(string result)
        {
            base.ShareResult(result);
            CAppLogPrint.InfoFormat("******************* SHARE RESULT : type:{0}, result:{1}",
                                    shareResult.shareType, shareResult.shareResult);
            if (shareResult.shareResult.CompareTo("1") == 0)
            {
                UIPublicManager.OpenDialogWarnText("PlayerInput_tip_facebookSuccess");
            }
            else
            {
                UIPublicManager.OpenDialogWarnText("PlayerInput_tip_facebookFailed");
            }
        }
        /// <summary>
        /// Logs the raw string before the base call fills copyResult. The copied tip appears only
        /// when copyResult is "1", and any other value is silent.
        /// </summary>
        public override void CopyToClipboardResult(string result)
        {
            CAppLogPrint.InfoFormat("------------> CopyToClipboardResult:{0}", result);
            base.CopyToClipboardResult(result);
            if (copyResult.copyResult.CompareTo("1") == 0)
            {
                CAppLogPrint.InfoFormat("------------> copyResult:{0}", copyResult.copyResult);
                UIPublicManager.OpenDialogWarnText("NoticeMsg_tip_copiedDataPassWord");
            }
        }

        /// <summary>
        /// On Android it asks the Java object on every call and returns an empty string if either
        /// Java handle is missing. Elsewhere it returns s_Channel, which is empty until a
        /// LoginResult has supplied a channel.
        /// </summary>
        override public string GetSDKChannel()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (null != _javaClass && null != _javaObj)
                {
                    return _javaObj.Call<string>("DoSDKChannel");
                }
                return string.Empty;
            }
            else
            {
                CAppLogPrint.InfoFormat("DoSDK---> sdk channel : {0}", s_Channel);
                return s_Channel;
            }
        }

        /// <summary>
        /// Same pattern as GetSDKChannel. The Java method name differs in letter case
        /// ("DoSdkVersion" against "DoSDKChannel") and must match the Java side exactly.
        /// </summary>
        override public string GetSDKVersion()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (null != _javaClass && null != _javaObj)
                {
                    return _javaObj.Call<string>("DoSdkVersion");
                }
                return string.Empty;
            }
            else
            {
                CAppLogPrint.InfoFormat("DoSDK---> sdk version :{0}", s_Version);
                return s_Version;
            }
        }

        /// <summary>
        /// Acts only on iPhone: it sends an EnterUserCenterBase JSON through SDKCallIOS. On other
        /// platforms it does nothing.
        /// </summary>
        override public void EnterUserCenter()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                EnterUserCenterBase enterUser = new EnterUserCenterBase();
                CAppLogPrint.InfoFormat("SDK---> Unity to ios enter user center :{0}", enterUser.ToJsonString());
                SDKCallIOS(enterUser.ToJsonString());
            }
        }

        /// <summary>
        /// iOS only: opens the loading dialog, then passes the caller's binding JSON to SDKCallIOS.
        /// </summary>
        override public void AccountBinding(AccountBindingBase bindBase)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                UIPublicManager.OpenDialogLoading();
                CAppLogPrint.InfoFormat("SDK---> Unity to ios account binding :{0}", bindBase.ToJsonString());
                SDKCallIOS(bindBase.ToJsonString());
            }
        }

        /// <summary>
        /// iOS only: opens the loading dialog and sends an AccountSwitchBase JSON through
        /// SDKCallIOS.
        /// </summary>
        override public void AccountSwitch()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                UIPublicManager.OpenDialogLoading();
                AccountSwitchBase account = new AccountSwitchBase();
                CAppLogPrint.InfoFormat("SDK---> Unity to ios account switch :{0}", account.ToJsonString());
                SDKCallIOS(account.ToJsonString());
            }
        }

        /// <summary>
        /// iOS only: sends an EnterGameCenterBase JSON through SDKCallIOS.
        /// </summary>
        override public void EnterGameCenter()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                EnterGameCenterBase gameCenter = new EnterGameCenterBase();
                CAppLogPrint.InfoFormat("SDK---> Unity to ios EnterGameCenter :{0}", gameCenter.ToJsonString());
                SDKCallIOS(gameCenter.ToJsonString());
            }
        }

        /// <summary>
        /// Every SDK log ends here, including the init success log and DoSDKLog.Log_Custom. After
        /// the base call, the JSON goes to the Java SendLog method on Android (skipped silently if
        /// a Java handle is missing) or through SDKCallIOS on iPhone. Other platforms only write
        /// the local log line.
        /// </summary>
        override public void SendLog_SDK(SendLogBase logInfo)
        {
            base.SendLog_SDK(logInfo);
            CAppLogPrint.InfoFormat("SDK Log : {0} ", logInfo.ToJsonString());
            if (Application.platform == RuntimePlatform.Android)
            {
                if (null != _javaClass && null != _javaObj)
                {
                    object[] args = { logInfo.ToJsonString() };
                    _javaObj.Call("SendLog", logInfo.ToJsonString());
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                SDKCallIOS(logInfo.ToJsonString());
            }
        }

        /// <summary>
        /// Calls the base, then passes the email JSON to the Java email method as a single-element
        /// argument array. It logs an error when _javaObj is null.
        /// </summary>
        override public void SendEmailInfo(SendEmailBase emailInfo)
        {
            base.SendEmailInfo(emailInfo);
            if (null != _javaObj)
            {
                CAppLogPrint.InfoFormat("DOSDK---> SendEmailInfo :{0}", emailInfo.ToJsonString());
                object[] args = { emailInfo.ToJsonString() };
                _javaObj.Call(ANDROID_METHOD_SendEmailInfo, args);
            }
            else
            {
                CAppLogPrint.ErrorFormat("DOSDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }

        /// <summary>
        /// Calls the base, then passes the share JSON to the Java share method. The outcome comes
        /// back through ShareResult.
        /// </summary>
        override public void FaceBookShare(FacebookShareBase shareInfo)
        {
            base.FaceBookShare(shareInfo);
            if (null != _javaObj)
            {
                CAppLogPrint.InfoFormat("DOSDK---> FaceBookShare :{0}", shareInfo.ToJsonString());
                object[] args = { shareInfo.ToJsonString() };
                _javaObj.Call(ANDROID_METHOD_FaceBookShare, args);
            }
            else
            {
                CAppLogPrint.ErrorFormat("DOSDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }

        /// <summary>
        /// Adds nothing beyond the base implementation.
        /// </summary>
        override public void IOSComment(IOSCommentBase commentInfo)
        {
            base.IOSComment(commentInfo);
        }

        /// <summary>
        /// Calls the base, then sends the push JSON to the Java one-time local push method. It logs
        /// an error when _javaObj is null.
        /// </summary>
        override public void LocalPushInfo(PushInfoBase pushInfo)
        {
            base.LocalPushInfo(pushInfo);
            if (null != _javaObj)
            {
                CAppLogPrint.InfoFormat("DOSDK---> pushInfo :{0}", pushInfo.ToJsonString());
                object[] args = { pushInfo.ToJsonString() };
                _javaObj.Call(ANDROID_METHOD_LocalPushInfo, args);
            }
            else
            {
                CAppLogPrint.ErrorFormat("DOSDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }

        /// <summary>
        /// Same as LocalPushInfo, but calls the Java repeat-push method with the same JSON shape.
        /// </summary>
        override public void LocalPushInfo_Repeat(PushInfoBase pushInfo)
        {
            base.LocalPushInfo_Repeat(pushInfo);

            if (null != _javaObj)
            {
                CAppLogPrint.InfoFormat("DOSDK---> pushInfo :{0}", pushInfo.ToJsonString());
                object[] args = { pushInfo.ToJsonString() };
                _javaObj.Call(ANDROID_METHOD_LocalPushInfo_Repeat, args);
            }
            else
            {
                CAppLogPrint.ErrorFormat("DOSDK---> PlatformSDK  can't find AndroidJavaObject!");
            }

        }
    }
}
