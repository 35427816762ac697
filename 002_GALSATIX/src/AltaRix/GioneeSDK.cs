/*
 * Connects the game to an Android channel SDK through a Java activity object. Outgoing calls
 * (init, login, pay, role upload) either build a JSON payload or call a method on _javaObj. The
 * Java side answers through the *Result methods, and each one lets the base class parse the string
 * into initResult, loginResult, logoutResult, exitResult or payResult before acting on it. A
 * successful init hides the bar and starts login. A login result fills SessionID and UserUUID and
 * broadcasts a LogIn event, and a successful pay result relies on those fields to confirm the
 * purchase with the game server. Each direct Java call here is guarded by a null check on _javaObj
 * and logs an error instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace AltaRix
{
    public class GioneeSDK : PlatformSDK
    {
        /// <summary>
        /// The activity class is looked up, its static instance kept in _javaObj and ISDefinedExit
        /// set only on Android; on other platforms this constructor leaves all three as the base
        /// class set them.
        /// </summary>
        public GioneeSDK()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                _javaClass = new AndroidJavaClass("com.welrevio.miracing.am.AMActivity");
                _javaObj = _javaClass.CallStatic<AndroidJavaObject>("PuppetsActivityInstance");
                ISDefinedExit = true;
            }
        }

        /**************  pay to third party  server ***************/

        public override void SDKPay(OrderInfo orderInfo)
        {
            // Copies the order into the channel pay payload; names and descriptions pass through
            // Utils.ToLanguage and then Utils.TrimColor, in that order, so the trimming works on
            // the translated text.
            GioneePayInfo payInfo = new GioneePayInfo();
            payInfo.order_id = orderInfo.order_id;
            payInfo.product_id = orderInfo.product_id;
            payInfo.product_name = Utils.TrimColor(Utils.ToLanguage(orderInfo.product_name));
            payInfo.price = orderInfo.price.ToString();
            payInfo.orignal_price = orderInfo.orignal_price.ToString();
            payInfo.count = orderInfo.count.ToString();
            payInfo.description = Utils.TrimColor(Utils.ToLanguage(orderInfo.description));

            // These three values are read by key from the order's server message, so the keys must
            // match what that message carries.
            payInfo.m_submit_time = orderInfo.mes.GetDataS("submit_time");
            payInfo.transNo = orderInfo.mes.GetDataS("m_orderNumber");
            payInfo.m_orderInfo = orderInfo.mes.GetDataS("m_orderInfo");

            // Role fields are read from the player model at the moment of payment, and the balance
            // is taken from the diamond currency.
            PlayerAttriModel pal = ModelManager.GetModel<PlayerAttriModel>();
            payInfo.role_balance = pal.GetMoney(EEconomic_Type.EconomicType_Diamond).ToString();
            payInfo.role_vip = pal.m_baseInfo._vipLevel.ToString();
            payInfo.role_level = pal.m_baseInfo._PlayerGrade.ToString();
            // Guild, server name and server id are fixed literals here rather than values from the
            // player model, and extInfo is always sent empty.
            payInfo.role_userparty = "无公会";
            payInfo.role_name = pal.m_baseInfo._playerName;
            payInfo.role_id = pal.m_baseInfo._playerId.ToString();

            payInfo.role_servername = "北方大区";
            payInfo.role_serverid = "1";
            payInfo.extInfo = string.Empty;

            // The full payload is logged before it goes to Java as a single JSON string argument.
            string jsonStr = payInfo.ToJsonString();
            CAppLogPrint.InfoFormat("SDK________________________>Gionee pay param : {0} ", jsonStr);

            if (_javaObj != null)
            {
                _javaObj.Call(ANDROID_METHOD_PAY, jsonStr);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }

        /**************** upload player info ***********************/
        public override void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME)
        {
            // The base runs first, then the role data goes out as a VivoUploadInfo built from
            // roleInfo and the upload state, and its JSON is logged.
            base.SDKUploadRoleData(roleInfo, upload_state);
            VivoUploadInfo uploadInfo = new VivoUploadInfo();
            uploadInfo.Init(roleInfo, upload_state);
            string jsonStr = uploadInfo.ToJsonString();

            CAppLogPrint.InfoFormat("Login__ SDKUploadRoleData:{0}", jsonStr.ToString());
            if (_javaObj != null)
            {
                _javaObj.Call(ANDROID_METHOD_UPLOADDATA, jsonStr);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> 没有找到对应的 AndroidJavaObject!");
            }
        }

        /**********************initialization***************************/

        /**********************
          * 游戏应该在Gionee 上进行初始化，只进行一次。
          * */
        public override void SDKInit()
        {
            // The loading dialog is opened before the base init runs; InitResult later continues
            // into login when init succeeds.
            UIPublicManager.OpenDialogLoading(string.Empty, 0);
            base.SDKInit();
        }

        /**********************login*******************/
        public override void SDKLogin()
        {
            UIPublicManager.OpenDialogLoading(string.Empty, 0);
            base.SDKLogin();
        }

        public override void SDKLogin(LoginInfoBase loginInfo)
        {
            UIPublicManager.OpenDialogLoading(string.Empty, 0);
            // Records a login-start tracking point with the game running time, then asks the Java
            // side for its login; the answer arrives later in LoginResult.
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SDKLoginStart_42, "SDK登陆开始打点", Utils.GetGameRunningTime());
            if (_javaObj != null)
            {
                _javaObj.Call(ANDROID_METHOD_LOGIN);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }

        /*******************************初始化结果*********************************/

        public override void InitResult(string result)
        {
            // The base parses result into initResult before it is read here.
            base.InitResult(result);

            CAppLogPrint.InfoFormat("******************* INIT RESULT: result :{0}, message:{1}",
                initResult.init_result,
                initResult.init_message);

            // Either a zero code or the message "success" counts as success: code 0 with any
            // message passes, and so does any code with "success". On success the bar is hidden
            // before login starts; on failure nothing more happens here.
            if (initResult.init_result == 0 || initResult.init_message.Equals("success"))
            {
                SDKHidebar();
                SDKLogin();
            }

        }

        /*********************************退出结果****************************/
        public override void ExitResult(string result)
        {
            base.ExitResult(result);

            CAppLogPrint.InfoFormat("******************* EXIT RESULT: result :{0}, message:{1}",
                    exitResult.exit_result,
                    exitResult.exit_message);
        }

        public override void LoginResult(string result)
        {
            // The base parses result into loginResult, which the rest of this method reads.
            base.LoginResult(result);

            CAppLogPrint.InfoFormat("SDK--->  Gionee LoginResult:{0}", loginResult != null ? loginResult.login_result.ToString() : string.Empty);

            // Logs a missing result or message. A missing result or session stops handling here.
            if (loginResult == null || loginResult.login_message == null)
            {
                CAppLogPrint.ErrorFormat("Login result failed...");
            }
            if (loginResult == null || loginResult.login_session == null)
            {
                return;
            }
            // Android builds tag the result with the Gionee source type, and other platforms tag
            // it None.
            if (Application.platform == RuntimePlatform.Android)
            {
                loginResult.SourceType = eAppChannelSourceType.Gionee;
            }
            else
            {
                loginResult.SourceType = eAppChannelSourceType.None;
            }
            // Drops the first character of the session before storing it, so "x9f3" becomes "9f3";
            // because of the length check, a one-character session is kept as it is.
            if (loginResult.login_session.Length > 1)
            {
                loginResult.login_session = loginResult.login_session.Remove(0, 1);
            }
            // SessionID and UserUUID are set before the broadcast so listeners of the LogIn event
            // can read them; PayResult later requires UserUUID to be non-empty.
            SessionID = loginResult.login_session;
            UserUUID = loginResult.account_uid_str;
            CAppLogPrint.InfoFormat("SDK--->  Gionee登陆结果:{0}", loginResult.LoginResult.ToString());

            AppChannelBroadcast mBroadcast = new AppChannelBroadcast();
            mBroadcast.BroadcastType = eAppChannelBroadcastType.LogIn;
            mBroadcast.CallbackData = loginResult;
            EventManager.PostEvent(eEventDefine.EventType_ThirdChannelBroadcast, mBroadcast);

            // The session is masked as *** in this log while the other account fields are printed.
            CAppLogPrint.InfoFormat("******************* LOGIN RESULT : result :{0} |uid str:{1} |user name :{2} |nick name :{3} |session:{4} |message:{5}",
                    loginResult.login_result,
                    loginResult.account_uid_str,
                    loginResult.account_user_name,
                    loginResult.account_nick_name,
                    "***",
                    loginResult.login_message);
        }

        /************************** interface result *****************/

        public override void LogoutResult(string result)
        {
            // The base parses result into logoutResult first.
            base.LogoutResult(result);

            CAppLogPrint.InfoFormat("******************* LOGOUT RESULT : result :{0} |message :{1}",
                    logoutResult.logout_result,
                    logoutResult.logout_message);


            // Returns to the login scene unless the code is 1 with a message other than "success".
            // Code 0 goes back, code 1 with "success" goes back, and code 1 with "fail" stays.
            if (logoutResult.logout_result != 1 ||
                logoutResult.logout_message.Equals("success"))
            {
                ToLoginScene();
            }
        }

        public override void DealOrderInfo(NetPacket m_packet)
        {
            // The base fills the packet first, and the two entries below are appended after it.
            base.DealOrderInfo(m_packet);

            ObscuredString tag =   "playerId";
            ObscuredString usrUUId = "user_id";
            ObscuredString sessionid = loginResult.account_uid_str;
            ObscuredString username = loginResult.account_user_name;

            m_packet.AddPacket((string)tag, (string)sessionid);
            m_packet.AddPacket((string)usrUUId, (string)username);
        }

        public override void PayResult(string result)
        {

            // The base parses result into payResult before the checks below.
            base.PayResult(result);

            // Logs a missing result or description. A missing result stops handling here.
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
                case 0://支付成功
                    // A success code still needs a known user and an order serial; if either is
                    // missing, the method logs and breaks without reporting or confirming the
                    // purchase.
                    string OrderID = payResult.order_serial;
                    if (string.IsNullOrEmpty(UserUUID) || string.IsNullOrEmpty(OrderID))
                    {
                        CAppLogPrint.ErrorFormat("SDK---> userUUID is null or orderId is null..."); 
                        break;
                    }
                    // The price is parsed with the invariant culture, so "6.00" reads as 6 on any
                    // device locale; a price that is not a number throws FormatException before
                    // the server is told.
                    StatisticsAnalysisManager.getInstance().Pay(OrderID, payResult.product_name,
                        double.Parse(payResult.price, System.Globalization.CultureInfo.InvariantCulture), "CNY", "Gionee支付", payResult.count);
                    // The purchase is confirmed with the game server through PlayerAttriControl; a
                    // missing control only logs an error.
                    PlayerAttriControl control = ControlManager.GetControl<PlayerAttriControl>();
                    if (control != null)
                    {
                        CAppLogPrint.InfoFormat("SDK---> Gionee sdk pay success... order id :{0} userUUID:{1}", OrderID, UserUUID);

                        if (!string.IsNullOrEmpty(OrderID) && !string.IsNullOrEmpty(UserUUID))
                        {
                            // UserUUID is switched to the account user name only while
                            // SendBuyProduct runs, and that call receives this object; the uid is
                            // put back right after, so the stored value is unchanged afterwards.
                            string ut = UserUUID;
                            UserUUID = loginResult.account_user_name;
                            control.SendBuyProduct(this, payResult);
                            UserUUID = ut;
                        }
                        else
                        {
                            CAppLogPrint.ErrorFormat("SDK---> useruuid 为空或者订单号为空。。。");
                        }
                    }
                    else
                    {
                        CAppLogPrint.ErrorFormat("SDK--->Gionee sdk :: playerattricontrol is null!!");
                    }
                    break;
                case 1://支付失败
                    CAppLogPrint.ErrorFormat("SDK---> pay failed ");
                    break;
                case 2://支付取消
                    CAppLogPrint.ErrorFormat("SDK---> pay cancel ");
                    break;
                case 3://支付处理中
                    CAppLogPrint.ErrorFormat("SDK---> pay executed ");
                    break;
                case 4://订单重复
                    CAppLogPrint.ErrorFormat("SDK---> pay repeat ");
                    break;
                case 5://未登录
                    CAppLogPrint.ErrorFormat("SDK---> pay not login ");
                    break;
                default:
                    CAppLogPrint.ErrorFormat("SDK---> pay failed , default ");
                    break;
            }

            // The summary log runs after the switch for every result code, including failures and
            // the early break on missing ids.
            string strInfo = Language.ValueForKey("******************* PAY RESULT : result :{0} |order:{1} |\nproduct id :{2} |\nproduct name :{3} |price :{4} \n|orignal price:{5} |count :{6} |description:{7}",
                payResult.result,
                payResult.order_serial,
                payResult.product_id,
                payResult.product_name,
                payResult.price,
                payResult.orignal_price,
                payResult.count,
                payResult.description);

            CAppLogPrint.InfoFormat(strInfo);
        }

    }


}
