/*
 * Connects the game to the channel's Android SDK. The constructor gets a Java object from a static
 * call, and the SDK* methods turn pay and role data into JSON and pass it to that object by method
 * name. Results come back through the *Result overrides; each first calls the base handler and
 * then reads its matching result field. A successful init hides the bar and starts login. A login
 * stores the session and user id and broadcasts a channel event, a logout returns to the login
 * scene, and a paid order is counted for statistics and sent on through PlayerAttriControl once
 * LoginResult has set UserUUID.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
namespace AltaRix {
    /// <summary>
    /// Oppo login needs nothing beyond the base login info.
    /// </summary>
    public class OppoLoginInfo : LoginInfoBase {
    }

    ///<summary>
    /// 支付信息
    /// 1  订单号
    /// 2  商品（计费点或道具ID）
    /// 3  商品名称 (可不传)
    /// 4  商品价格（单位为分） 
    /// 5  游戏币数量落地保存支付结果
    /// 6  角色名称（Important) 
    /// 7  角色等级（Important) 
    ///</summary>     
    public class OppoPayInfo : PayInfoBase
    {
        /// <summary>
        /// sdk生成的订单号，255 长度限
        /// </summary>
        public string transNo = string.Empty;

        /// <summary>
        /// Role fields start as "0" or empty, so any field left unset still appears in the JSON.
        /// </summary>
        public OppoPayInfo()
        {
            role_balance = "0";
            role_vip = string.Empty;
            role_level = "0";
            role_userparty = string.Empty;
            role_name = string.Empty;
            role_id = string.Empty;
            role_servername = string.Empty;
            role_serverid = "0";
            extInfo = string.Empty;
            transNo = string.Empty;     
        }
        
        /// <summary>
        /// Every public field, inherited ones included, is written under its own field name, so
        /// adding a public field changes the payload.
        /// </summary>
        public override string ToJsonString()
        {          
            // Values go in as object, so LitJson writes each one by its runtime type. The fields
            // this class sets are all strings, so role_level comes out as "0" in quotes, not as
            // the number 0.
            Dictionary<string, object> jsonString = new Dictionary<string, object>();
            Type infoType = GetType();
            // GetFields with no binding flags returns the public fields only, both instance and
            // static; private and protected fields never reach the payload.
            System.Reflection.FieldInfo[] fieldInfos =  infoType.GetFields();
            if(fieldInfos != null)
            {
                for(int i = 0; i < fieldInfos.Length; ++i)
                {
                    // Assigning by indexer instead of Add means a repeated field name overwrites
                    // the earlier one and does not throw.
                    jsonString[fieldInfos[i].Name] = fieldInfos[i].GetValue(this);
                }
            }
            return LitJson.JsonMapper.ToJson(jsonString);
        }
    }

    public class OppoSDK : PlatformSDK
    {
        public OppoSDK():base()
        {
            // On any other platform this constructor leaves _javaClass and _javaObj as the base
            // constructor left them and does not touch ISDefinedExit. Pay, upload and login check
            // _javaObj before every call.
            if(Application.platform == RuntimePlatform.Android)
            {
                _javaClass = new AndroidJavaClass ("com.welrevio.miracing.nearme.gamecenter.OppoActivity");
                // The returned object is the one every later Call goes through. If it comes back
                // null, pay, role upload and login only log an error and nothing reaches the SDK.
                _javaObj = _javaClass.CallStatic<AndroidJavaObject> ("CaldeDor");
                // Marks Oppo as a channel that handles its own exit.
                ISDefinedExit = true;
            }
        }
        
        #region 支付数据
        /// <summary>
        /// Copies the order, fills the role fields from the player's data, then makes one Java call
        /// with the JSON. The outcome arrives later through PayResult, not as a return value.
        /// </summary>
        public override void SDKPay (OrderInfo orderInfo)
        {
            OppoPayInfo payInfo = new OppoPayInfo ();
            payInfo.order_id = orderInfo.order_id;          
            payInfo.product_id = orderInfo.product_id;
            payInfo.product_name = Utils.TrimColor (Utils.ToLanguage (orderInfo.product_name));
            payInfo.price = orderInfo.price.ToString ();
            payInfo.orignal_price = orderInfo.orignal_price.ToString ();
            payInfo.count = orderInfo.count.ToString ();
            payInfo.description = Utils.TrimColor (Utils.ToLanguage (orderInfo.description));
            
            // GetModel is used without a null check, so the player model must exist before any
            // purchase starts.
            PlayerAttriModel user = ModelManager.GetModel<PlayerAttriModel> ();        
            // The diamond amount replaces the "0" that the OppoPayInfo constructor put in
            // role_balance.
            payInfo.role_balance = user.GetMoney (EEconomic_Type.EconomicType_Diamond).ToString ();
            payInfo.role_vip = user.m_baseInfo._vipLevel.ToString ();
            payInfo.role_level = user.m_baseInfo._PlayerGrade.ToString ();
            payInfo.role_userparty = "无公会";
            payInfo.role_name = user.m_baseInfo._playerName;
            payInfo.role_id = user.m_baseInfo._playerId.ToString ();
            // The server name and id are fixed values, not taken from the player.
            payInfo.role_servername = "北方大区";
            payInfo.role_serverid = "1";  
            payInfo.extInfo = string.Empty;      
            
            // Price is sent as the order value; the pay result below divides the price by 100,
            // which treats it as cents.
            string strJsonPayInfo = payInfo.ToJsonString ();
            CAppLogPrint.InfoFormat ("SDK________________________>Oppo pay param : {0} ", strJsonPayInfo);
            
            // Without the Java object the payment is never started, so no PayResult follows from
            // this call.
            if (_javaObj != null)
            {              
                _javaObj.Call (ANDROID_METHOD_PAY, strJsonPayInfo);                        
            }
            else
            {
                CAppLogPrint.ErrorFormat ("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }           
        }
        #endregion
        
        #region 上传角色信息
        /// <summary>
        /// The base upload at the next line runs before this class's own upload. When callers leave
        /// out upload_state it is the login-game state.
        /// </summary>
        public override void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME) 
        {
            base.SDKUploadRoleData (roleInfo, upload_state);

            OppoUploadInfo uploadInfo = new OppoUploadInfo ();
            uploadInfo.Init(roleInfo, upload_state);

            string jsonUploadRoleInfo = uploadInfo.ToJsonString ();
            CAppLogPrint.InfoFormat ("Login__ SDKUploadRoleData:{0}", jsonUploadRoleInfo.ToString());
            if (_javaObj != null)
            {               
                _javaObj.Call (ANDROID_METHOD_UPLOADDATA, jsonUploadRoleInfo);                        
            }
            else
            {
                CAppLogPrint.ErrorFormat ("SDK---> 没有找到对应的 AndroidJavaObject!");
            }
        }
        
        #endregion

        #region 初始化
        /// <summary>
        /// The loading dialog opens before base.SDKInit runs; nothing in this class closes it.
        /// </summary>
        public override void SDKInit ()
        {
            UIPublicManager.OpenDialogLoading(string.Empty);
            base.SDKInit ();
        }
        #endregion
        
        #region 登陆
        public override void SDKLogin ()
        {
            UIPublicManager.OpenDialogLoading(string.Empty);
            // This overload shows the loading dialog, then goes through the base class.
            base.SDKLogin();
        }

        /// <summary>
        /// loginInfo is not passed on: the Java login method is called with no arguments, and the
        /// outcome comes back through LoginResult.
        /// </summary>
        public override void SDKLogin (LoginInfoBase loginInfo)
        {
            UIPublicManager.OpenDialogLoading(string.Empty);
            Client.DCRecordInfo (Client.eLoginBefore.elveRix_Start_SDKLoginStart_42, "SDK登陆开始打点", Utils.GetGameRunningTime ());
            if (_javaObj != null)
            {               
                _javaObj.Call (ANDROID_METHOD_LOGIN);                        			
            }else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }          
        }
        #endregion
        
        public override void InitResult (string result)
        {
            base.InitResult (result);
            //初始化结果		
            CAppLogPrint.InfoFormat("******************* INIT RESULT: result :{0}, message:{1}", initResult.init_result, initResult.init_message);
            
            // As with the other channels, failure is silent: no login and no message.
            if (initResult.init_result == 0 || initResult.init_message.Equals ("success"))
            {
                // Either a result of 0 or the message "success" is enough. For example, result 1
                // with message "success" still leads to login. SDKLogin() here is the
                // parameterless overload.
                SDKHidebar();
                SDKLogin();
            }
        }
        
        /// <summary>
        /// Only logs the exit result; nothing else happens on exit in this class.
        /// </summary>
        public override void ExitResult (string result)
        {
            base.ExitResult (result);            
            CAppLogPrint.InfoFormat("******************* EXIT RESULT: result :{0}, message:{1}", exitResult.exit_result, exitResult.exit_message);
        }

        #region 登陆结果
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
            
            // Only an Android run is tagged with the channel source; any other platform gets None.
            // The tag is set before the broadcast, so listeners see it.
            if(Application.platform == RuntimePlatform.Android)
            {
                loginResult.SourceType = eAppChannelSourceType.Oppo;
            }
            else
            {
                loginResult.SourceType = eAppChannelSourceType.None;
            }
            
            // Both values are set before the event is posted. PayResult then needs a non-empty
            // UserUUID before it will send any order.
            SessionID = loginResult.login_session;
            UserUUID = loginResult.account_uid_str;
            
            CAppLogPrint.InfoFormat("SDK--->  Oppo登陆结果:{0}", loginResult.LoginResult.ToString());
            AppChannelBroadcast broadcast = new AppChannelBroadcast ();
            broadcast.BroadcastType = eAppChannelBroadcastType.LogIn;
            broadcast.CallbackData = loginResult;
            EventManager.PostEvent (eEventDefine.EventType_ThirdChannelBroadcast, broadcast);            
            // The session token is logged as "***" when present and as empty otherwise, so its
            // value is never written to the log.
            CAppLogPrint.InfoFormat("******************* LOGIN RESULT : result :{0} |uid str:{1} |user name :{2} |nick name :{3} |session:{4} |message:{5}", loginResult.login_result, loginResult.account_uid_str, loginResult.account_user_name,loginResult.account_nick_name,string.IsNullOrEmpty(loginResult.login_session) ? string.Empty : "***", loginResult.login_message);
        }
        #endregion

        #region 注销结果
        //注销回调
        public override void LogoutResult (string result)
        {
            base.LogoutResult (result);
            CAppLogPrint.InfoFormat("******************* LOGOUT RESULT : result :{0} |message :{1}", logoutResult.logout_result, logoutResult.logout_message);
            
            // Goes to the login scene unless the code is 1 with a message other than "success"; a
            // null message with code 1 throws here.
            if(logoutResult.logout_result != 1 || logoutResult.logout_message.Equals("success"))//如果失败了，可以再调一次注销，这个需要根据扣点来进行操作；
            {
                ToLoginScene();
            }
        }        
        #endregion

        #region 支付结果
        /// <summary>
        /// Only result 0 does anything beyond logging: it counts the payment for statistics and
        /// asks PlayerAttriControl to send the purchase. Every path past the null check, the early
        /// break included, ends with the summary log below.
        /// </summary>
        public override void PayResult (string result)
        {
            base.PayResult (result);
            if (payResult == null || payResult.description == null)
            {
                CAppLogPrint.ErrorFormat("pay result failed...");
            }            
            if (payResult == null)
            {
                return;
            }
            // Codes 1 to 5 and any other value are only logged as errors; none of them retries or
            // reopens the payment.
            switch (payResult.result)
            {
                case 0:                    
                    // The SDK's order_serial, not the game's order_id, is the order id used for
                    // statistics and the purchase.
                    string orderId = payResult.order_serial;
                    // With either value empty nothing is counted or sent. For example, an empty
                    // order_serial breaks out here, before the statistics call.
                    if(string.IsNullOrEmpty(UserUUID) || string.IsNullOrEmpty(orderId))
                    {
                        CAppLogPrint.ErrorFormat("SDK---> userUUID is null or orderId is null...");
                        break;
                    }

                    // The SDK price is in cents, so 600 is reported as 6.00 CNY.
                    StatisticsAnalysisManager.getInstance ().Pay (orderId, payResult.product_name, double.Parse (payResult.price)/100, "CNY", "oppo支付", payResult.count);
                    // The statistics call above has already run whatever this lookup returns. A
                    // null control is logged and the purchase is not sent.
                    PlayerAttriControl playerAttriControl = ControlManager.GetControl<PlayerAttriControl>();
                    if(playerAttriControl != null)
                    {
                        CAppLogPrint.InfoFormat("SDK--->  Oppo sdk pay success... order id :{0} userUUID:{1}", orderId,UserUUID);
                        if(!string.IsNullOrEmpty(orderId) && !string.IsNullOrEmpty(UserUUID))
                        {
                            playerAttriControl.SendBuyProduct (this, payResult);
                        }
                        else
                        {
                            CAppLogPrint.ErrorFormat("SDK---> useruuid 为空或者订单号为空。。。");
                        }
                        
                    }
                    else
                    {
                        CAppLogPrint.ErrorFormat("SDK---> Oppo sdk :: playerattricontrol is null!!");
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
            // The built string is then used as a format pattern; braces in the product name or
            // description would make that call fail.
            string strPayInfo = string.Format("******************* PAY RESULT : result :{0} |order:{1} |\nproduct id :{2} |\nproduct name :{3} |price :{4} \n|orignal price:{5} |count :{6} |description:{7}",
                                  payResult.result, payResult.order_serial, payResult.product_id, payResult.product_name, 
                                  payResult.price, payResult.orignal_price, payResult.count, payResult.description);

            CAppLogPrint.InfoFormat(strPayInfo);
        }
        #endregion
    }
    
    /// <summary>
    /// Uses the common upload fields only.
    /// </summary>
    public class OppoUploadInfo : UploadInfoBase
    {
       
    }
}
