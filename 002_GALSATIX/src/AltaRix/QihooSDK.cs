/*
 * Connects the game to the Qihoo channel SDK on Android through a Java activity object: init,
 * login, pay and role uploads go out as calls on _javaObj, and string callbacks come back through
 * the base handlers. The user id is not taken from LoginResult but from LoginExtraResult, which
 * stores it as UserUUID and hands the profile message back to Java. DealOrderInfo then adds that
 * id, with the player's id and name, to order packets, and PayResult needs it before a purchase is
 * forwarded. Exit and logout both upload exit-state role data before their base handlers run.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace AltaRix {
    public class QihooSDK : PlatformSDK {
        /// <summary>
        /// Name of the Java method that receives the Qihoo profile message from LoginExtraResult.
        /// </summary>
        private const string INITEUSERINFO = "InitUserInfo";

        public QihooSDK()
            : base() {
            // The Java objects are fetched only on Android; elsewhere _javaObj is not assigned by
            // this constructor, and most calls below check it and log an error instead.
            if (Application.platform == RuntimePlatform.Android) {
                _javaClass = new AndroidJavaClass("com.welrevio.miracing.qihoo.QihooActivity");
                _javaObj = _javaClass.CallStatic<AndroidJavaObject>("PuppetsActivityInstance");

                ISDefinedExit = true;
            }
        }

        //-------------------【统一支付】-------------------
        public override void SDKPay(OrderInfo orderInfo) {
            // Order fields are copied as in other channels: numbers through ToString, and the name
            // and description localized and then passed through Utils.TrimColor.
            QihooPayInfo pInfo = new QihooPayInfo();
            pInfo.order_id = orderInfo.order_id;
            pInfo.product_id = orderInfo.product_id;
            pInfo.product_name = Utils.TrimColor(Utils.ToLanguage(orderInfo.product_name));
            pInfo.price = orderInfo.price.ToString();
            pInfo.orignal_price = orderInfo.orignal_price.ToString();
            pInfo.count = orderInfo.count.ToString();
            pInfo.description = Utils.TrimColor(Utils.ToLanguage(orderInfo.description));

            // Qihoo pay also needs two values from the order message, keyed order_token and
            // token_id; they reach the JSON because QihooPayInfo serializes every public field.
            pInfo.orderIdS = orderInfo.mes.GetDataS("order_token");
            pInfo.tokenIdS = orderInfo.mes.GetDataS("token_id");

            // The balance is the diamond amount from PlayerAttriModel; the guild, server name and
            // server id are fixed strings.
            PlayerAttriModel attri = ModelManager.GetModel<PlayerAttriModel>();
            pInfo.role_balance = attri.GetMoney(EEconomic_Type.EconomicType_Diamond).ToString(); //购买角色的当前游戏币
            pInfo.role_vip = attri.m_baseInfo._vipLevel.ToString(); //角色所属订单服的角色vip等级
            pInfo.role_level = attri.m_baseInfo._PlayerGrade.ToString(); //角色所属订单服的角色等级
            pInfo.role_userparty = "无公会"; //角色所属订单服的角色所属帮派
            pInfo.role_name = attri.m_baseInfo._playerName; //角色所属订单服的角色名
            pInfo.role_id = attri.m_baseInfo._playerId.ToString(); //角色所属订单服的角色id
            pInfo.role_servername = "北方大区";//角色所属订单服区服名
            pInfo.role_serverid = "1"; //角色所属订单服区服id
            pInfo.extInfo = string.Empty;

            string json = pInfo.ToJsonString();
            CAppLogPrint.InfoFormat("SDK________________________>Qihoo pay param : {0} ", json);

            if (_javaObj != null) {
                _javaObj.Call(ANDROID_METHOD_PAY, json);
            } else {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }

        public override void DealOrderInfo(NetPacket m_packet) {
            // Runs after the base handler and appends three key-value pairs to the packet: app_uid
            // is the player id, user_id is the UserUUID stored by LoginExtraResult, and app_uname
            // is the player name, all held as ObscuredString.
            base.DealOrderInfo(m_packet);
            ObscuredString app_uid = "app_uid";
            ObscuredString user_id = "user_id";
            ObscuredString app_uname = "app_uname";
            ObscuredString app_uid_value = ModelManager.GetModel<PlayerAttriModel>().GetPlayerId().ToString();
            ObscuredString user_id_value = UserUUID;
            ObscuredString app_uname_value = ModelManager.GetModel<PlayerAttriModel>().GetPlayerName();

            m_packet.AddPacket(app_uid, app_uid_value);
            m_packet.AddPacket(user_id, user_id_value);
            m_packet.AddPacket(app_uname, app_uname_value);
        }

        //-------------------【上传角色信息】-------------------
        public override void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME) {
            // The base handler runs before the Qihoo payload is built; the same method serves
            // login and exit uploads.
            base.SDKUploadRoleData(roleInfo, upload_state);

            //传入对象
            QihooUploadInfo uploadInfo = new QihooUploadInfo();
            uploadInfo.Init(roleInfo, upload_state);

            string json = uploadInfo.ToJsonString();
            // The log tag is the state's enum name, for example "UPLOAD_EXIT_GAME__
            // SDKUploadRoleData:{...}".
            CAppLogPrint.InfoFormat("{1}__ SDKUploadRoleData:{0}", json.ToString(), upload_state.ToString());

            if (_javaObj != null) {
                _javaObj.Call(ANDROID_METHOD_UPLOADDATA, json);
            } else {
                CAppLogPrint.ErrorFormat("SDK---> 没有找到对应的 AndroidJavaObject!");
            }
        }


        //-------------------【初始化】-------------------
        public override void SDKInit() {
            // Opens a loading dialog before the base initialization.
            UIPublicManager.OpenDialogLoading(string.Empty, 0);
            base.SDKInit();
        }

        //-------------------【登陆】-------------------
        public override void SDKLogin() {
            // Same loading dialog, then base login; InitResult calls this overload after a
            // successful init.
            UIPublicManager.OpenDialogLoading(string.Empty, 0);
            base.SDKLogin();
        }


        //-------------------【登陆】-----------------
        public override void SDKLogin(LoginInfoBase loginInfo) {
            // loginInfo is not read: this overload records a login-start data point with the
            // running time and calls the Java login method with no arguments.
            UIPublicManager.OpenDialogLoading(string.Empty, 0);
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SDKLoginStart_42, "SDK登陆开始打点", Utils.GetGameRunningTime());
            if (_javaObj != null) {
                _javaObj.Call(ANDROID_METHOD_LOGIN);
            } else {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }

        //-------------------【初始化结果】-------------------
        /// <summary>
        /// result(int init_result,string init_message)
        /// </summary>
        /// <param name="result"></param>
        public override void InitResult(string result) {
            base.InitResult(result);
            CAppLogPrint.InfoFormat("******************* INIT RESULT: result :{0}, message:{1}", initResult.init_result, initResult.init_message);

            // Code 0, or the message "success" with any code, calls SDKHidebar and then SDKLogin;
            // any other result is only logged.
            if (initResult.init_result == 0 || initResult.init_message.Equals("success")) {
                SDKHidebar();
                SDKLogin();
            }
        }

        //-------------------【退出结果】-------------------
        /// <summary>
        /// exit(String exit_message)
        /// </summary>
        public override void ExitResult(string result) {
            // Exit-state role data is uploaded through PlatformManager before the base handler
            // runs. Afterwards the app quits only when exit_result is 0; any other code is only
            // logged.
            Singleton<PlatformManager>.Instance.UploadRoleData(ModelManager.GetModel<PlayerAttriModel>(), UploadRoleData_State.UPLOAD_EXIT_GAME, string.Empty);
            base.ExitResult(result);
            CAppLogPrint.InfoFormat("******************* EXIT RESULT: result :{0}, message:{1}", exitResult.exit_result, exitResult.exit_message);
            if (exitResult.exit_result == 0) {
                Application.Quit();
            }
        }


        //-------------------【登录结果(附加回调)】-------------------
        /// <summary>
        /// 附加回调，在游戏里，有玩家登入后会走主动拉起SDK进入，然后由Java拿出玩家的信息传给unity
        /// 流程的话就是：主动拉起SDK --> 玩家信息 --> Java --> Unity
        /// </summary>
        public override void LoginExtraResult(LoginExtraInfoBase value) {
            base.LoginExtraResult(value);
            // A null value or one of another type is logged and ignored, which leaves UserUUID
            // unchanged.
            QihooLoginExtraInfoBase info = value as QihooLoginExtraInfoBase;
            if (info == null) {
                CAppLogPrint.ErrorFormat("QihooSDK------------------>QihooLoginExtraInfoBase is Null");
                return;
            }
            // info.id becomes UserUUID, which DealOrderInfo sends as user_id and PayResult
            // requires; the full message kept by Init is then passed to the Java method
            // InitUserInfo.
            UserUUID = info.id;
            _javaObj.Call(INITEUSERINFO, info.toJson());
        }

        //-------------------【登录结果】-------------------
        /// <summary>
        /// 登入的结果是由登陆时玩家主动拉起SDK产生的，无需参考初始化时的LoginResult方法
        /// 此方法不再单独调用，而是改为由java在主动拉起SDK时，返回玩家信息时调用
        /// </summary>
        public override void LoginResult(string result)
        {
            base.LoginResult(result);

            // A missing result or message is logged, and only a missing result stops handling
            // here.
            if (loginResult == null || loginResult.login_message == null)
                CAppLogPrint.ErrorFormat("Login result failed...");
            if (loginResult == null)
                return;
            if (Application.platform == RuntimePlatform.Android)
                loginResult.SourceType = eAppChannelSourceType.Qihoo;
            else
                loginResult.SourceType = eAppChannelSourceType.None;
            // SessionID comes from authCode; UserUUID is left unchanged here because
            // LoginExtraResult sets it.
            SessionID = loginResult.authCode;

            CAppLogPrint.InfoFormat("SDK--->  Qihoo登陆结果:{0}", loginResult.LoginResult.ToString());
            // The login result is posted as CallbackData of a LogIn broadcast, and the session
            // appears as "***" in the log line below.
            AppChannelBroadcast appChannel = new AppChannelBroadcast();
            appChannel.BroadcastType = eAppChannelBroadcastType.LogIn;
            appChannel.CallbackData = loginResult;

            EventManager.PostEvent(eEventDefine.EventType_ThirdChannelBroadcast, appChannel);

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
        public override void LogoutResult(string result) {
            // Exit-state role data is uploaded before the base logout handler runs.
            Singleton<PlatformManager>.Instance.UploadRoleData(ModelManager.GetModel<PlayerAttriModel>(), UploadRoleData_State.UPLOAD_EXIT_GAME, string.Empty);

            base.LogoutResult(result);

            CAppLogPrint.InfoFormat("******************* LOGOUT RESULT : result :{0} |message :{1}", logoutResult.logout_result, logoutResult.logout_message);
            // Goes to the login scene for any code other than 1, and for code 1 only when the
            // message is "success".
            if (logoutResult.logout_result != 1 || logoutResult.logout_message.Equals("success")) {
                ToLoginScene();
            }
        }

        //-------------------【支付结果】-------------------
        /// <summary>
        /// addResult(int result, String order_serial, String product_id, String product_name,
        /// String price, String orignal_price, int count, String description)
        /// </summary>
        /// <param name="result"></param>
        public override void PayResult(string result) {
            base.PayResult(result);

            if (payResult == null || payResult.description == null)
                CAppLogPrint.ErrorFormat("pay result failed...");
            if (payResult == null)
                return;

            // Code 0 can forward a purchase and code 5 opens a dialog; every other code is only
            // logged.
            switch (payResult.result) {
                case 0: //支付成功

                    string order = payResult.order_serial;

                    // Both a stored UserUUID and an order serial are required. The statistics call
                    // then treats the price as fen and divides it by 100, so "600" is recorded as
                    // 6.0; it is parsed with the device's current culture.
                    if (string.IsNullOrEmpty(UserUUID) || string.IsNullOrEmpty(order))
                        CAppLogPrint.ErrorFormat("SDK---> userUUID is null or orderId is null...");
                    else {
                        //---------------->自定义事件统计.支付
                        StatisticsAnalysisManager.getInstance().Pay(
                            order//订单ID
                            , payResult.product_name//商品名称
                            , double.Parse(payResult.price) / 100//商品单价，价格以分为单位应该除以100
                            , "CNY"//货币
                            , "qihoo支付"//渠道
                            , payResult.count//商品数量
                            );

                        // Without a registered PlayerAttriControl the success is only logged;
                        // otherwise SendBuyProduct receives this SDK and the whole payResult.
                        PlayerAttriControl control = ControlManager.GetControl<PlayerAttriControl>();
                        if (control != null) {
                            CAppLogPrint.InfoFormat("SDK--->  Oppo sdk pay success... order id :{0} userUUID:{1}",
                                order,
                                UserUUID);
                            if (!string.IsNullOrEmpty(order) && !string.IsNullOrEmpty(UserUUID)) {
                                control.SendBuyProduct(this, payResult);
                            } else {
                                CAppLogPrint.ErrorFormat("SDK---> useruuid 为空或者订单号为空。。。");
                            }
                        } else
                            CAppLogPrint.ErrorFormat("SDK---> Qihoo sdk :: playerattricontrol is null!!");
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
                case 5: //支付失败的时候需要回到登录界面
                    CAppLogPrint.ErrorFormat("SDK---> pay not login ");
                    // The OK dialog shows the SDK's description text, and confirming it sends the
                    // game to the login scene.
                    UIPublicManager.OpenDialogOK(delegate()
                    {
                        ToLoginScene();
                    }, EDialogOK.NetError, string.Empty, payResult.description);
                    break;
                default:
                    CAppLogPrint.ErrorFormat("SDK---> pay failed , default ");
                    break;
            }
            // Formatted with string.Format and logged for every result code.
            string resultStr = string.Format("******************* PAY RESULT : result :{0} |order:{1} |\nproduct id :{2} |\nproduct name :{3} |price :{4} \n|orignal price:{5} |count :{6} |description:{7}",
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
