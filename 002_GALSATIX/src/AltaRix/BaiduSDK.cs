/*
 * Connects the game to an Android channel SDK through a Java object. Outgoing requests are turned
 * into JSON strings and passed to _javaObj. Results come back as strings to the *Result overrides,
 * which let the PlatformSDK base parse them into initResult, loginResult, exitResult, logoutResult
 * and payResult before reading those fields. A successful init hides the bar and starts login. A
 * login result is tagged with a source type, its authCode becomes SessionID, and it is broadcast
 * as a LogIn event. A successful payment is recorded for statistics and forwarded to
 * PlayerAttriControl, and the payload classes below each carry a fixed msg_id.
 */
using UnityEngine;

namespace AltaRix
{
    /// <summary>
    /// Payment payload for this channel: PayInfoBase fields plus openId, accessToken and uid. The
    /// constructor resets the inherited fields to empty strings, or to "0" for the amounts, so an
    /// unfilled order serialises with neutral values.
    /// </summary>
    public class BaiduPayInfo : PayInfoBase
    {
        public string openId = string.Empty;
        public string accessToken = string.Empty;
        /// <summary>
        /// SDKPay fills this with the local player's id as text.
        /// </summary>
        public string uid = string.Empty;
        public BaiduPayInfo() 
        {
            // 600 keeps this payload distinct from the other fixed ids in this file: 700, 800,
            // 1200, 1300, 1900 and 2000.
            msg_id = 600;
            order_id = string.Empty;
            product_id = string.Empty;                                    
            product_name = string.Empty;                                 
            price = "0";                                     
            orignal_price = "0";                            
            count =  "0";                                
            description = string.Empty;                        
            openId = string.Empty;
            accessToken = string.Empty;
        }
    }
    /// <summary>
    /// PlatformSDK subclass whose requests all go through _javaObj and whose callbacks run after
    /// the base class has parsed the incoming result string.
    /// </summary>
    public class BaiduSDK : PlatformSDK
    {
        public BaiduSDK()
            : base()
        {
            // The Java objects are only obtained on an Android device. Each request method below
            // checks _javaObj for null and logs an error instead of calling, so requests on other
            // platforms just log.
            if (Application.platform == RuntimePlatform.Android)
            {
                _javaClass = new AndroidJavaClass("com.welrevio.miracing.baidu.BaiduActivity");
                // The AndroidJavaObject returned by the static PuppetsActivityInstance method is
                // the target of every later Call in this class.
                _javaObj = _javaClass.CallStatic<AndroidJavaObject>("PuppetsActivityInstance");
            }
            IsShowLogo2 = false;
        }
        #region function

        /// <summary>
        /// Builds a BaiduPayInfo from the order and the player model, serialises it and hands the
        /// string to the Java pay method. The product name comes from the recharge table rather
        /// than from the order.
        /// </summary>
        public override void SDKPay(OrderInfo orderInfo)
        {
            BaiduPayInfo base_pay_info = new BaiduPayInfo();
            PlayerAttriModel playerAttriModel = ModelManager.GetModel<PlayerAttriModel>();
            // Reads PlayerAttriModel.m_baseInfo, so the player model must be loaded before a
            // purchase starts.
            base_pay_info.uid =playerAttriModel.m_baseInfo._playerId.ToString();
            base_pay_info.order_id = orderInfo.order_id;                   //订单ID
            base_pay_info.product_id = orderInfo.product_id;               //商品ID
            // product_id must be numeric and its number is used as the key into
            // TableInit.Recharge; for example "6" reads entry 6. A non-numeric id makes int.Parse
            // throw before anything is sent.
            int orderidInt = int.Parse(orderInfo.product_id);
            Table_RechargeData rechargeTb = (Table_RechargeData)TableInit.Recharge[orderidInt];
            // product_name is taken from the table entry's mIsoDebug field, not from
            // orderInfo.product_name.
            base_pay_info.product_name = rechargeTb.mIsoDebug;           //商品名称
            base_pay_info.price = orderInfo.price.ToString();              //商品价格
            base_pay_info.orignal_price = orderInfo.orignal_price.ToString();//商品原价    
            base_pay_info.count = orderInfo.count.ToString();                  //商品数量
            base_pay_info.description = orderInfo.description;         //商品订单信息描述                   
            // This JSON string is the only argument the Java pay method receives, and it is logged
            // in full before the call.
            string param = base_pay_info.ToJsonString();
            CAppLogPrint.InfoFormat("sdk---> pay param :{0}", param);
            if (_javaObj != null)
                _javaObj.Call(ANDROID_METHOD_PAY, param);
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
                return;
            }
        }

        /// <summary>
        /// Lets the base class handle the upload first. It then wraps the role and state in an
        /// UploadInfoBase through Init and passes that to the SDKUploadRoleData(UploadInfoBase)
        /// overload.
        /// </summary>
        public override void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME)
        {
            base.SDKUploadRoleData(roleInfo, upload_state);
            UploadInfoBase uploadInfoBase = new UploadInfoBase();
            uploadInfoBase.Init(roleInfo,upload_state);
            SDKUploadRoleData(uploadInfoBase);
        }

        /// <summary>
        /// Shows a loading dialog with empty text before the base class runs its init.
        /// </summary>
        public override void SDKInit()
        {
            UIPublicManager.OpenDialogLoading(string.Empty);
            base.SDKInit();
        }

        public override void SDKLogin()
        {
            base.SDKLogin();
        }

        /// <summary>
        /// Records the login-start tracking point with the current game running time, then asks the
        /// Java side to log in with no arguments.
        /// </summary>
        public override void SDKLogin(LoginInfoBase loginInfo)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SDKLoginStart_42, "SDK登陆开始打点", Utils.GetGameRunningTime());
            if (_javaObj != null)
                _javaObj.Call(ANDROID_METHOD_LOGIN);
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
                return;
            }
        }

        /// <summary>
        /// The base call parses the string into initResult, so it must come first. Login starts
        /// when either init_result is 0 or init_message equals "success"; for example code 3 with
        /// message "success" still proceeds. SDKHidebar always runs before SDKLogin.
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
        /// The base call fills loginResult. A null login_message is only logged, while a null
        /// loginResult stops here before anything is tagged or broadcast.
        /// </summary>
        public override void LoginResult(string result)
        {
            base.LoginResult(result);
            CAppLogPrint.InfoFormat("SDK--->  result:{0}", result);
            if (loginResult == null || loginResult.login_message == null)
                CAppLogPrint.ErrorFormat("Login result failed...");
            if (loginResult == null)
                return;

            // Only an Android device tags the result with this channel's source type; any other
            // platform, such as the editor, gets None.
            if (Application.platform == RuntimePlatform.Android)
            {
                loginResult.SourceType = eAppChannelSourceType.Baidu;
            }
            else
            {
                loginResult.SourceType = eAppChannelSourceType.None;
            }

            // SessionID takes the login result's authCode field.
            SessionID = loginResult.authCode;
            CAppLogPrint.InfoFormat("SDK--->  登陆结果:{0}", loginResult.LoginResult.ToString());

            // Listeners of EventType_ThirdChannelBroadcast receive the whole loginResult as
            // CallbackData, with SourceType already set.
            AppChannelBroadcast broadcast = new AppChannelBroadcast();
            broadcast.BroadcastType = eAppChannelBroadcastType.LogIn;
            broadcast.CallbackData = loginResult;

            EventManager.PostEvent(eEventDefine.EventType_ThirdChannelBroadcast, broadcast);

            // The session slot prints the literal "***", so the session value never reaches the
            // log.
            CAppLogPrint.InfoFormat("******************* LOGIN RESULT : result :{0} |uid str:{1} |user name :{2} |nick name :{3} |session:{4} |message:{5}",
                loginResult.login_result, loginResult.account_uid_str, loginResult.account_user_name, loginResult.account_nick_name, "***", loginResult.login_message);

        }

        public override void LoginExtraResult(LoginExtraInfoBase value)
        {
            base.LoginExtraResult(value);
        }

        /// <summary>
        /// After logging the parsed logout fields, ToLoginScene sends the game back to the login
        /// scene.
        /// </summary>
        public override void LogoutResult(string result)
        {
            base.LogoutResult(result);
            CAppLogPrint.InfoFormat("******************* LOGOUT RESULT : result :{0} |message :{1}", logoutResult.logout_result, logoutResult.logout_message);
            ToLoginScene();
        }

        /// <summary>
        /// The base call parses the string into payResult. Only result 0 leads to statistics or
        /// delivery. Codes 1 to 5 and any other value are logged as errors, and the full result is
        /// logged at the end unless payResult is null.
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
                        // UserUUID and order_serial must both be non-empty. Otherwise the break
                        // leaves the switch before statistics or delivery, and only the final log
                        // line runs.
                        if (string.IsNullOrEmpty(UserUUID) || string.IsNullOrEmpty(orderId))
                        {
                            CAppLogPrint.ErrorFormat("SDK---> userUUID is null or orderId is null...");
                            break;
                        }
                        else
                        {
                            // price is parsed with the invariant culture, so "6.00" reads as 6.0
                            // on any device locale; a non-numeric price throws here. The currency
                            // is fixed as "CNY", together with a fixed channel label.
                            StatisticsAnalysisManager.getInstance().Pay(orderId, payResult.product_name, double.Parse(payResult.price, System.Globalization.CultureInfo.InvariantCulture), "CNY", "百度支付", payResult.count);
                        }
                        // Delivery goes through PlayerAttriControl.SendBuyProduct with this SDK
                        // and the parsed payResult. If that control is not registered, only an
                        // error is logged.
                        PlayerAttriControl playerAttriControl = ControlManager.GetControl<PlayerAttriControl>();
                        if (playerAttriControl != null)
                        {
                            CAppLogPrint.InfoFormat("SDK---> sdk pay success... order id :{0} userUUID:{1}", orderId, UserUUID);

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
                            CAppLogPrint.ErrorFormat("SDK---> sdk :: playerattricontrol is null!!");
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

        #endregion
    }
    #region  
    /// <summary>
    /// Request with id 700 carrying a puid. Its ToJsonString writes exactly the two keys msg_id and
    /// puid.
    /// </summary>
    public class AccountBindingBase
    {
        public int msg_id = 700;
        public string puid = string.Empty;
       
        public AccountBindingBase()
        {
            msg_id = 700;
            puid = string.Empty;
        }
        /// <summary>
        /// Builds a new dictionary on each call, so the output reflects the current field values.
        /// LitJson writes the int as a JSON number and puid as a JSON string.
        /// </summary>
        public  string ToJsonString()
        {
            System.Collections.Generic.Dictionary<string, object> jsonData = new System.Collections.Generic.Dictionary<string, object>();
            jsonData.Add("msg_id", msg_id);
            jsonData.Add("puid", puid);
            return LitJson.JsonMapper.ToJson(jsonData);
        }
    }
    /// <summary>
    /// Request with id 800 whose JSON holds only msg_id.
    /// </summary>
    public class AccountSwitchBase
    {
        public int msg_id = 800;
        public AccountSwitchBase()
        {
            msg_id = 800;
        }
        public string ToJsonString()
        {
            System.Collections.Generic.Dictionary<string, object> jsonData = new System.Collections.Generic.Dictionary<string, object>();
            jsonData.Add("msg_id", msg_id);
            return LitJson.JsonMapper.ToJson(jsonData);
        }
    }
    /// <summary>
    /// Request with id 2000 whose JSON holds only msg_id.
    /// </summary>
    public class BasicDeviceMessageInfoBase
    {
        public int msg_id = 2000;
       
        public BasicDeviceMessageInfoBase()
        {
            msg_id = 2000;
        }
        public string ToJsonString()
        {
            System.Collections.Generic.Dictionary<string, object> jsonData = new System.Collections.Generic.Dictionary<string, object>();
            jsonData.Add("msg_id", msg_id);
            return LitJson.JsonMapper.ToJson(jsonData);
        }
    }
    /// <summary>
    /// Request with id 1900 whose JSON carries the text to copy in the context key.
    /// </summary>
    public class CopyToClipboardBase
    {
        public int msg_id = 1900;
        public string context = string.Empty;
        public CopyToClipboardBase()
        {
            msg_id = 1900;
            context = string.Empty;
        }
        public string ToJsonString()
        {
            System.Collections.Generic.Dictionary<string, object> jsonData = new System.Collections.Generic.Dictionary<string, object>();
            jsonData.Add("msg_id", msg_id);
            jsonData.Add("context", context);
            return LitJson.JsonMapper.ToJson(jsonData);
        }
    }
    /// <summary>
    /// Holds only copyResult. It has no msg_id and no serialiser of its own.
    /// </summary>
    public class CopyToClipboardResultBase
    {
        public string copyResult;
        public CopyToClipboardResultBase()
        {

        }
    }
    /// <summary>
    /// Request with id 1300 whose JSON holds only msg_id.
    /// </summary>
    public class EnterGameCenterBase
    {
        public int msg_id = 1300;
       
        public EnterGameCenterBase()
        {
            msg_id = 1300;
        }
        public string ToJsonString()
        {
            System.Collections.Generic.Dictionary<string, object> jsonData = new System.Collections.Generic.Dictionary<string, object>();
            jsonData.Add("msg_id", msg_id);
            return LitJson.JsonMapper.ToJson(jsonData);
        }
    }
    /// <summary>
    /// Request with id 1200 whose JSON holds only msg_id.
    /// </summary>
    public class EnterUserCenterBase
    {
        public int msg_id = 1200;
        public EnterUserCenterBase()
        {
            msg_id = 1200;
        }
        public string ToJsonString()
        {
            System.Collections.Generic.Dictionary<string, object> jsonData = new System.Collections.Generic.Dictionary<string, object>();
            jsonData.Add("msg_id", msg_id);
            return LitJson.JsonMapper.ToJson(jsonData);
        }
    }
#endregion

}
