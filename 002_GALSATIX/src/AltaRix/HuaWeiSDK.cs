/*
 * Connects the game to another Android channel SDK through a Java activity object, with the same
 * request-and-callback pattern. Outgoing calls serialize a payload and call a method on _javaObj,
 * and the Java side answers through the *Result methods after the base class parses the string
 * into the matching result field. Init success starts login. Login fills UserUUID, SessionID and
 * TimeStamp and broadcasts a LogIn event, and a successful pay result uses UserUUID to confirm the
 * purchase with the game server. Local push notifications, one-off and repeating, are forwarded to
 * Java. SDKPay reads UserUUID, so LoginResult needs to have run first.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace AltaRix
{
    public class HuaWeiSDK : PlatformSDK
    {
        /// <summary>
        /// The activity class is looked up and its static instance kept in _javaObj only on
        /// Android; unlike GioneeSDK, ISDefinedExit is not touched.
        /// </summary>
        public HuaWeiSDK()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                _javaClass = new AndroidJavaClass("com.welrevio.miracing.huawei.HuaWeiActivity");
                _javaObj = _javaClass.CallStatic<AndroidJavaObject>("PuppetsActivityInstance");
            }
        }

        /**************  pay to third party  server ***************/
        public override void SDKPay(OrderInfo orderInfo)
        {
            // Builds the pay payload from the order and the live player model. Unlike GioneeSDK,
            // the server name and id come from the model, and the order's sign is passed through.
            HuaWeiPayInfo payInfo = new HuaWeiPayInfo();

            payInfo.order_id = orderInfo.order_id;
            payInfo.product_id = orderInfo.product_id;
            payInfo.product_name = Utils.TrimColor(Utils.ToLanguage(orderInfo.product_name));

            payInfo.price = orderInfo.price.ToString();
            payInfo.orignal_price = orderInfo.orignal_price.ToString();
            payInfo.count = orderInfo.count.ToString();
            payInfo.description = Utils.TrimColor(Utils.ToLanguage(orderInfo.description));

            payInfo.sign = orderInfo.sign;

            PlayerAttriModel pal = ModelManager.GetModel<PlayerAttriModel>();
            payInfo.role_balance = pal.GetMoney(EEconomic_Type.EconomicType_Diamond).ToString();
            payInfo.role_vip = pal.m_baseInfo._vipLevel.ToString();
            payInfo.role_level = pal.m_baseInfo._PlayerGrade.ToString();
            payInfo.role_userparty = "无公会";
            payInfo.role_name = pal.m_baseInfo._playerName;
            payInfo.role_id = pal.m_baseInfo._playerId.ToString();
            payInfo.role_servername = pal.GetServerName();
            payInfo.role_serverid = pal.GetServerID().ToString();
            payInfo.cpUserInfo = pal.GetServerName();
            // sdkplayer_id takes the uid stored by LoginResult. The next two fields look up the
            // Recharge table by the order's product_id parsed as an int, so a non-numeric id
            // throws FormatException and no pay call is made.
            payInfo.sdkplayer_id = UserUUID;

            //在web端配置计费 //该字段请传入web端商品配置的道具ID
            payInfo.ios_isois = (string)TableInit.Recharge[int.Parse(orderInfo.product_id)].mIsoIs;
            //由CP定义，要打印输出的详细日志来源 //该字段请传入web端商品配置的道具ID
            payInfo.ios_isodebug = (string)TableInit.Recharge[int.Parse(orderInfo.product_id)].mIsoDebug;

            // product_code always goes out empty, and buy_type is fixed at "0" for every order.
            payInfo.product_code = string.Empty;
            payInfo.buy_type = "0";//0 消耗型,1非消耗型,2免费型, 目前暂时都传 0，如有其他类型，再行通知。 

            // The payload is logged in full and then sent to Java as one JSON string argument.
            string jsonStr = payInfo.ToJsonString();
            CAppLogPrint.InfoFormat("SDK---> huawei pay param :{0}", jsonStr);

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
            // The upload state is logged before the base runs. The payload is then copied field by
            // field from roleInfo, with the role's server name and id mapped onto server_name and
            // server_id.
            CAppLogPrint.InfoFormat("Login__ SDKUploadRoleData:{0}", upload_state.ToString());
            base.SDKUploadRoleData(roleInfo, upload_state);

            HuaWeiUploadInfo huaWeiInfo = new HuaWeiUploadInfo();
            huaWeiInfo.role_id = roleInfo.role_id;
            huaWeiInfo.role_name = roleInfo.role_name;
            huaWeiInfo.role_level = roleInfo.role_level.ToString();
            huaWeiInfo.role_balance = roleInfo.role_balance.ToString();
            huaWeiInfo.role_vip = roleInfo.role_vip;
            huaWeiInfo.role_userparty = roleInfo.role_userparty;
            huaWeiInfo.server_name = roleInfo.role_servername;
            huaWeiInfo.server_id = roleInfo.role_serverid.ToString();
            //华为值，创建角色传1，选服传2，进入游戏场景调用 3 	
            huaWeiInfo.role_infostate = ((int)upload_state).ToString();
            // role_infostate just above is the enum's underlying integer in decimal text, so
            // renumbering UploadRoleData_State changes what the Java side receives. The JSON
            // itself is not logged on this path.
            string jsonStr = huaWeiInfo.ToJsonString();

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
        public override void SDKInit()
        {
            // The loading dialog is opened before the base init runs; InitResult continues into
            // login when init succeeds.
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
            // Records a login-start tracking point, then asks the Java side for its login; the
            // answer comes back through LoginResult.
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
            base.InitResult(result);

            CAppLogPrint.InfoFormat("******************* INIT RESULT: result :{0}, message:{1}",
                initResult.init_result, 
                initResult.init_message);

            // The init counts as successful on a zero code or the message "success". Success hides
            // the bar and starts login; otherwise a localized warning from the Login_sdk_Failed
            // key is shown.
            if (initResult.init_result == 0 || 
                initResult.init_message.Equals("success"))
            {
                SDKHidebar();
                SDKLogin();
            }
            else
            {
                CAppLogPrint.InfoFormat("**************** 华为初始化失败，需要重新初始化，应该弹出公告,登陆失败，请重新登录");
                UIPublicManager.OpenDialogWarnText(Language.ValueForKey("Login_sdk_Failed"));
            }

        }

        /*********************************退出结果****************************/
        public override void ExitResult(string result)
        {
            base.ExitResult(result);

            CAppLogPrint.InfoFormat("******************* EXIT RESULT: result :{0}, message:{1}",
                    exitResult.exit_result ,
                    exitResult.exit_message );
        }

        public override void LoginResult(string result)
        {
            base.LoginResult(result);

            // Logs a missing result or message; a missing result stops handling here.
            if (loginResult == null || loginResult.login_message == null)
            {
                CAppLogPrint.ErrorFormat("Login result failed...");
            }
            if (loginResult == null)
            {
                return;
            }

            // Android builds tag the result with the HuaWei source type, and other platforms tag
            // it None.
            if (Application.platform == RuntimePlatform.Android)
            {
                loginResult.SourceType = eAppChannelSourceType.HuaWei;
            }
            else
            {
                loginResult.SourceType = eAppChannelSourceType.None;
            }

            // Unlike GioneeSDK, the session is stored unchanged and the time stamp is kept as
            // well. All three are set before the LogIn broadcast so its listeners can read them.
            UserUUID = loginResult.account_uid_str;
            SessionID = loginResult.login_session;
            TimeStamp = loginResult.time_stamp;
            CAppLogPrint.InfoFormat("SDK--->  华为登陆结果:{0}", loginResult.LoginResult.ToString());

            AppChannelBroadcast mBroadcast = new AppChannelBroadcast();
            mBroadcast.BroadcastType = eAppChannelBroadcastType.LogIn;
            mBroadcast.CallbackData = loginResult;
            EventManager.PostEvent(eEventDefine.EventType_ThirdChannelBroadcast, mBroadcast);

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
            // Only logs the logout outcome; no scene change happens here.
            base.LogoutResult(result);

            CAppLogPrint.InfoFormat("******************* LOGOUT RESULT : result :{0} |message :{1}",
                    logoutResult.logout_result,
                    logoutResult.logout_message);
        }

        public override void PayResult(string result)
        {

            // The base parses result into payResult; a missing description is only logged, while a
            // missing result ends the method.
            base.PayResult(result);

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
                    string OrderID = payResult.order_serial;
                    // A success code still needs a stored uid and an order serial; if either is
                    // missing, the method breaks without reporting or confirming the purchase.
                    if (string.IsNullOrEmpty(UserUUID) || string.IsNullOrEmpty(OrderID))
                    {
                        CAppLogPrint.ErrorFormat("SDK---> userUUID is null or orderId is null...");
                        break;
                    }
                    // The price is parsed with the invariant culture, so "6.00" reads as 6 on any
                    // locale; a non-numeric price throws before the server is told.
                    StatisticsAnalysisManager.getInstance().Pay(OrderID, payResult.product_name,
                        double.Parse(payResult.price, System.Globalization.CultureInfo.InvariantCulture), "CNY", "华为支付", payResult.count);
                    PlayerAttriControl control = ControlManager.GetControl<PlayerAttriControl>();
                    if (control != null)
                    {
                        CAppLogPrint.InfoFormat("SDK---> xiaomi sdk pay success... order id :{0} userUUID:{1}", OrderID, UserUUID);

                        // Unlike GioneeSDK, UserUUID is not switched here, so SendBuyProduct runs
                        // with the uid stored at login.
                        if (!string.IsNullOrEmpty(OrderID) && !string.IsNullOrEmpty(UserUUID))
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
                        CAppLogPrint.ErrorFormat("SDK---> xiaomi sdk :: playerattricontrol is null!!");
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
            // This summary log runs for every result code, including failures and the early break.
            CAppLogPrint.InfoFormat("******************* PAY RESULT : result :{0} |order:{1} |product id :{2} |product name :{3} |price :{4} |orignal price:{5} |count :{6} |description:{7}",
                payResult.result,
                payResult.order_serial,
                payResult.product_id,
                payResult.product_name,
                payResult.price,
                payResult.orignal_price,
                payResult.count,
                payResult.description);
        }

        public override void LocalPushInfo(PushInfoBase pushInfo)
        {
            // The base handles the push first. The payload is serialized once for the log and
            // again for the call. Wrapping it in an object[] makes that array the params list of
            // Call, so Java receives one string argument.
            base.LocalPushInfo(pushInfo);

            if (_javaObj != null)
            {
                CAppLogPrint.InfoFormat("SDK---> pushInfo :{0}", pushInfo.ToJsonString());
                object[] jsonStr = new object[] { pushInfo.ToJsonString() };
                _javaObj.Call(ANDROID_METHOD_LocalPushInfo, jsonStr);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }

        public override void LocalPushInfo_Repeat(PushInfoBase pushInfo)
        {
            // Same steps as LocalPushInfo, but routed to the repeating-push Java method.
            base.LocalPushInfo_Repeat(pushInfo);

            if (_javaObj != null)
            {
                CAppLogPrint.InfoFormat("SDK---> pushInfo :{0}", pushInfo.ToJsonString());
                object[] jsonStr = new object[] { pushInfo.ToJsonString() };
                _javaObj.Call(ANDROID_METHOD_LocalPushInfo_Repeat, jsonStr);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }


    }

}  // namespace AltaRix
