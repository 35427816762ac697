/*
 * Android binding that reaches a native SDK through an AndroidJavaObject and turns the SDK's
 * callbacks into game actions. SDKInit shows a loading dialog, and a successful InitResult hides
 * the bar and starts login. LoginResult broadcasts the result, and LoginExtraResult stores the
 * openId and access token in loginExtinfo. SDKPay depends on that stored state and sends a JSON
 * order to the Java side. PayResult then reports a successful purchase to analytics and to
 * PlayerAttriControl and logs every other result code, while LogoutResult returns to the login
 * scene.
 */
using System;
using LitJson;


namespace AltaRix
{
    public class CoolpadSDK : PlatformSDK
    {
        public CoolpadSDK() 
        {
            // Only on Android is the Java class looked up and its static instance method called.
            // Elsewhere no Java object is obtained here, and the methods below that need _javaObj
            // check it for null and log an error.
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                _javaClass = new UnityEngine.AndroidJavaClass("com.welrevio.miracing.coolpad.CoolpadActivity");
                _javaObj = _javaClass.CallStatic<UnityEngine.AndroidJavaObject>("PuppetsActivityInstance");
            }
         }

        /// <summary>
        /// Set by LoginExtraResult; SDKPay returns without paying while this is null or its
        /// accessToken equals string.Empty.
        /// </summary>
        CoolpadLoginExtraInfo loginExtinfo;

        #region 第三方平台纯平台功能
        public override void SDKPay(OrderInfo orderInfo)
        {
            if (loginExtinfo == null)
            {
                CAppLogPrint.InfoFormat("******************* loginExtinfo is null");
                return;
            }

            if (loginExtinfo.accessToken == string.Empty)
            {
                CAppLogPrint.InfoFormat("accessToken is null");
                return;
            }
           
            CoolpadPayInfo orderInfo_sdk = new CoolpadPayInfo();



            orderInfo_sdk.openId = loginExtinfo.openId;
            orderInfo_sdk.accessToken = loginExtinfo.accessToken;
            orderInfo_sdk.order_id = orderInfo.order_id;
            orderInfo_sdk.product_id = orderInfo.product_id;

            // product_id must be an integer string: int.Parse throws FormatException otherwise,
            // and the parsed value is the key into TableInit.Recharge.
            int id = int.Parse(orderInfo.product_id);
            Table_RechargeData RechargeData = TableInit.Recharge[id];
            // point_id comes from the row's kuPai value and product_name from its mIsoDebug value,
            // not from the incoming order.
            orderInfo_sdk.point_id = RechargeData.kuPai.ToString();
            orderInfo_sdk.product_name = (string)RechargeData.mIsoDebug; ;
            // Numeric order values are converted with ToString before they are stored in the pay
            // info.
            orderInfo_sdk.price = orderInfo.price.ToString();
            orderInfo_sdk.orignal_price = orderInfo.orignal_price.ToString();
            orderInfo_sdk.count = orderInfo.count.ToString();

            orderInfo_sdk.description = orderInfo.description;

            // The whole order is serialized into one JSON string, which is the only argument of
            // the Java pay method.
            string param = orderInfo_sdk.ToJsonString();
            CAppLogPrint.InfoFormat("Coolpad---> Coolpad pay order :{0}", orderInfo_sdk.order_id);
            if (_javaObj != null)
			{
                //入参1：支付数据Json格式字符串；
				_javaObj.Call(ANDROID_METHOD_PAY,param);
            }
            else
            {
				CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }

        public override void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME)
        {
            // Runs the base handling first, then wraps the role data in an UploadInfoBase and
            // passes it to the overload that takes that type. The overload differs by parameter
            // type, so this is not a recursive call.
            base.SDKUploadRoleData(roleInfo, upload_state);

            UploadInfoBase uploadInfo = new UploadInfoBase();

            uploadInfo.Init(roleInfo, upload_state);
            this.SDKUploadRoleData(uploadInfo);
        }

        public override void SDKInit()
        {

            // The loading dialog is opened before base initialization runs.
            UIPublicManager.OpenDialogLoading("", 0);

            base.SDKInit();
        }

        public override void SDKLogin()
        {
            base.SDKLogin();
        }

        public override void SDKLogin(LoginInfoBase loginInfo)
        {
            // Records a login-start tracking point with the game's running time before the Java
            // login method is called.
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
#endregion

#region SDK回调方法
        public override void InitResult(string result)
        {
            base.InitResult(result);
            // initResult is read only after base.InitResult has run with the callback string.
            CAppLogPrint.InfoFormat("******************* INIT RESULT: result :{0}, message:{1}", initResult.init_result, initResult.init_message);

            // Either check counts as success. For example, init_result 1 with message "success"
            // still hides the bar and logs in, and when init_result is 0 the message is not
            // compared at all.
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


            // The source type on the login result depends on the running platform:
            // eAppChannelSourceType.Coolpad on Android and None elsewhere.
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                loginResult.SourceType = eAppChannelSourceType.Coolpad;
            }
            else
            {
                loginResult.SourceType = eAppChannelSourceType.None;
            }
            CAppLogPrint.NetFormat("authCode",loginResult.authCode);
            CAppLogPrint.InfoFormat("SDK--->  coolpad登陆结果:{0}", loginResult.LoginResult);
            // Login listeners receive the result through EventType_ThirdChannelBroadcast with
            // BroadcastType LogIn.
            AppChannelBroadcast broadcast = new AppChannelBroadcast();
            broadcast.BroadcastType = eAppChannelBroadcastType.LogIn;
            broadcast.CallbackData = loginResult;
            EventManager.PostEvent(eEventDefine.EventType_ThirdChannelBroadcast, broadcast);
            

            CAppLogPrint.InfoFormat("******************* LOGIN RESULT : result :{0} |uid str:{1} |user name :{2} |nick name :{3} |session:{4} |message:{5}",
                loginResult.login_result, loginResult.account_uid_str, loginResult.account_user_name, loginResult.account_nick_name, loginResult.login_session, loginResult.login_message);

        }

        public override void LoginExtraResult(LoginExtraInfoBase value)
        {
            base.LoginExtraResult(value);

            // The as cast yields null when value is not a CoolpadLoginExtraInfo.
            loginExtinfo = value as CoolpadLoginExtraInfo;

            // The access token is logged only as a mask or as <empty>, not as its value.
            CAppLogPrint.InfoFormat("******************* LoginExtraResult : openId :{0} |accessToken:{1}",
                loginExtinfo.openId, string.IsNullOrEmpty(loginExtinfo.accessToken) ? "<empty>" : "******");

        }

        public override void LogoutResult(string result)
        {
            base.LogoutResult(result);

            CAppLogPrint.InfoFormat("******************* LOGOUT RESULT : result :{0} |message :{1}", logoutResult.logout_result, logoutResult.logout_message);

            // Every logout callback leads to the login scene, whatever its result code.
            ToLoginScene();
        }

        public override void PayResult(string result)
        {
            base.PayResult(result);

            if (payResult == null || payResult.description == null)
            {
                CAppLogPrint.ErrorFormat("pay result failed...");
            }
            if (payResult == null)
            {
                return;
            }

            // Only result 0 leads to delivery. Codes 1 to 5 are logged as failed, cancelled,
            // executed, repeated and not logged in, and any other code is logged as a default
            // failure, all without further action.
            switch (payResult.result)
            {
                case 0:
                    {
                        string orderId = payResult.order_serial;
                        // A success without UserUUID or an order serial leaves the switch before
                        // analytics or delivery.
                        if (string.IsNullOrEmpty(UserUUID) || string.IsNullOrEmpty(orderId))
                        {
                            CAppLogPrint.ErrorFormat("SDK---> userUUID is null or orderId is null...");
                            break;
                        }
                        // Analytics receives the price parsed with Double.Parse, the currency CNY
                        // and the payment channel label. A non-numeric price throws
                        // FormatException here, before the purchase is sent.
                        StatisticsAnalysisManager.getInstance().Pay(orderId, payResult.product_name, Double.Parse(payResult.price), "CNY", "酷派支付", payResult.count);
                        PlayerAttriControl playerAttriControl = ControlManager.GetControl<PlayerAttriControl>();
                        if (playerAttriControl != null)
                        {
                            CAppLogPrint.InfoFormat("SDK---> coolpad sdk pay success... order id :{0} userUUID:{1}", orderId,UserUUID);
                            if (!string.IsNullOrEmpty(orderId) && !string.IsNullOrEmpty(UserUUID))
                            {
                                // Passes this SDK and the full pay result to
                                // PlayerAttriControl.SendBuyProduct.
                                playerAttriControl.SendBuyProduct(this, payResult);
                            }
                            else
                            {
                                CAppLogPrint.ErrorFormat("SDK---> useruuid 为空或者订单号为空。。。");
                            }

                        }
                        else
                        {
                            CAppLogPrint.ErrorFormat("SDK---> coolpad sdk :: playerattricontrol is null!!");
                        }
                    }
                    break;
                case 1:
                    {
                        
                        CAppLogPrint.ErrorFormat("SDK---> pay failed ");
                    }
                    break;
                case 2:
                    {
                        CAppLogPrint.ErrorFormat("SDK---> pay cancel ");
                    }
                    break;
                case 3:
                    {
                        CAppLogPrint.ErrorFormat("SDK---> pay executed ");
                    }
                    break;
                case 4:
                    {
                        CAppLogPrint.ErrorFormat("SDK---> pay repeat ");
                    }
                    break;
                case 5:
                    {
                        CAppLogPrint.ErrorFormat("SDK---> pay not login ");
                    }
                    break;
                default:
                    {
                        CAppLogPrint.ErrorFormat("SDK---> pay failed , default ");
                    }
                    break;
            };

            // The summary line is logged for every result code that gets past the null checks,
            // including a success that left the switch early because of missing IDs.
            CAppLogPrint.InfoFormat("******************* PAY RESULT : result :{0} |order:{1} |product id :{2} |product name :{3} |price :{4} |orignal price:{5} |count :{6} |description:{7}",
                payResult.result, payResult.order_serial, payResult.product_id, payResult.product_name, payResult.price, payResult.orignal_price, payResult.count, payResult.description);
        }
#endregion
    }
}
