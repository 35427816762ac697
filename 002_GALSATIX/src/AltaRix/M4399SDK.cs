/*
 * Connects the game to the 4399 channel SDK on Android through a Java activity object. Requests
 * for init, login, pay and role upload go out as calls on _javaObj, mostly with a JSON string, and
 * results come back as string callbacks that the base class handles first. A successful init
 * result calls SDKHidebar and then SDKLogin. A login result stores SessionID and UserUUID and
 * posts a login broadcast, and a successful pay result needs that UserUUID before the purchase is
 * forwarded to PlayerAttriControl. A logout result may send the game back to the login scene, and
 * when the Java object is missing each outgoing call only logs an error.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

namespace AltaRix {
    public class M4399SDK : PlatformSDK {

        public M4399SDK() : base()
        {
            // The Java class and object are fetched only on Android, so on any other platform this
            // constructor leaves _javaObj unassigned; the methods below check it for null before
            // each call and log an error instead.
            if (Application.platform == RuntimePlatform.Android)
            {
                _javaClass = new AndroidJavaClass("com.welrevio.miracing.m4399.m4399Activity");
                // The object returned by the static Java method becomes _javaObj, the target of
                // every later SDK call in this class.
                _javaObj = _javaClass.CallStatic<AndroidJavaObject>("PuppetsActivityInstance");
                // Both flags are set true only when running on Android.
                ISDefinedExit = true;
                IsShowVersion = true;
            }
        }

        //-------------------【统一支付】-------------------
        public override void SDKPay(OrderInfo orderInfo)
        {
            // Copies the order into the 4399 pay payload; numeric fields become strings through
            // ToString, and the name and description are first localized with Utils.ToLanguage and
            // then passed through Utils.TrimColor.
            M4399PayInfo M4399PayInfo = new M4399PayInfo();
            M4399PayInfo.order_id = orderInfo.order_id;
            M4399PayInfo.product_id = orderInfo.product_id;
            M4399PayInfo.product_name = Utils.TrimColor(Utils.ToLanguage(orderInfo.product_name));
            M4399PayInfo.price = orderInfo.price.ToString();
            M4399PayInfo.orignal_price = orderInfo.orignal_price.ToString();
            M4399PayInfo.count = orderInfo.count.ToString();
            M4399PayInfo.description = Utils.TrimColor(Utils.ToLanguage(orderInfo.description));

            // Role fields come from the current PlayerAttriModel: the balance is the diamond
            // amount, plus VIP level, grade, name and id. The guild, server name and server id are
            // fixed strings, not read from any model.
            PlayerAttriModel attri = ModelManager.GetModel<PlayerAttriModel>();
            M4399PayInfo.role_balance = attri.GetMoney(EEconomic_Type.EconomicType_Diamond).ToString(); //购买角色的当前游戏币
            M4399PayInfo.role_vip = attri.m_baseInfo._vipLevel.ToString(); //角色所属订单服的角色vip等级
            M4399PayInfo.role_level = attri.m_baseInfo._PlayerGrade.ToString(); //角色所属订单服的角色等级
            M4399PayInfo.role_userparty = "无公会"; //角色所属订单服的角色所属帮派
            M4399PayInfo.role_name = attri.m_baseInfo._playerName; //角色所属订单服的角色名
            M4399PayInfo.role_id = attri.m_baseInfo._playerId.ToString(); //角色所属订单服的角色id
            M4399PayInfo.role_servername = "北方大区";//角色所属订单服区服名
            M4399PayInfo.role_serverid = "1"; //角色所属订单服区服id
            M4399PayInfo.extInfo = string.Empty;

            // The payload is serialized once and then both logged and sent, so the log line shows
            // exactly the string passed to Java.
            string json = M4399PayInfo.ToJsonString();
            CAppLogPrint.InfoFormat("SDK________________________>4399 pay param : {0} ",json);

            if (_javaObj != null)
            {
                // The JSON string is the only argument to the Java method named by
                // ANDROID_METHOD_PAY; this method itself reports no outcome.
                _javaObj.Call(ANDROID_METHOD_PAY, json);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }

        //-------------------【上传角色信息】-------------------
        public override void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME)
        {
            // The base handler runs before the 4399-specific payload is built and sent.
            base.SDKUploadRoleData(roleInfo, upload_state);

            //传入对象
            VivoUploadInfo uploadInfo = new VivoUploadInfo();
            // The payload is built from roleInfo and the upload state; the state defaults to
            // UPLOAD_LOGIN_GAME when callers leave it out.
            uploadInfo.Init(roleInfo, upload_state);

            string json = uploadInfo.ToJsonString();
            CAppLogPrint.InfoFormat("Login__ SDKUploadRoleData:{0}", json.ToString());

            if (_javaObj != null)
            {
                _javaObj.Call(ANDROID_METHOD_UPLOADDATA, json);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> 没有找到对应的 AndroidJavaObject!");
            }
        }


        //-------------------【初始化】-------------------
        public override void SDKInit()
        {
            // Opens a loading dialog before the base initialization; no method in this class
            // closes it.
            UIPublicManager.OpenDialogLoading(string.Empty, 0);
            base.SDKInit();
        }

        //-------------------【登陆】-------------------
        public override void SDKLogin()
        {
            // Same loading dialog, then base login; this parameterless overload is the one
            // InitResult calls after a successful init.
            UIPublicManager.OpenDialogLoading(string.Empty, 0);
            base.SDKLogin();
        }


        //-------------------【登陆】-----------------
        public override void SDKLogin(LoginInfoBase loginInfo)
        {
            // loginInfo is not read: this overload records a login-start data point with the
            // current running time, then calls the Java login method with no arguments.
            UIPublicManager.OpenDialogLoading(string.Empty, 0);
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

        //-------------------【初始化结果】-------------------
        /// <summary>
        /// result(int init_result,string init_message)
        /// </summary>
        /// <param name="result"></param>
        public override void InitResult(string result)
        {
            // The base call comes first, and the code below then reads initResult.
            base.InitResult(result);
            CAppLogPrint.InfoFormat("******************* INIT RESULT: result :{0}, message:{1}", initResult.init_result, initResult.init_message);

            // Either condition is enough: code 0 with any message, or the message "success" with
            // any code. Any other result is only logged.
            if (initResult.init_result == 0 || initResult.init_message.Equals("success"))
            {
                SDKHidebar();
                SDKLogin();
            }
        }

        //-------------------【退出结果】-------------------
        /// <summary>
        /// exit(int exit_result,string exit_message)
        /// </summary>
        /// <param name="result"></param>
        public override void ExitResult(string result)
        {
            base.ExitResult(result);
            CAppLogPrint.InfoFormat("******************* EXIT RESULT: result :{0}, message:{1}", exitResult.exit_result, exitResult.exit_message);
        }

        //-------------------【登录结果】-------------------
        /// <summary>
        /// simpleLogin(int login_result,String account_uid_str,String account_user_name,
        ///    String account_nick_name,String login_session,String login_message)
        /// </summary>
        /// <param name="result"></param>
        public override void LoginResult(string result)
        {
            // The base handler runs first; the code below then reads loginResult.
            base.LoginResult(result);

            // Logs a missing result or message; a missing result stops handling here.
            if (loginResult == null || loginResult.login_message == null)
                CAppLogPrint.ErrorFormat("Login result failed...");
            if (loginResult == null)
                return;
            // SourceType tags the result for listeners of the broadcast: m4399 on Android, None on
            // any other platform.
            if (Application.platform == RuntimePlatform.Android)
                loginResult.SourceType = eAppChannelSourceType.m4399;
            else
                loginResult.SourceType = eAppChannelSourceType.None;
            // SessionID and UserUUID are kept on the SDK object; PayResult drops a successful
            // payment while UserUUID is null or empty.
            SessionID = loginResult.login_session;

            UserUUID = loginResult.account_uid_str;

            CAppLogPrint.InfoFormat("SDK--->  4399登陆结果:{0}", loginResult.LoginResult.ToString());
            // The login result itself travels as CallbackData of a LogIn broadcast posted through
            // EventManager.
            AppChannelBroadcast appChannel = new AppChannelBroadcast();
            appChannel.BroadcastType = eAppChannelBroadcastType.LogIn;
            appChannel.CallbackData = loginResult;

            EventManager.PostEvent(eEventDefine.EventType_ThirdChannelBroadcast, appChannel);

            // The session is written as "***" in this log line instead of its value.
            CAppLogPrint.InfoFormat("******************* LOGIN RESULT : result :{0} |uid str:{1} |user name :{2} |nick name :{3} |session:{4} |message:{5}",
                loginResult.login_result,
                loginResult.account_uid_str,
                loginResult.account_user_name,
                loginResult.account_nick_name,
                "***",
                loginResult.login_message);
        }

        //-------------------【注销结果】-------------------
        /// <summary>
        /// logout(int logout_result,String logout_message)
        /// </summary>
        /// <param name="result"></param>
        public override void LogoutResult(string result)
        {
            // The base handler runs first; the code below then reads logoutResult.
            base.LogoutResult(result);

            CAppLogPrint.InfoFormat("******************* LOGOUT RESULT : result :{0} |message :{1}", logoutResult.logout_result, logoutResult.logout_message);
            // Goes to the login scene for any code other than 1, and also for code 1 when the
            // message is "success"; for example, code 0 leaves the game, while code 1 with message
            // "fail" stays.
            if (logoutResult.logout_result != 1 || logoutResult.logout_message.Equals("success"))//注销成功
            {
                ToLoginScene();
            }
        }

        //-------------------【支付结果】-------------------
        /// <summary>
        /// addResult(int result, String order_serial, String product_id, String product_name,
        /// String price, String orignal_price, int count, String description)
        /// </summary>
        /// <param name="result"></param>
        public override void PayResult(string result)
        {
            base.PayResult(result);

            // Logs a missing result or description; a missing result stops handling here.
            if (payResult == null || payResult.description == null)
                CAppLogPrint.ErrorFormat("pay result failed...");
            if (payResult == null)
                return;

            // Only code 0 leads to further game action; codes 1 to 5 and any other value are only
            // logged.
            switch (payResult.result)
            {
                case 0: //支付成功

                    string order = payResult.order_serial;

                    // A success without a stored UserUUID (set by LoginResult) or without an order
                    // serial is logged and dropped: no statistics and no purchase request.
                    if (string.IsNullOrEmpty(UserUUID) || string.IsNullOrEmpty(order))
                        CAppLogPrint.ErrorFormat("SDK---> userUUID is null or orderId is null...");
                    else
                    {
                        //---------------->自定义事件统计.支付
                        StatisticsAnalysisManager.getInstance().Pay(
                            order//订单ID
                            , payResult.product_name//商品名称
                            , double.Parse(payResult.price, System.Globalization.CultureInfo.InvariantCulture)//商品单价
                            , "CNY"//货币
                            , "4399支付"//渠道
                            , payResult.count//商品数量
                            );

                        // The statistics call above parses the price with the invariant culture
                        // and records it as received, so "6.00" becomes 6.0 on any device locale;
                        // a non-numeric price makes double.Parse throw there, before the purchase
                        // is forwarded. The purchase then goes to PlayerAttriControl with this SDK
                        // and the whole payResult, and without a registered control it is only
                        // logged.
                        PlayerAttriControl control = ControlManager.GetControl<PlayerAttriControl>();
                        if (control != null)
                        {
                            CAppLogPrint.InfoFormat("SDK---> 4399 sdk pay success... order id :{0} userUUID:{1}",
                                order,
                                UserUUID);
                            if (!string.IsNullOrEmpty(order) && !string.IsNullOrEmpty(UserUUID))
                            {
                                control.SendBuyProduct(this, payResult);
                            }
                            else
                            {
                                CAppLogPrint.ErrorFormat("SDK---> useruuid 为空或者订单号为空。。。");
                            }
                        }
                        else
                            CAppLogPrint.ErrorFormat("SDK--->4399 sdk :: playerattricontrol is null!!");
                    }
                    break;
                case 1:
                    CAppLogPrint.ErrorFormat("SDK---> pay failed ");
                    break;
                case 2:
                    CAppLogPrint.ErrorFormat("SDK---> pay cancel ");
                    break;
                case 3:
                    CAppLogPrint.ErrorFormat("SDK---> pay executed ");
                    break;
                case 4:
                    CAppLogPrint.ErrorFormat("SDK---> pay repeat ");
                    break;
                case 5:
                    CAppLogPrint.ErrorFormat("SDK---> pay not login ");
                    break;
                default:
                    CAppLogPrint.ErrorFormat("SDK---> pay failed , default ");
                    break;
            }
            // The summary text goes through Language.ValueForKey with the result fields as
            // arguments and is logged for every code, including those only logged above.
            var resultStr = Language.ValueForKey("******************* PAY RESULT : result :{0} |order:{1} |\nproduct id :{2} |\nproduct name :{3} |price :{4} \n|orignal price:{5} |count :{6} |description:{7}",
                                payResult.result,
                                payResult.order_serial,
                                payResult.product_id,
                                payResult.product_name,
                                payResult.price,
                                payResult.orignal_price,
                                payResult.count,
                                payResult.description);
            CAppLogPrint.InfoFormat(resultStr);
        }
    }
}
