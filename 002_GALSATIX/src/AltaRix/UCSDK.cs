/*
 * Connects the game to a native Android channel activity: outgoing calls pass JSON strings to
 * _javaObj, and each result callback runs its base method first, then reads the parsed fields from
 * base members. Login arrives in two parts. LoginResult stores the session and broadcasts a login
 * event, while LoginExtraResult stores UserUUID and ts from the extra login message. Those two
 * values are shared state read by pay requests, order packets and role uploads, and a successful
 * payment is only acted on once UserUUID is set. A successful init starts login by itself, and a
 * logout first uploads exit-game role data.
 */
using System;
using UnityEngine;

namespace AltaRix
{
    public class UCSDK : PlatformSDK
    {
        //[ANDROID SDK]
        //登陆
        const string INITEUSERINFO = "InitUserInfo";

        /// <summary>
        /// Value from the extra login message. It stays empty until LoginExtraResult sets it and is
        /// copied into every role upload.
        /// </summary>
        string ts = string.Empty;

        public UCSDK()
        {
            // Only on Android is the Java activity looked up and the exit and logo flags set.
            // Elsewhere this constructor leaves them alone, so calls that check _javaObj take
            // their error-log branch.
            if (Application.platform == RuntimePlatform.Android)
            {
                _javaClass = new AndroidJavaClass("com.welrevio.miracing.aligames.UCActivity");
                // Gets the running activity instance through a static Java method; every later
                // native call in this class goes through this object.
                _javaObj = _javaClass.CallStatic<AndroidJavaObject>("PuppetsActivityInstance");

                ISDefinedExit = true;
                IsShowLogo2 = false;
            }
        }

        //sdk 支付
        public override void SDKPay(OrderInfo orderInfo)
        {
            // Builds the request from the server's order message plus the local player model, then
            // sends it as one JSON string.
            UCPayInfo pay = new UCPayInfo();
            pay.order_id = orderInfo.order_id;
            pay.product_id = orderInfo.product_id;
            // The name is passed through Utils.ToLanguage first and Utils.TrimColor second, and
            // the description gets the same treatment.
            pay.product_name = Utils.TrimColor(Utils.ToLanguage(orderInfo.product_name));
            pay.price = orderInfo.price.ToString();
            pay.orignal_price = orderInfo.orignal_price.ToString();
            pay.count = orderInfo.count.ToString();
            pay.description = Utils.TrimColor(Utils.ToLanguage(orderInfo.description));
            // The notify URL, sign type, signature and callback info are copied as the server sent
            // them in the order message.
            pay.notifyUrl = orderInfo.mes.GetDataS("notifyUrl");
            pay.signType = orderInfo.mes.GetDataS("signType");
            pay.sign = orderInfo.mes.GetDataS("sign");
            pay.callbackInfo = orderInfo.mes.GetDataS("callbackInfo");
            // UserUUID is set in LoginExtraResult, so a purchase started before that step sends
            // whatever value UserUUID holds at that moment.
            pay.accountId = UserUUID;
			
            #region 角色信息
            //角色信息(没充值过的角色 balance-钻石  vip-vip等级 party_name-工会)
            PlayerAttriModel mp = ModelManager.GetModel<PlayerAttriModel>();
            // Balance, VIP level, grade, name and id come from the player model; guild, server
            // name and server id below are fixed literals.
            pay.role_balance = mp.GetMoney(EEconomic_Type.EconomicType_Diamond).ToString();
            pay.role_vip = mp.m_baseInfo._vipLevel.ToString();
            pay.role_level = mp.m_baseInfo._PlayerGrade.ToString();
            pay.role_userparty = "无公会";
            pay.role_name = mp.m_baseInfo._playerName;
            pay.role_id = mp.m_baseInfo._playerId.ToString();
            pay.role_servername = "北方大区";
            pay.role_serverid = "1";
            pay.extInfo = string.Empty;
            #endregion

            // Serialized by reflection, so every public field of UCPayInfo, inherited ones
            // included, becomes a key.
            string param = pay.ToJsonString();

            CAppLogPrint.InfoFormat("SDK________________________>UC pay param : {0} ", param);

            if (_javaObj != null)
            {
                _javaObj.Call(ANDROID_METHOD_PAY, param);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }


         public override void DealOrderInfo(NetPacket m_packet)
        {
            // The base fills the packet first, and accountId is appended after it.
            base.DealOrderInfo(m_packet);

            m_packet.AddPacket("accountId", UserUUID);
            CAppLogPrint.InfoFormat("_______________UserUUID : "+UserUUID);
        }


        //sdk 上传角色信息
        public override void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME)
        {
            // Base handling runs first. The payload here then adds ts, which stays empty until the
            // extra login result has arrived.
            base.SDKUploadRoleData(roleInfo, upload_state);
            
            UCUploadInfo upLoad = new UCUploadInfo();
            upLoad.Init(roleInfo,upload_state);
            upLoad.ts = ts;
            
            string param = upLoad.ToJsonString();
            CAppLogPrint.InfoFormat("{1}__ SDKUploadRoleData:{0}", param.ToString(),upload_state.ToString());
            
            if(_javaObj != null)
            {
                _javaObj.Call(ANDROID_METHOD_UPLOADDATA, param);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> 没有找到对应的 AndroidJavaObject!");
            }
        }

        //sdk 初始化 启动 等
        public override void SDKInit()
        {
            // The loading dialog is opened before the base init runs.
            UIPublicManager.OpenDialogLoading(string.Empty);
            base.SDKInit();
        }

        //sdk 登陆
        public override void SDKLogin()
        {
            UIPublicManager.OpenDialogLoading(string.Empty);
            base.SDKLogin();
        }

        //sdk 登陆
        public override void SDKLogin(LoginInfoBase loginInfo)
        {
            UIPublicManager.OpenDialogLoading(string.Empty);
            // Records a login-start data point with the game running time, then asks Java to open
            // login with no arguments; nothing here waits for the outcome.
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



        //init result
        public override void InitResult(string result)
        {
            base.InitResult(result);

            CAppLogPrint.InfoFormat("******************* INIT RESULT: result :{0}, message:{1}", initResult.init_result, initResult.init_message);
            // Login starts on either a zero code or a "success" message.
            if (initResult.init_result == 0 || initResult.init_message.Equals("success"))
            {
                // The bar is hidden first. Login then goes through the parameterless SDKLogin,
                // which opens the loading dialog and defers to the base.
                SDKHidebar();
                SDKLogin();
            }
        }

        //exit result
        public override void ExitResult(string result)
        {
            base.ExitResult(result);

            // Only exit code 0 quits the application; any other code leaves the game running.
            if (exitResult.exit_result == 0)
            {
                Application.Quit();
            }
        }

        //login result
        public override void LoginExtraResult(LoginExtraInfoBase value)
        {
            base.LoginExtraResult(value);

            // Any other extra-info type is logged and ignored, leaving UserUUID and ts unchanged.
            UCLoginExtraInfoBase loginluafo = value as UCLoginExtraInfoBase;
            if (loginluafo == null)
            {
                CAppLogPrint.ErrorFormat("UCSDK------------------>UCLoginExtraInfoBase is Null");
                return;
            }

            // These two values feed later pay requests, order packets and role uploads.
            UserUUID = loginluafo.id;
            ts = loginluafo.ts;


            // Forwards the whole original message, not just the parsed fields, to the Java side.
            _javaObj.Call(INITEUSERINFO, loginluafo.toJson());
        }




        //login result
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

			//给loginResult赋值相应的sdk类型
            if (Application.platform == RuntimePlatform.Android)
            {
                // Off Android the result is tagged None instead of UC.
                loginResult.SourceType = eAppChannelSourceType.UC;
            }
            else
            {
                loginResult.SourceType = eAppChannelSourceType.None;
            }
            
            // The session ID is taken from authCode. UserUUID is not set here but in
            // LoginExtraResult.
            SessionID = loginResult.authCode;
            CAppLogPrint.InfoFormat("SDK--->  UC登陆结果:{0}", loginResult.LoginResult.ToString());
            AppChannelBroadcast appChannelBroadcast = new AppChannelBroadcast();
            appChannelBroadcast.BroadcastType = eAppChannelBroadcastType.LogIn;
            appChannelBroadcast.CallbackData = loginResult;
            // Listeners receive the whole loginResult as the callback data of a LogIn broadcast.
            EventManager.PostEvent(eEventDefine.EventType_ThirdChannelBroadcast, appChannelBroadcast);
            
            CAppLogPrint.InfoFormat("******************* LOGIN RESULT : result :{0} |uid str:{1} |user name :{2} |nick name :{3} |session:{4} |message:{5}", loginResult.login_result, loginResult.account_uid_str, loginResult.account_user_name, loginResult.account_nick_name, loginResult.login_session, loginResult.login_message);
        }
        

        //logout result
        public override void LogoutResult(string result)
        {
            // Uploads exit-game role data from the current player model before the base handles
            // the logout.
            Singleton<PlatformManager>.Instance.UploadRoleData(ModelManager.GetModel<PlayerAttriModel>(), UploadRoleData_State.UPLOAD_EXIT_GAME);

            base.LogoutResult(result);

            CAppLogPrint.InfoFormat("******************* LOGOUT RESULT : result :{0} |message :{1}", logoutResult.logout_result, logoutResult.logout_message);

            // Returns to the login scene unless the code is 1 with a message other than "success".
            // For example, code 0 goes back, code 1 with "success" goes back, and code 1 with
            // "fail" stays.
            if (logoutResult.logout_result != 1 || logoutResult.logout_message.Equals("success"))
            {
                ToLoginScene();
            }
        }

        //pay result
        public override void PayResult(string result)
        {
            base.PayResult(result);

            // Logs a missing result or description; a missing result stops handling here.
            if (payResult == null || payResult.description == null)
            {
                CAppLogPrint.ErrorFormat("pay result failed...");
            }
            if (payResult == null)
            {
                return;
            }

            // Only code 0 changes game state. Codes 1 to 4 and unknown codes are only logged, and
            // code 5 also shows a dialog that leads back to login.
            switch (payResult.result)
            {
                //pay succ
                case 0:

                    string orderId = payResult.order_serial;

                    // A success needs both a UserUUID from the extra login step and an order
                    // serial; without either, nothing is reported or sent.
                    if (string.IsNullOrEmpty(UserUUID) || string.IsNullOrEmpty(orderId))
                    {
                        CAppLogPrint.ErrorFormat("SDK---> userUUID is null or orderId is null...");
                    }
                    else
                    {
                        // price arrives as a string and is divided by 100, so "600" is reported as
                        // 6.0; a non-numeric price makes double.Parse throw. The label string
                        // matches a case in UMengManager.GetPaySource.
                        StatisticsAnalysisManager.getInstance().Pay(orderId, payResult.product_name, double.Parse(payResult.price) / 100, "CNY", "UC支付", payResult.count);

                        PlayerAttriControl playerControl = ControlManager.GetControl<PlayerAttriControl>();
                        if (playerControl != null)
                        {
                            CAppLogPrint.InfoFormat("SDK--->  UC sdk pay success... order id :{0} userUUID:{1}",orderId,UserUUID);

                            if (!string.IsNullOrEmpty(orderId) && !string.IsNullOrEmpty(UserUUID))
                            {
                                // Passes this SDK and the raw pay result to the player control;
                                // this is the only game-side call made for a successful payment.
                                playerControl.SendBuyProduct(this, payResult);
                            }
                            else
                            {
                                CAppLogPrint.ErrorFormat("SDK---> useruuid 为空或者订单号为空。。。");
                            }
                        }
                        else
                        {
                            CAppLogPrint.ErrorFormat("SDK---> UC sdk :: playerattricontrol is null!!");
                        }
                    }

                    break;
                //pay failed
                case 1:

                    CAppLogPrint.ErrorFormat("SDK---> pay failed ");
                    break;
                //pay cancel
                case 2:

                    CAppLogPrint.ErrorFormat("SDK---> pay cancel ");
                    break;
                //pay executed
                case 3:

                    CAppLogPrint.ErrorFormat("SDK---> pay executed ");
                    break;
                //pay repeat
                case 4:

                    CAppLogPrint.ErrorFormat("SDK---> pay repeat ");
                    break;
                //pay not login
                case 5:

                    CAppLogPrint.ErrorFormat("SDK---> pay not login ");
                    // The OK callback returns to the login scene, and the SDK's description is
                    // used as the dialog text.
                    UIPublicManager.OpenDialogOK(() =>{ ToLoginScene(); },EDialogOK.NetError, string.Empty, payResult.description);
                    break;
                default:

                    CAppLogPrint.ErrorFormat("SDK---> pay failed , default ");
                    break;
            }

            // The summary is built and logged for every result code, after the switch.
            string message = string.Format("******************* PAY RESULT : " +
                "result :{0} |order:{1} |\nproduct id :{2} |\nproduct name :{3} |price :{4} \n|orignal price:{5} |count :{6} |description:{7}",
                payResult.result, payResult.order_serial, payResult.product_id, payResult.product_name, payResult.price, payResult.orignal_price, payResult.count, payResult.description);

            CAppLogPrint.InfoFormat(message);
        }
    }
}
