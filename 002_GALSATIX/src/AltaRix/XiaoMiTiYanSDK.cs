/*
 * Bridges the game to an Android channel SDK through a Java activity class separate from
 * XiaoMiSDK's, while building the same payment and role-upload payloads and handling callbacks in
 * the same order. Login stores UserUUID and SessionID, and the payment callback checks UserUUID
 * before recording statistics and calling PlayerAttriControl. Its login request records no
 * tracking point. It also declares its own GetMiGameChannel and GetMiGameDeviceId, which query the
 * Java object directly and fall back to "Others" and an empty string when no Java object is
 * available.
 */
using UnityEngine;

namespace AltaRix
{
    public class XiaoMiTiYanSDK : PlatformSDK
    {
        public XiaoMiTiYanSDK():base()
        {
            // Only an Android device gets Java objects. On other platforms _javaObj is never set
            // here, and each request method logs an error instead of calling.
            if (Application.platform == RuntimePlatform.Android)
            {
                _javaClass = new AndroidJavaClass("com.welrevio.miracing_ty.mi.XiaoMiTiYanActivity");
                // The object returned by the static PuppetsActivityInstance method receives every
                // later Call from this class.
                _javaObj = _javaClass.CallStatic<AndroidJavaObject>("PuppetsActivityInstance");
            }
        }
        #region function
        /// <summary>
        /// Fills a XiaoMiPayInfo from the order, the player model and the recharge table, then
        /// sends its JSON to the Java pay method. The guild, server name, server id, product code
        /// and buy type are fixed values on every order.
        /// </summary>
        public override void SDKPay(OrderInfo orderInfo)
        {
            XiaoMiPayInfo xiaomi_pay_info = new XiaoMiPayInfo();
            xiaomi_pay_info.order_id = orderInfo.order_id;                  //订单ID
            xiaomi_pay_info.product_id = orderInfo.product_id;              //商品ID
            xiaomi_pay_info.product_name = orderInfo.product_name;          //商品名称
            xiaomi_pay_info.price = orderInfo.price.ToString();             //商品价格
            xiaomi_pay_info.orignal_price = orderInfo.orignal_price.ToString(); //商品原价    
            xiaomi_pay_info.count = orderInfo.count.ToString();                 //商品数量
            xiaomi_pay_info.description = orderInfo.description;                      //商品订单信息描述                                                                   
            xiaomi_pay_info.cpUserInfo = "cpUserInfo";                                //自定义信息（血量）
            PlayerAttriModel playerAttriModel = ModelManager.GetModel<PlayerAttriModel>();
            // The balance sent is the diamond amount, and the other role fields come from
            // m_baseInfo, so the player model must be loaded first.
            xiaomi_pay_info.role_balance = playerAttriModel.GetMoney(EEconomic_Type.EconomicType_Diamond).ToString();   //角色用户当前游戏币数量
            xiaomi_pay_info.role_vip = playerAttriModel.m_baseInfo._vipLevel.ToString();                      //角色VIP等级
            xiaomi_pay_info.role_level = playerAttriModel.m_baseInfo._PlayerGrade.ToString();                 //角色等级
            xiaomi_pay_info.role_userparty = "无公会";        //角色所属帮派名称,勿空
            xiaomi_pay_info.role_name = playerAttriModel.m_baseInfo._playerName;                              //角色名称
            xiaomi_pay_info.role_id = playerAttriModel.m_baseInfo._playerId.ToString();                        //用户角色Id
            xiaomi_pay_info.role_servername = "北方大区";                                           //游戏服务器所在地，可以参考游戏流程文档：微支付充值文档
            xiaomi_pay_info.role_serverid = "1";                                            //游戏服务器标识，可以参考游戏流程文档：微支付充值文档
            // The product id is parsed again for each of the two reads from the same table entry.
            // A non-numeric id throws before any Java call.
            xiaomi_pay_info.ios_isois = TableInit.Recharge[int.Parse(orderInfo.product_id)].mIsoIs;
            xiaomi_pay_info.ios_isodebug = TableInit.Recharge[int.Parse(orderInfo.product_id)].mIsoDebug;
            xiaomi_pay_info.product_code = string.Empty;
            xiaomi_pay_info.buy_type = "0";
            // The JSON is logged in full and then passed as the Java pay method's only argument.
            string param = xiaomi_pay_info.ToJsonString();
            CAppLogPrint.InfoFormat("SDK---> mi pay param :{0}", param);
            if (_javaObj != null)
                _javaObj.Call(ANDROID_METHOD_PAY, param);
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
                return;
            }
        }

        /// <summary>
        /// Lets the base class handle the upload, then maps the role into a XiaoMiUploadInfo.
        /// Level, balance and server id become text, and the servername and serverid fields feed
        /// server_name and server_id.
        /// </summary>
        public override void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME)
        {
            CAppLogPrint.InfoFormat("Login__ SDKUploadRoleData:{0}", upload_state.ToString());
            base.SDKUploadRoleData(roleInfo, upload_state);
            XiaoMiUploadInfo uploadinfo_base = new XiaoMiUploadInfo();
            uploadinfo_base.role_id = roleInfo.role_id;
            uploadinfo_base.role_name = roleInfo.role_name;
            uploadinfo_base.role_level = roleInfo.role_level.ToString();
            uploadinfo_base.role_balance = roleInfo.role_balance.ToString();
            uploadinfo_base.role_vip = roleInfo.role_vip;
            uploadinfo_base.role_userparty = roleInfo.role_userparty;
            uploadinfo_base.server_name = roleInfo.role_servername;
            uploadinfo_base.server_id = roleInfo.role_serverid.ToString();
            // The upload state is written as its integer value in text form, not as the enum name.
            uploadinfo_base.role_infostate = ((int)upload_state).ToString();
            string param = uploadinfo_base.ToJsonString();
            if (_javaObj != null)
                _javaObj.Call(ANDROID_METHOD_UPLOADDATA, param);
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> 没有找到对应的 AndroidJavaObject!");
                return;
            }
        }

        /// <summary>
        /// Shows an empty loading dialog before the base init runs.
        /// </summary>
        public override void SDKInit()
        {
            UIPublicManager.OpenDialogLoading(string.Empty);
            base.SDKInit();
        }

        /// <summary>
        /// Opens the loading dialog, then defers to the base login.
        /// </summary>
        public override void SDKLogin()
        {
            UIPublicManager.OpenDialogLoading(string.Empty);

            base.SDKLogin();
        }

        /// <summary>
        /// Opens the loading dialog and calls the Java login method directly. No tracking point is
        /// recorded before it.
        /// </summary>
        public override void SDKLogin(LoginInfoBase loginInfo)
        {
            UIPublicManager.OpenDialogLoading(string.Empty);

            if (_javaObj != null)
                _javaObj.Call(ANDROID_METHOD_LOGIN);
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
                return;
            }
        }

        /// <summary>
        /// initResult is parsed by the base call first. Login begins when init_result is 0 or
        /// init_message is "success", so either condition alone is enough; for example result 1
        /// with message "success" proceeds. SDKHidebar runs before SDKLogin.
        /// </summary>
        public override void InitResult(string result)
        {
            base.InitResult(result);
            CAppLogPrint.InfoFormat("******************* INIT RESULT: result :{0}, message:{1}", initResult.init_result, initResult.init_message);
            if (initResult.init_result == 0 || initResult.init_message.Equals("success"))
            {
                SDKHidebar();
                SDKLogin();
            }

        }

        public override void ExitResult(string result)
        {
            base.ExitResult(result);
            CAppLogPrint.InfoFormat("******************* EXIT RESULT: result :{0}, message:{1}", exitResult.exit_result, exitResult.exit_message);
        }

        /// <summary>
        /// After the base call fills loginResult, a null login_message is only logged, whereas a
        /// null loginResult ends the method before tagging or broadcasting.
        /// </summary>
        public override void LoginResult(string result)
        {
            base.LoginResult(result);
            if (loginResult == null || loginResult.login_message == null)
                CAppLogPrint.ErrorFormat("Login result failed...");
            if (loginResult == null)
                return;

            // Android is tagged Xiao_Mi and iPhone Xiao_Mi_IOS, the same values XiaoMiSDK uses;
            // any other platform gets None.
            if (Application.platform == RuntimePlatform.Android)
            {
                loginResult.SourceType = eAppChannelSourceType.Xiao_Mi;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                loginResult.SourceType = eAppChannelSourceType.Xiao_Mi_IOS;
            }
            else
            {
                loginResult.SourceType = eAppChannelSourceType.None;
            }

            // These two values are kept for later calls. PayResult needs UserUUID to be non-empty
            // before it records or delivers a purchase.
            UserUUID = loginResult.account_uid_str;
            SessionID = loginResult.login_session;
            CAppLogPrint.InfoFormat("SDK--->  小米登陆结果:{0}", loginResult.LoginResult.ToString());

            // The LogIn broadcast carries the full loginResult, with SourceType set, to
            // EventType_ThirdChannelBroadcast listeners.
            AppChannelBroadcast broadcast = new AppChannelBroadcast();
            broadcast.BroadcastType = eAppChannelBroadcastType.LogIn;
            broadcast.CallbackData = loginResult;

            EventManager.PostEvent(eEventDefine.EventType_ThirdChannelBroadcast, broadcast);

            // The session is printed as "***" so its value is not logged.
            CAppLogPrint.InfoFormat("******************* LOGIN RESULT : result :{0} |uid str:{1} |user name :{2} |nick name :{3} |session:{4} |message:{5}",
                loginResult.login_result, loginResult.account_uid_str, loginResult.account_user_name, loginResult.account_nick_name, "***", loginResult.login_message);

        }

        /// <summary>
        /// Logs the logout fields only; nothing else follows.
        /// </summary>
        public override void LogoutResult(string result)
        {
            base.LogoutResult(result);
            CAppLogPrint.InfoFormat("******************* LOGOUT RESULT : result :{0} |message :{1}", logoutResult.logout_result, logoutResult.logout_message);
        }

        /// <summary>
        /// The base call fills payResult. Only result 0 can reach statistics and SendBuyProduct,
        /// all other codes just log an error, and the closing log line runs for any non-null
        /// payResult.
        /// </summary>
        public override void PayResult(string result)
        {
            base.PayResult(result);
            if (payResult == null || payResult.description == null)
                CAppLogPrint.ErrorFormat("pay result failed...");
            if (payResult == null)
                return;
            switch (payResult.result)    //"0 成功， 1 订单参数错误，2 取消 3 支付异常，4 订单重复，5 未登陆"
            {
                case 0:
                    {
                        string orderId = payResult.order_serial;
                        // Missing UserUUID or order_serial leaves the switch through this break,
                        // so neither statistics nor delivery happens.
                        if (string.IsNullOrEmpty(UserUUID) || string.IsNullOrEmpty(orderId))
                        {
                            CAppLogPrint.ErrorFormat("SDK---> userUUID is null or orderId is null...");
                            break;
                        }
                        else
                        {
                            // The invariant culture makes "30.00" parse as 30.0 whatever the
                            // device locale; a non-numeric price throws. The currency is fixed as
                            // "CNY" with a fixed channel label.
                            StatisticsAnalysisManager.getInstance().Pay(orderId, payResult.product_name, double.Parse(payResult.price, System.Globalization.CultureInfo.InvariantCulture), "CNY", "小米支付", payResult.count);
                        }
                        // The purchase is handed to PlayerAttriControl.SendBuyProduct along with
                        // this SDK. When that control is absent, only an error is logged.
                        PlayerAttriControl playerAttriControl = ControlManager.GetControl<PlayerAttriControl>();
                        if (playerAttriControl != null)
                        {
                            CAppLogPrint.InfoFormat("SDK---> xiaomi sdk pay success... order id :{0} userUUID:{1}", orderId, UserUUID);

                            if (!string.IsNullOrEmpty(orderId) && !string.IsNullOrEmpty(UserUUID))
                            {
                                playerAttriControl.SendBuyProduct(this, payResult);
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

            CAppLogPrint.InfoFormat("******************* PAY RESULT : result :{0} |order:{1} |product id :{2} |product name :{3} |price :{4} |orignal price:{5} |count :{6} |description:{7}",
                payResult.result, payResult.order_serial, payResult.product_id, payResult.product_name, payResult.price, payResult.orignal_price, payResult.count, payResult.description);
        }
        public override void IOSComment(IOSCommentBase commentInfo)
        {
            base.IOSComment(commentInfo);
        }

        /// <summary>
        /// After the base handles the push, the object[] becomes Call's argument list itself, so
        /// the Java method receives the push info's JSON as one string.
        /// </summary>
        public override void LocalPushInfo(PushInfoBase pushInfo)
        {
            base.LocalPushInfo(pushInfo);
            if (_javaObj != null)
            {
                CAppLogPrint.InfoFormat("SDK---> pushInfo :{0}", pushInfo.ToJsonString());
                object[] param = new object[]
                {
                    pushInfo.ToJsonString(),
                };
                _javaObj.Call(ANDROID_METHOD_LocalPushInfo, param);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
                return;
            }
        }

        /// <summary>
        /// Same as LocalPushInfo, but the JSON is sent to the Java repeat method.
        /// </summary>
        public override void LocalPushInfo_Repeat(PushInfoBase pushInfo)
        {
            base.LocalPushInfo_Repeat(pushInfo);
            if (_javaObj != null)
            {
                CAppLogPrint.InfoFormat("SDK---> pushInfo :{0}", pushInfo.ToJsonString());
                object[] param = new object[]
                {
                    pushInfo.ToJsonString(),
                };
                _javaObj.Call(ANDROID_METHOD_LocalPushInfo_Repeat, param);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
                return;
            }
        }
        /// <summary>
        /// Not marked override, so this runs only when called through a XiaoMiTiYanSDK reference;
        /// through a PlatformSDK reference the base version runs instead. The base result is
        /// discarded. It returns the Java getMiGameChannel string when both Java objects exist,
        /// otherwise "Others".
        /// </summary>
        public string GetMiGameChannel()
        {
            base.GetMiGameChannel();
            if (_javaClass != null && _javaObj != null)
                return _javaObj.Call<string>("getMiGameChannel");
            return "Others";
        }
        /// <summary>
        /// Declared like GetMiGameChannel, with the same dispatch rule and a discarded base result.
        /// It returns the Java getMiGameDeviceId string when both Java objects exist, otherwise an
        /// empty string.
        /// </summary>
        public string GetMiGameDeviceId()
        {
            base.GetMiGameDeviceId();
            if (_javaClass != null && _javaObj != null)
                return _javaObj.Call<string>("getMiGameDeviceId");
            return string.Empty;
        }
        #endregion
    }
}
