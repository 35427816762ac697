/*
 * Connects the game to a native Android channel activity: outgoing calls pass JSON strings to
 * _javaObj, and each result callback runs its base method first, then reads parsed fields from
 * base members. Unlike UCSDK, LoginResult alone sets both SessionID and UserUUID, so there is no
 * extra login step and role uploads carry no ts. A successful init starts login by itself. Exit
 * results are only logged, and a logout does not upload role data first. A successful payment
 * needs UserUUID and an order serial before it is reported and handed to the player control.
 */
using System;
using UnityEngine;

namespace AltaRix
{
    public class VivoSDK : PlatformSDK
    {
        public VivoSDK()
        {
            // Only on Android are the Java class and activity instance fetched and the exit flag
            // set; this constructor does not touch IsShowLogo2.
            if (Application.platform == RuntimePlatform.Android)
            {
                _javaClass = new AndroidJavaClass("com.welrevio.miracing.vivo.VIVOActivity");
                _javaObj = _javaClass.CallStatic<AndroidJavaObject>("PuppetsActivityInstance");
                ISDefinedExit = true;
            }
        }

        //sdk 支付
        public override void SDKPay(OrderInfo orderInfo)
        {
            // Builds the request from the server's order message and the player model, then sends
            // it as one JSON string.
            VivoPayInfo pay = new VivoPayInfo();
            pay.order_id = orderInfo.order_id;
            pay.product_id = orderInfo.product_id;
            // The name and the description each go through Utils.ToLanguage, then Utils.TrimColor.
            pay.product_name = Utils.TrimColor(Utils.ToLanguage(orderInfo.product_name));
            pay.price = orderInfo.price.ToString();
            pay.orignal_price = orderInfo.orignal_price.ToString();
            pay.count = orderInfo.count.ToString();
            pay.description = Utils.TrimColor(Utils.ToLanguage(orderInfo.description));

            // vivoSignature and transNo take the server message's m_accessKey and m_orderNumber
            // values as sent.
            pay.vivoSignature = orderInfo.mes.GetDataS("m_accessKey");
            pay.transNo = orderInfo.mes.GetDataS("m_orderNumber");

            // Guild, server name and server id below are fixed literals; the other role fields
            // come from the player model.
            PlayerAttriModel mp = ModelManager.GetModel<PlayerAttriModel>();
            pay.role_balance = mp.GetMoney(EEconomic_Type.EconomicType_Diamond).ToString();
            pay.role_vip = mp.m_baseInfo._vipLevel.ToString();
            pay.role_level = mp.m_baseInfo._PlayerGrade.ToString();
            pay.role_userparty = "无公会";
            pay.role_name = mp.m_baseInfo._playerName;
            pay.role_id = mp.m_baseInfo._playerId.ToString();
            pay.role_servername = "北方大区";
            pay.role_serverid = "1";
            pay.extInfo = string.Empty;

            // Reflection serializes every public field of VivoPayInfo, inherited ones included.
            string param = pay.ToJsonString();

            CAppLogPrint.InfoFormat("SDK________________________>vivo pay param : {0} ", param);

            if (_javaObj != null)
            {
                _javaObj.Call(ANDROID_METHOD_PAY, param);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }

        //sdk 上传角色信息
        public override void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME)
        {
            base.SDKUploadRoleData(roleInfo, upload_state);

            VivoUploadInfo upLoad = new VivoUploadInfo();
            // The payload adds nothing to what Init fills on the base type.
            upLoad.Init(roleInfo, upload_state);

            string param = upLoad.ToJsonString();
            CAppLogPrint.InfoFormat("Login__ SDKUploadRoleData:{0}", param.ToString());

            if (_javaObj != null)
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
            // Records a login-start data point with the running time, then asks Java to open login
            // with no arguments.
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
            // A zero code or a "success" message starts login.
            if (initResult.init_result == 0 || initResult.init_message.Equals("success"))
            {
                // Hides the bar, then starts login through the parameterless SDKLogin, which opens
                // the loading dialog and defers to the base.
                SDKHidebar();
                SDKLogin();
            }
        }

        //exit result
        public override void ExitResult(string result)
        {
            base.ExitResult(result);

            // Exit results are only logged; this class never calls Application.Quit.
            CAppLogPrint.InfoFormat("******************* EXIT RESULT: result :{0}, message:{1}", exitResult.exit_result, exitResult.exit_message);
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
                // Off Android the result is tagged None instead of VIVO.
                loginResult.SourceType = eAppChannelSourceType.VIVO;
            }
            else
            {
                loginResult.SourceType = eAppChannelSourceType.None;
            }


            // Both the session and UserUUID come from this result, and a successful payment later
            // checks UserUUID.
            SessionID = loginResult.login_session;
            UserUUID = loginResult.account_uid_str;

            CAppLogPrint.InfoFormat("SDK--->  vivo登陆结果:{0}", loginResult.LoginResult.ToString());


            AppChannelBroadcast appChannelBroadcast = new AppChannelBroadcast();
            appChannelBroadcast.BroadcastType = eAppChannelBroadcastType.LogIn;
            appChannelBroadcast.CallbackData = loginResult;
            // Listeners receive the whole loginResult inside a LogIn broadcast.
            EventManager.PostEvent(eEventDefine.EventType_ThirdChannelBroadcast, appChannelBroadcast);

            CAppLogPrint.InfoFormat("******************* LOGIN RESULT : result :{0} |uid str:{1} |user name :{2} |nick name :{3} |session:{4} |message:{5}", loginResult.login_result, loginResult.account_uid_str, loginResult.account_user_name, loginResult.account_nick_name, loginResult.login_session, loginResult.login_message);
        }


        //logout result
        public override void LogoutResult(string result)
        {
            base.LogoutResult(result);

            CAppLogPrint.InfoFormat("******************* LOGOUT RESULT : result :{0} |message :{1}", logoutResult.logout_result, logoutResult.logout_message);

            // Returns to the login scene unless the code is 1 with a message other than "success".
            // For example, code 0 goes back, and code 1 with "fail" stays.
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

            // Only code 0 changes game state; every other code, including 5, is only logged.
            switch (payResult.result)
            {
                //pay succ
                case 0:

                    string orderId = payResult.order_serial;

                    // Without a UserUUID from LoginResult or an order serial, nothing is reported
                    // or sent.
                    if (string.IsNullOrEmpty(UserUUID) || string.IsNullOrEmpty(orderId))
                    {
                        CAppLogPrint.ErrorFormat("SDK---> userUUID is null or orderId is null...");
                    }
                    else
                    {
                        // price is divided by 100, so "600" is reported as 6.0; a non-numeric
                        // price makes double.Parse throw.
                        StatisticsAnalysisManager.getInstance().Pay(orderId, payResult.product_name, double.Parse(payResult.price) / 100, "CNY", "vivo支付", payResult.count);

                        PlayerAttriControl playerControl = ControlManager.GetControl<PlayerAttriControl>();
                        if (playerControl != null)
                        {
                            CAppLogPrint.InfoFormat("SDK---> xiaomi sdk pay success... order id :{0} userUUID:{1}", orderId, UserUUID);

                            if (!string.IsNullOrEmpty(orderId) && !string.IsNullOrEmpty(UserUUID))
                            {
                                // This is the only game-side call made for a successful payment.
                                playerControl.SendBuyProduct(this, payResult);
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
                    break;
                default:

                    CAppLogPrint.ErrorFormat("SDK---> pay failed , default ");
                    break;
            }

            // The template and values go through Language.ValueForKey, and the result is logged
            // for every result code.
            string message = Language.ValueForKey("******************* PAY RESULT : " +
               "result :{0} |order:{1} |\nproduct id :{2} |\nproduct name :{3} |price :{4} \n|orignal price:{5} |count :{6} |description:{7}",
               payResult.result, payResult.order_serial, payResult.product_id, payResult.product_name, payResult.price, payResult.orignal_price, payResult.count, payResult.description);

            CAppLogPrint.InfoFormat(message);
        }
    }
}
