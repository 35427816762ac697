/*
 * Implements a channel bridge on Android. The constructor obtains a Java object, and login, pay,
 * role upload and an extension call are each serialized and sent to it, with an error log when the
 * object is missing. Login sends the recharge table's product ids joined by "-", so the table has
 * to be loaded first. The result callbacks read what the base handler parsed: a successful init
 * starts login, and a login updates UserUUID and SessionID and is broadcast unless the account
 * changed on the settings screen. A successful payment is recorded in USD and forwarded for
 * delivery, and PritefenUploadInfo is the role payload with its own JSON form.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
namespace AltaRix
{
    /// <summary>
    /// Bridges the game to the Pritefen channel SDK through an Android Java object; every SDK call is
    /// skipped with an error log when that object was not obtained.
    /// </summary>
    public class PritefenSDK:PlatformSDK
    {
        /// <summary>
        /// A Java object is fetched from the static CaldeDor method only on Android; elsewhere
        /// _javaObj keeps whatever the base gave it.
        /// </summary>
        public PritefenSDK():base()
        {
            if(Application.platform == RuntimePlatform.Android)
            {
                _javaClass = new AndroidJavaClass ("com.pritefen.micar.PritefenActivity");
                _javaObj = _javaClass.CallStatic<AndroidJavaObject> ("CaldeDor");
            }
        }
        /// <summary>
        /// The loading dialog is opened before the base init, so it shows while the SDK
        /// initializes.
        /// </summary>
        public override void SDKInit()
        {
            UIPublicManager.OpenDialogLoading(string.Empty);
            base.SDKInit();
        }

        /// <summary>
        /// Shows the loading dialog, records the login-start analytics point, then runs
        /// PritefenLogin.
        /// </summary>
        public override void SDKLogin ()
        {
            UIPublicManager.OpenDialogLoading(string.Empty);
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SDKLoginStart_42, "SDK登陆开始打点", Utils.GetGameRunningTime());
            PritefenLogin();
        }
        /// <summary>
        /// Behaves the same as the parameterless form; loginInfo is not read.
        /// </summary>
        public override void SDKLogin (LoginInfoBase loginInfo)
        {
            UIPublicManager.OpenDialogLoading(string.Empty);
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SDKLoginStart_42, "SDK登陆开始打点", Utils.GetGameRunningTime());
            PritefenLogin();
        }

        private void PritefenLogin()
        {
            CAppLogPrint.InfoFormat("pritefen 调用登陆");
            // Pritefen receives the product list with the login call, so the recharge table must be
            // loaded before login or an empty list is sent.
            string productIds = GetPayProduct();
            CAppLogPrint.InfoFormat("登陆时初始化商品:{0}", productIds);
            // The joined product id string is the only argument of the Java login call.
            if(_javaObj != null)
            {
                _javaObj.Call(ANDROID_METHOD_LOGIN, productIds);                        			
            }else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }           
        }

        /// <summary>
        /// Joins every product id from the recharge table with "-". Ids 101, 102 and 103 give
        /// "101-102-103", and a single id gives just that id. No ids or an unloaded table give an
        /// empty string.
        /// </summary>
        private string GetPayProduct()
        {
            string product = string.Empty;
            if ( TableInit.Recharge == null || TableInit.Recharge.GetAllProductIds() == null)
            {
                CAppLogPrint.ErrorFormat("pritefen 初始化商品错误。。。。");
                return product;
            }

            string[] ptype = TableInit.Recharge.GetAllProductIds().ToArray();
            for(int i = 0; i < ptype.Length; i ++)
            {
                // An empty accumulator counts as "nothing added yet". The first id therefore gets
                // no leading separator, and an empty first id lets the next one start fresh: ids
                // "" and "7" give "7".
                if (string.IsNullOrEmpty(product))
                {
                    product = ptype[i];
                }
                else
                {
                    product = product + "-" +ptype[i];
                }
            }
            CAppLogPrint.InfoFormat("初始化商品字符串:{0}", product);
            return product;
        }

        /// <summary>
        /// Builds the pay JSON from the order, the player's current role data and the recharge row
        /// for the product, then sends it to the Java pay method.
        /// </summary>
        public override void SDKPay(OrderInfo orderInfo)
        {
            PritefenPayInfo payInfo = new PritefenPayInfo();
            
            payInfo.order_id = orderInfo.order_id;          
            payInfo.product_id = orderInfo.product_id;
            // Unlike the table-backed fields below, the name and description come from the order
            // itself.
            payInfo.product_name = Utils.TrimColor(Utils.ToLanguage(orderInfo.product_name));
            payInfo.price = orderInfo.price.ToString();
            payInfo.orignal_price = orderInfo.orignal_price.ToString();
            payInfo.count = orderInfo.count.ToString();
            payInfo.description = Utils.TrimColor(Utils.ToLanguage(orderInfo.description));
            
            PlayerAttriModel user = ModelManager.GetModel<PlayerAttriModel>();        
            // role_balance is the player's diamond amount read at pay time, and level and vip are
            // the model's current values.
            payInfo.role_balance = user.GetMoney(EEconomic_Type.EconomicType_Diamond).ToString();
            payInfo.role_vip = user.m_baseInfo._vipLevel.ToString();
            payInfo.role_level = user.m_baseInfo._PlayerGrade.ToString();
            // The guild field is always this fixed literal, and cpUserInfo repeats the server
            // name.
            payInfo.role_userparty = "无公会";
            payInfo.role_name = user.m_baseInfo._playerName;
            payInfo.role_id = user.m_baseInfo._playerId.ToString();
            payInfo.role_servername = user.GetServerName();
            payInfo.role_serverid = user.GetServerID().ToString();
            payInfo.cpUserInfo = user.GetServerName();
            
            //新增字段
            payInfo.ios_isois = (string)TableInit.Recharge[int.Parse(orderInfo.product_id)].mIsoIs;
            // Each of these lookups parses orderInfo.product_id again to reach the same recharge
            // row. A non-numeric id throws a FormatException before anything is sent.
            payInfo.ios_isodebug = (string)TableInit.Recharge[int.Parse(orderInfo.product_id)].mIsoDebug;
            payInfo.pritefen_usd = TableInit.Recharge[int.Parse(orderInfo.product_id)].mUSD.ToString();
            payInfo.pritefen_twd = TableInit.Recharge[int.Parse(orderInfo.product_id)].mTWD.ToString();
            payInfo.pritefen_productid = (string)TableInit.Recharge[int.Parse(orderInfo.product_id)].mProductID;
            
            string strJsonPayInfo = payInfo.ToJsonString();
            CAppLogPrint.InfoFormat("SDK---> pritefen pay param :{0}", strJsonPayInfo);
            if(_javaObj != null)
            {              
                _javaObj.Call(ANDROID_METHOD_PAY, strJsonPayInfo);                        			
            }else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
            
        }
        
        /// <summary>
        /// Logs the upload state, then converts the numeric RoleInfo fields to strings for the
        /// channel payload.
        /// </summary>
        public override void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME) 
        {
            CAppLogPrint.InfoFormat("Login__ SDKUploadRoleData:{0}", upload_state.ToString());
            // The base call runs first, then a separate Pritefen payload is built and sent, so both
            // calls run for every upload.
            base.SDKUploadRoleData(roleInfo, upload_state);
            PritefenUploadInfo uploadInfo = new PritefenUploadInfo();
            uploadInfo.role_id = roleInfo.role_id;
            uploadInfo.role_name = roleInfo.role_name;
            uploadInfo.role_level = roleInfo.role_level.ToString();
            uploadInfo.role_balance = roleInfo.role_balance.ToString();
            uploadInfo.role_vip = roleInfo.role_vip;
            uploadInfo.role_userparty = roleInfo.role_userparty;
            // RoleInfo's role_servername and role_serverid become server_name and server_id in the
            // payload.
            uploadInfo.server_name = roleInfo.role_servername;
            uploadInfo.server_id = roleInfo.role_serverid.ToString();

            // The state is sent as its integer value in text, not as its enum name, so changing
            // the values of UploadRoleData_State changes what the SDK receives.
            uploadInfo.role_infostate = ((int)upload_state).ToString();
            //如果昵称一样的话，需要通过副本id判断。
            uploadInfo.pass_stage_id = roleInfo.passStageId;
            string jsonUploadRoleInfo = uploadInfo.ToJsonString();

            if(_javaObj != null)
            {               
                _javaObj.Call(ANDROID_METHOD_UPLOADDATA, jsonUploadRoleInfo);                        			
            }else
            {
                CAppLogPrint.ErrorFormat("SDK---> 没有找到对应的 AndroidJavaObject!");
            }
        }

        /// <summary>
        /// Sends {"method_name":"pritefen_Custom"}, as built by LitJson, through the Java extension
        /// interface.
        /// </summary>
        public override void EnterUserCenter ()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("method_name", "pritefen_Custom");
            string jsonStr = LitJson.JsonMapper.ToJson(dic);
            CAppLogPrint.InfoFormat("pritefen 渠道拓展接口:{0}", jsonStr);
            if(_javaObj != null)
            {               
                _javaObj.Call(ANDROID_METHOD_EXPANDINTERFACE, jsonStr);                        			
            }else
            {
                CAppLogPrint.ErrorFormat("SDK---> 没有找到对应的 AndroidJavaObject!");
            }
        }

        /// <summary>
        /// Reads initResult only after the base handler has filled it.
        /// </summary>
        public override void InitResult (string result)
        {
            base.InitResult (result);   
            CAppLogPrint.InfoFormat("******************* INIT RESULT: result :{0}, message:{1}", initResult.init_result, initResult.init_message);                
            // Either a zero code or a "success" message counts as success. A missing message with
            // a nonzero code counts as failure.
            if (initResult.init_result == 0 || initResult.init_message.Equals("success"))
            {
                SDKHidebar();
                SDKLogin();
            }else
            {
                // On failure the only action is a localized warning with the key Login_sdk_Failed;
                // no retry of init or login starts here.
                CAppLogPrint.InfoFormat("**************** Ifun初始化失败，需要重新初始化，应该弹出公告,登陆失败，请重新登录");
                UIPublicManager.OpenDialogWarnText( Language.ValueForKey("Login_sdk_Failed"));
                
            }
        }        

        public override void LoginResult (string result)
        {
            base.LoginResult (result);
            // Logs a missing result or message; a missing result stops handling here.
            if (loginResult == null || loginResult.login_message == null)
            {
                CAppLogPrint.ErrorFormat("Login result failed...");
            }   
            if (loginResult == null)
            {
                return;
            }
            
            // On platforms other than Android and iOS, the source type is left unchanged.
            if(Application.platform == RuntimePlatform.Android)
            {
                loginResult.SourceType = eAppChannelSourceType.Pritefen;
            }else if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                loginResult.SourceType = eAppChannelSourceType.Pritefen_IOS;
            }
            
            // An account change is caught only while the current view is named UISetFrame and a
            // previous UserUUID exists. A stored "A" and an incoming "B" clear UserUUID, return to
            // the login scene and skip the broadcast. The same id, or a first login, passes
            // through.
            UIPanelBase panelBase = Singleton<GUIManager>.Instance.GetCurView();           
            if (panelBase != null && panelBase.name.Equals("UISetFrame"))
            {
                if (!string.IsNullOrEmpty(UserUUID) && !UserUUID.Equals(loginResult.account_uid_str))
                {
                    CAppLogPrint.ErrorFormat("pritefen 渠道在设置界面切换了账号，原来的ifun账号是;{0}, 切换后的账号是:{1}", UserUUID, loginResult.account_uid_str);
                    UserUUID = string.Empty;
                    ToLoginScene();
                    return;                   
                }
            }
            

            // Both ids come from the result here; the success path of PayResult requires UserUUID
            // to be non-empty.
            UserUUID = loginResult.account_uid_str;
            SessionID = loginResult.login_session;
            CAppLogPrint.InfoFormat("SDK--->  ifun登陆结果:{0}", loginResult.LoginResult.ToString());
            // Listeners receive the loginResult object itself, tagged as a LogIn broadcast.
            AppChannelBroadcast broadcast = new AppChannelBroadcast();
            broadcast.BroadcastType = eAppChannelBroadcastType.LogIn;
            broadcast.CallbackData = loginResult;
            EventManager.PostEvent(eEventDefine.EventType_ThirdChannelBroadcast, broadcast);            
            // login_session appears only as "***" when present, so its value is never logged.
            CAppLogPrint.InfoFormat("******************* LOGIN RESULT : result :{0} |uid str:{1} |user name :{2} |nick name :{3} |session:{4} |message:{5}", loginResult.login_result, loginResult.account_uid_str, loginResult.account_user_name,loginResult.account_nick_name,string.IsNullOrEmpty(loginResult.login_session) ? string.Empty : "***", loginResult.login_message);
        }

        public override void PayResult (string result)
        {
            base.PayResult (result);
            // Logs a missing result or description; a missing result stops handling here.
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
                case 0:                    
                    // Both the user id and the order serial must be non-empty; otherwise the break
                    // skips the analytics record and the delivery.
                    string orderId = payResult.order_serial;
                    if(string.IsNullOrEmpty(UserUUID) || string.IsNullOrEmpty(orderId))
                    {
                        CAppLogPrint.ErrorFormat("SDK---> userUUID is null or orderId is null...");
                        break;
                    }
                    // The price is parsed with the invariant culture, so "0.99" gives 0.99 on any
                    // device locale; it is recorded in USD. A price that is not a number throws.
                    StatisticsAnalysisManager.getInstance().Pay (orderId, payResult.product_name, double.Parse (payResult.price, System.Globalization.CultureInfo.InvariantCulture), "USD", "ifun支付", payResult.count);
                    PlayerAttriControl playerAttriControl = ControlManager.GetControl<PlayerAttriControl>();
                    if(playerAttriControl != null)
                    {
                        CAppLogPrint.InfoFormat("SDK---> pritefen sdk pay success... order id :{0} userUUID:{1}", orderId,UserUUID);
                        // This repeats the check above, so SendBuyProduct only runs with both
                        // values set.
                        if(!string.IsNullOrEmpty(orderId) && !string.IsNullOrEmpty(UserUUID))
                        {
                            playerAttriControl.SendBuyProduct (this, payResult);
                        }else
                        {
                            CAppLogPrint.ErrorFormat("SDK---> useruuid 为空或者订单号为空。。。");
                        }
                        
                    }else
                    {
                        CAppLogPrint.ErrorFormat("SDK---> xiaomi sdk :: playerattricontrol is null!!");
                    }
                    
                    break;
                // Codes 1 to 5 and any unknown code are only logged.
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
            // Logged for every code after the switch, including a success that broke out early.
            CAppLogPrint.InfoFormat("******************* PAY RESULT : result :{0} |order:{1} |product id :{2} |product name :{3} |price :{4} |orignal price:{5} |count :{6} |description:{7}", payResult.result,payResult.order_serial,payResult.product_id,payResult.product_name,payResult.price,payResult.orignal_price,payResult.count,payResult.description);            
        }
        
        /// <summary>
        /// Only logs; no return to the login scene happens on logout here.
        /// </summary>
        public override void LogoutResult (string result)
        {
            base.LogoutResult (result);
            CAppLogPrint.InfoFormat("******************* LOGOUT RESULT : result :{0} |message :{1}", logoutResult.logout_result, logoutResult.logout_message);            
        }
        
        /// <summary>
        /// Only logs the exit code and message that the base handler parsed.
        /// </summary>
        public override void ExitResult (string result)
        {
            base.ExitResult (result);                    
            CAppLogPrint.InfoFormat("******************* EXIT RESULT: result :{0}, message:{1}", exitResult.exit_result, exitResult.exit_message);
        }
    }
    
    /// <summary>
    /// Role data payload for Pritefen; adds a stage id to the common upload fields.
    /// </summary>
    public class PritefenUploadInfo : UploadInfoBase
    {
        /// <summary>
        /// Empty until SDKUploadRoleData copies RoleInfo.passStageId into it.
        /// </summary>
        public string pass_stage_id = string.Empty;

        /// <summary>
        /// Every field starts as an empty string, "0" or a fixed placeholder, so each key is
        /// present in the JSON even if SDKUploadRoleData leaves it unset.
        /// </summary>
        public PritefenUploadInfo()
        {
            // Message id 500 marks this payload as Pritefen role data.
            msg_id = 500;
            role_id = string.Empty;
            role_name = string.Empty;
            role_level = "0";
            role_balance = "0";
            role_vip = "0";
            role_userparty = "无";
            server_name = string.Empty;
            server_id = "0";
            role_infostate = "0";
            pass_stage_id = string.Empty;//副本id问题， 如果出现昵称一样，需要通过副本id判断
        }
        
        
        //调用json库
        public virtual string ToJsonString()
        {            
            // The payload comes from this explicit key list, so a new field is not sent until it
            // is added here. msg_id serializes as a JSON number and the rest as strings, for
            // example {"msg_id":500,"role_id":"",...}. SDKUploadRoleData calls this method through
            // a variable of this class's type.
            Dictionary<string, object> jsonString = new Dictionary<string, object>();
            jsonString.Add("msg_id", msg_id);
            jsonString.Add("role_id", role_id);
            jsonString.Add("role_name", role_name);
            jsonString.Add("role_level", role_level);
            jsonString.Add("role_balance", role_balance);
            jsonString.Add("role_vip", role_vip);
            jsonString.Add("role_userparty", role_userparty);
            jsonString.Add("server_name", server_name);
            jsonString.Add("server_id", server_id);
            jsonString.Add("role_infostate", role_infostate);
            jsonString.Add("pass_stage_id", pass_stage_id);
            
            return LitJson.JsonMapper.ToJson(jsonString);
        }
    }
}
