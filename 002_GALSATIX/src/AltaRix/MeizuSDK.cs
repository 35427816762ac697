/*
 * Connects the game to an Android channel SDK. The constructor fetches a Java object from a static
 * Java method, and the pay and login requests become calls on that object. When no object was
 * obtained, as on other platforms, those calls log an error instead. Incoming results arrive as
 * strings at the Result overrides, which call the base handler first and then read the fields it
 * leaves in initResult, loginResult, payResult, logoutResult and exitResult. A successful init
 * starts login, a login result is broadcast as an event, and a successful payment is recorded and
 * forwarded for delivery.
 */
using System;
using LitJson;
using UnityEngine;

namespace AltaRix
{
    /// <summary>
    /// Pay request payload that adds login and signature fields to the common order fields. The
    /// constructor sets every inherited order field to an empty string or "0", so any field that
    /// SDKPay leaves unset is still non-null.
    /// </summary>
    public class MeizuPayInfo : PayInfoBase
    {
        // 登录的openId;
        public string   openId          = string.Empty;
        // 登录产生的token;
        public string   accessToken     = string.Empty;
        // 平台计费下该应用的内部账户id;
        public string   uid             = string.Empty;
        // sign消息体;
        public string   sign            = string.Empty;
        /// <summary>
        /// Like sign, these are filled in SDKPay from the order message under keys of the same
        /// name.
        /// </summary>
        public string   sign_type       = string.Empty;
        public string   create_time     = string.Empty;

        /// <summary>
        /// uid is not reset here and keeps its field initializer until SDKPay sets it to the player
        /// id.
        /// </summary>
        public MeizuPayInfo()
        {
            msg_id = 600;
            order_id        = string.Empty;
            product_id      = string.Empty;
            product_name    = string.Empty;
            price           = "0";
            orignal_price   = "0";
            count           = "0";
            description     = string.Empty;
            openId          = string.Empty;
            accessToken     = string.Empty;
            sign            = string.Empty;
            sign_type       = string.Empty;
            create_time     = string.Empty;
        }
    }

    /// <summary>
    /// Only on Android does the constructor obtain a Java object; elsewhere SDKPay and the SDKLogin
    /// overload that takes login info just log an error.
    /// </summary>
    public class MeizuSDK : PlatformSDK
    {
        public MeizuSDK ()
        {
            if(Application.platform == RuntimePlatform.Android)
            {
                // The string must match the Java class name in the Android build.
                _javaClass = new AndroidJavaClass ("com.welrevio.miracing.meizu.MeizuActivity");
                // Every later _javaObj.Call goes to the object returned here; if it is null, those
                // calls fall through to their error logs.
                _javaObj = _javaClass.CallStatic<AndroidJavaObject> ("CaldeDor");// 获取在UnityPlayer中名为： CaldeDor 的静态对象;
            }
        }

        #region 支付数据
        /// <summary>
        /// Builds the JSON pay request from the order and the recharge table and hands it to the
        /// Java pay method. The product id must be a decimal integer string: "12" looks up recharge
        /// key 12, while "abc" makes int.Parse throw before anything is sent.
        /// </summary>
        public override void SDKPay (OrderInfo orderInfo)
        {
            MeizuPayInfo payInfo = new MeizuPayInfo ();

            PlayerAttriModel user = ModelManager.GetModel<PlayerAttriModel>();
            payInfo.uid = user.m_baseInfo._playerId.ToString ();             // 获取角色id;
                        
            payInfo.order_id = orderInfo.order_id;          
            payInfo.product_id = orderInfo.product_id;
            
            int productId = int.Parse (orderInfo.product_id);
            Table_RechargeData rechargDataInfo = TableInit.Recharge[productId]; 
            
            // The product name sent is the recharge row's mIsoDebug column, not
            // orderInfo.product_name.
            payInfo.product_name = (string)rechargDataInfo.mIsoDebug;
            payInfo.price = orderInfo.price.ToString();
            payInfo.orignal_price = orderInfo.orignal_price.ToString();
            payInfo.count = orderInfo.count.ToString();
            payInfo.description = orderInfo.description;
            
            // The signature fields are copied by key from the order message and are not computed
            // on the client.
            payInfo.sign = orderInfo.mes.GetDataS ("sign");
            payInfo.sign_type = orderInfo.mes.GetDataS ("sign_type");
            payInfo.create_time = orderInfo.mes.GetDataS ("create_time");
            
            string strJsonPayInfo = payInfo.ToJsonString();
            // The whole payload, signature included, is written to the info log.
            CAppLogPrint.InfoFormat ("sdk---> pay param :{0}", strJsonPayInfo);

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
        /// Runs the base upload first, then builds a common UploadInfoBase from the same role and
        /// state and passes it to the single-argument overload, so one role update makes both
        /// calls.
        /// </summary>
        public override void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME) 
        {
            base.SDKUploadRoleData (roleInfo, upload_state);
            UploadInfoBase uploadInfo = new UploadInfoBase();
            uploadInfo.Init(roleInfo, upload_state);
            SDKUploadRoleData(uploadInfo);
        }
        #endregion        

        #region 初始化
        /// <summary>
        /// The loading dialog is opened before the base init starts, so it is already showing while
        /// the SDK initializes.
        /// </summary>
        public override void SDKInit ()
        {
            UIPublicManager.OpenDialogLoading(string.Empty);
            base.SDKInit ();
        }
        #endregion

        #region 登陆
        /// <summary>
        /// This form only defers to the base; InitResult calls this form after a successful init.
        /// </summary>
        public override void SDKLogin ()
        {
            base.SDKLogin ();
        }

        /// <summary>
        /// Records the login-start analytics point with the game's running time, then asks the Java
        /// object to log in. loginInfo is not read.
        /// </summary>
        public override void SDKLogin (LoginInfoBase loginInfo)
        {
            Client.DCRecordInfo (Client.eLoginBefore.elveRix_Start_SDKLoginStart_42, "SDK登陆开始打点", Utils.GetGameRunningTime ());

            if (_javaObj != null)
            {               
                // Unlike Pritefen, Meizu login passes no product list.
                _javaObj.Call (ANDROID_METHOD_LOGIN);                        
            }
            else
            {
                CAppLogPrint.ErrorFormat ("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }
        #endregion
                
        /// <summary>
        /// The base handler fills initResult first. A zero code or the message "success" hides the
        /// bar and then starts login, in that order. The message is compared only when the code is
        /// nonzero, and any other outcome only logs.
        /// </summary>
        public override void InitResult (string result)
        {
            base.InitResult (result);
            //初始化结果		
            CAppLogPrint.InfoFormat ("******************* INIT RESULT: result :{0}, message:{1}", initResult.init_result, initResult.init_message);
            
            if (initResult.init_result == 0 || initResult.init_message.Equals ("success"))
            {
                SDKHidebar ();
                SDKLogin ();
            }
        }
        
        /// <summary>
        /// Only logs the exit code and message that the base handler parsed.
        /// </summary>
        public override void ExitResult (string result)
        {
            base.ExitResult (result);                    
            CAppLogPrint.InfoFormat ("******************* EXIT RESULT: result :{0}, message:{1}", exitResult.exit_result, exitResult.exit_message);
        }

        #region 登陆结果
        public override void LoginResult (string result)
        {
            base.LoginResult (result);
            CAppLogPrint.InfoFormat ("SDK--->  result:{0}", result);
    
            // Logs a missing result or message; a missing result stops handling here.
            if (loginResult == null || loginResult.login_message == null)
            {
                CAppLogPrint.ErrorFormat ("Login result failed...");
            }   
            if (loginResult == null)
            {
                return;
            }
            
            // Android logins are tagged with this channel's source type; every other platform gets
            // None.
            if (Application.platform == RuntimePlatform.Android)
            {
                loginResult.SourceType = eAppChannelSourceType.Meizu;
            }
            else
            {
                loginResult.SourceType = eAppChannelSourceType.None;
            }
            
            // The stored session id is the result's authCode. UserUUID, which the success path of
            // PayResult requires, is not assigned in this class.
            SessionID =   loginResult.authCode;          
            
            CAppLogPrint.InfoFormat ("SDK--->  登陆结果:{0}", loginResult.LoginResult.ToString ());
            // Listeners of EventType_ThirdChannelBroadcast receive the loginResult object itself,
            // tagged as a LogIn broadcast.
            AppChannelBroadcast broadcast = new AppChannelBroadcast ();
            broadcast.BroadcastType = eAppChannelBroadcastType.LogIn;
            broadcast.CallbackData = loginResult;
            EventManager.PostEvent (eEventDefine.EventType_ThirdChannelBroadcast, broadcast);            
            // login_session appears in the log only as "***" when it is present, so its value is
            // never written out.
            CAppLogPrint.InfoFormat ("******************* LOGIN RESULT : result :{0} |uid str:{1} |user name :{2} |nick name :{3} |session:{4} |message:{5}", loginResult.login_result, loginResult.account_uid_str, loginResult.account_user_name, loginResult.account_nick_name, string.IsNullOrEmpty (loginResult.login_session) ? string.Empty : "***", loginResult.login_message);
        }
        #endregion
        
        /// <summary>
        /// Adds nothing to the base handling.
        /// </summary>
        public override void LoginExtraResult (LoginExtraInfoBase value)
        {
            base.LoginExtraResult (value);

        }

        #region 注销结果
        //注销回调
        public override void LogoutResult (string result)
        {
            base.LogoutResult (result);
            CAppLogPrint.InfoFormat ("******************* LOGOUT RESULT : result :{0} |message :{1}", logoutResult.logout_result, logoutResult.logout_message);
            
            // Returns to the login scene on every logout callback, whatever logout_result holds.
            ToLoginScene();
        }        
        #endregion

        #region 支付结果
        /// <summary>
        /// The base handler fills payResult first. Code 0 is the only case that records and
        /// delivers a purchase.
        /// </summary>
        public override void PayResult (string result)
        {
            base.PayResult (result);
            if (payResult == null || payResult.description == null)
            {
                CAppLogPrint.ErrorFormat ("pay result failed...");
            }
            if (payResult == null)
            {
                return;
            }
            
            switch (payResult.result)
            {
            case 0:
                
                // Success needs both a user id and the order serial. If either is empty, the break
                // skips both the analytics record and the delivery request.
                string orderId = payResult.order_serial;
                if (string.IsNullOrEmpty (UserUUID) || string.IsNullOrEmpty (orderId))
                {
                    CAppLogPrint.ErrorFormat ("SDK---> userUUID is null or orderId is null...");
                    break;
                }
                // The price is parsed with the invariant culture, so "6.00" gives 6.0 on any
                // device locale; it is recorded in CNY. A price that is not a number throws here.
                StatisticsAnalysisManager.getInstance ().Pay (orderId, payResult.product_name, double.Parse (payResult.price, System.Globalization.CultureInfo.InvariantCulture), "CNY", "魅族支付", payResult.count);
                PlayerAttriControl playerAttriControl = ControlManager.GetControl<PlayerAttriControl> ();
                if (playerAttriControl != null)
                {
                    CAppLogPrint.InfoFormat ("SDK---> sdk pay success... order id :{0} userUUID:{1}", orderId, UserUUID);
                    // This repeats the check above, so SendBuyProduct is reached only when both
                    // values are set.
                    if (!string.IsNullOrEmpty (orderId) && !string.IsNullOrEmpty (UserUUID) )
                    {
                        playerAttriControl.SendBuyProduct (this, payResult);
                    }
                    else
                    {
                        CAppLogPrint.ErrorFormat ("SDK---> useruuid 为空或者订单号为空。。。");
                    }
                    
                }
                else
                {
                    CAppLogPrint.ErrorFormat ("SDK---> sdk :: playerattricontrol is null!!");
                }
                
                break;
            // Codes 1 to 5 and any unknown code are only logged; nothing is recorded or delivered.
            case 1:
                CAppLogPrint.ErrorFormat ("SDK---> pay failed ");
                break;
            case 2:
                CAppLogPrint.ErrorFormat ("SDK---> pay cancel ");
                break;
            case 3:
                
                CAppLogPrint.ErrorFormat ("SDK---> pay executed ");
                break;
            case 4:
                CAppLogPrint.ErrorFormat ("SDK---> pay repeat ");
                break;
            case 5:
                
                CAppLogPrint.ErrorFormat ("SDK---> pay not login ");
                break;
            default:
                
                CAppLogPrint.ErrorFormat ("SDK---> pay failed , default ");
                break;
            }
            // The summary line is logged for every code, including a success that broke out early.
            CAppLogPrint.InfoFormat ("******************* PAY RESULT : result :{0} |order:{1} |product id :{2} |product name :{3} |price :{4} |orignal price:{5} |count :{6} |description:{7}", payResult.result, payResult.order_serial, payResult.product_id, payResult.product_name, payResult.price, payResult.orignal_price, payResult.count, payResult.description);            
        }
        #endregion
    }
}
