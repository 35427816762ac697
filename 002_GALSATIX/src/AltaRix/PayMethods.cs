/*
 * Platform SDK classes that forward game requests to an Android Java activity and handle its
 * callbacks, plus the per-channel login and pay payload types. On Android only, each SDK
 * constructor binds _javaClass to an activity class and fetches _javaObj through that class's
 * static PuppetsActivityInstance. On other platforms neither is assigned here, and LenovoSDK's
 * calls that need _javaObj log an error when it is null. LenovoSDK relies on an order of
 * callbacks. LoginExtraResult must store the open id and access token before SDKPay can run, and
 * InitResult starts login itself on success. LoginResult posts the result as an event, and
 * PayResult passes successful payments to StatisticsAnalysisManager and
 * PlayerAttriControl.SendBuyProduct.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AltaRix {

    /// <summary>
    /// Binds to the ToolssActivity Java class on Android and takes its instance from the
    /// PuppetsActivityInstance static.
    /// </summary>
    public class Puppets : PlatformSDK
    {
        public Puppets() 
        {
            // AndroidJavaClass only works on Android, so on other platforms the Java handles are
            // not set here and stay as the base leaves them.
            if (Application.platform == RuntimePlatform.Android)
            {
                _javaClass = new AndroidJavaClass("com.cyrivo.testtoolss.ToolssActivity");
                _javaObj = _javaClass.CallStatic<AndroidJavaObject>("PuppetsActivityInstance");
            }
        }

        public override void SDKPay(OrderInfo orderInfo)
        {

        }   
    }

    /// <summary>
    /// Same binding as Puppets, but against GameActivity, still fetching the instance through the
    /// PuppetsActivityInstance static.
    /// </summary>
    public class UnityPlayerSDK : PlatformSDK
    {
        public UnityPlayerSDK()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                _javaClass = new AndroidJavaClass("com.cyrivo.game.GameActivity");
                _javaObj = _javaClass.CallStatic<AndroidJavaObject>("PuppetsActivityInstance");
            }
        }

        public override void SDKPay(OrderInfo orderInfo)
        {

        }
    }

    #region Lenovo
    /// <summary>
    /// 登录信息
    /// </summary>
    public class LenovoLoginExtraInfo : LoginExtraInfoBase
    {
        /// <summary>
        /// Filled when LenovoSDK.LoginExtraResult runs. SDKPay refuses to run unless accessToken is
        /// set to something other than an empty string.
        /// </summary>
        public string openId;
        public string accessToken;

        public LenovoLoginExtraInfo() { }
    }

    /// <summary>
    /// 充值信息
    /// </summary>
    public class LenovoPayInfo : PayInfoBase
    {
        /// <summary>
        /// These three public fields are picked up by the inherited reflective ToJsonString, so
        /// they reach the JSON as openId, accessToken and uid with no override.
        /// </summary>
        public string openId = string.Empty;
        public string accessToken = string.Empty;
        public string uid = string.Empty;

        /// <summary>
        /// Repeats the base constructor's defaults for the pay fields. uid is not reset here and
        /// keeps its initializer value.
        /// </summary>
        public LenovoPayInfo()
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_Pay;  //马甲包的Sdk传回String

            order_id = string.Empty;//玩家发送的tunnel
            product_id = string.Empty;//pandora产品物品的id
            product_name = string.Empty;//物品名字
            price = "0";//实际支付人民币。单位：元  价格在MI sdk payinfo中作为参数传入
            orignal_price = "0";//原本的价格。单位：元
            count = "0";//购买数量默认为1

            description = string.Empty;//描述

            openId = string.Empty;
            accessToken = string.Empty;
        }
    }


    public class LenovoSDK : PlatformSDK
    {
        /// <summary>
        /// Set only by LoginExtraResult. It is null until that callback arrives, and SDKPay returns
        /// early while it is null.
        /// </summary>
        LenovoLoginExtraInfo loginExtinfo;

        public LenovoSDK()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                _javaClass = new AndroidJavaClass("com.welrevio.miracing.lenovo.LenovoActivity");
                _javaObj = _javaClass.CallStatic<AndroidJavaObject>("PuppetsActivityInstance");
            }
            IsShowLogo2 = false;
        }

        public override void SDKPay(OrderInfo orderInfo)
        {
            // Paying needs the open id and token from LoginExtraResult. Without them the method
            // logs and returns without calling Java.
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
            LenovoPayInfo payInfo = new LenovoPayInfo();

            PlayerAttriModel attrModel = ModelManager.GetModel<PlayerAttriModel>();
            // uid is the in-game player id from PlayerAttriModel, not the channel open id.
            payInfo.uid = attrModel.m_baseInfo._playerId.ToString();
            payInfo.openId = loginExtinfo.openId;
            payInfo.accessToken = loginExtinfo.accessToken;
            payInfo.order_id = orderInfo.order_id;   //tunnel
            payInfo.product_id = orderInfo.product_id;
            // product_id must be a decimal integer string, because int.Parse throws on anything
            // else. For example, "1001" gives 1001, which then indexes TableInit.Recharge.
            int t_product_id = int.Parse(orderInfo.product_id);
            Table_RechargeData rechargeData = TableInit.Recharge[t_product_id];
            // point_id and product_name both come from the recharge table row, so
            // orderInfo.product_name is never read.
            payInfo.point_id = rechargeData.lianXiang.ToString();	//计费点
            payInfo.product_name = (string)rechargeData.mIsoDebug;
            // The float is formatted by ToString in the current culture. For example, a price of
            // 6f becomes "6", not "6.00".
            payInfo.price = orderInfo.price.ToString();    //实际支付人民币。单位：元
            payInfo.orignal_price = orderInfo.orignal_price.ToString();    //原有的价格。单位：元
            payInfo.count = orderInfo.count.ToString();
            payInfo.description = orderInfo.description;

            // Uses PayInfoBase.ToJsonString, so the role fields are refilled from the player model
            // at this point and the three Lenovo fields are added by reflection.
            string d = payInfo.ToJsonString();
            // Only the order id is logged, so the access token in d does not reach the log.
            CAppLogPrint.InfoFormat("sdk---> pay param :{0}", payInfo.order_id);
            if (_javaObj != null)
            {
                // The JSON goes as the single string argument of the Java method named by
                // ANDROID_METHOD_PAY.
                _javaObj.Call(ANDROID_METHOD_PAY, d);
            }
            else
            {
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
            }
        }

        /// <summary>
        /// Runs the base version first, then copies roleInfo and upload_state into a new
        /// UploadInfoBase. It hands that object to the overload that takes an UploadInfoBase.
        /// </summary>
        public override void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME)
        {
            base.SDKUploadRoleData(roleInfo, upload_state);
            UploadInfoBase uploadInfo = new UploadInfoBase();
            uploadInfo.Init(roleInfo, upload_state);
            SDKUploadRoleData(uploadInfo);
        }

        public override void SDKInit()
        {
            // The loading dialog opens with empty text before the base init runs.
            UIPublicManager.OpenDialogLoading(string.Empty);
            base.SDKInit();
        }

        public override void SDKLogin()
        {
            base.SDKLogin();
        }

        /// <summary>
        /// Records a login-start point with the running game time, then calls the Java login method
        /// with no arguments.
        /// </summary>
        public override void SDKLogin(LoginInfoBase loginInfo)
        {
            //登陆开始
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

        public override void InitResult(string result)
        {
            // initResult is read only after base.InitResult has run on the raw result string.
            base.InitResult(result);

            CAppLogPrint.InfoFormat("******************* INIT RESULT: result :{0}, message:{1}",
                    initResult.init_result,
                    initResult.init_message);

            // Either test is enough. A result of 0 succeeds whatever the message, and a message of
            // exactly "success" succeeds whatever the code. Because || short-circuits,
            // init_message is read only when init_result is not 0.
            if (initResult.init_result == 0 || initResult.init_message.Equals("success"))
            {
                // On success the bar is hidden and login starts at once, so login follows init
                // with no further call.
                SDKHidebar();
                SDKLogin();
            }
        }

        public override void ExitResult(string result)
        {
            base.ExitResult(result);
            CAppLogPrint.InfoFormat("******************* EXIT RESULT: result :{0}, message:{1}",
                    exitResult.exit_result,
                    exitResult.exit_message);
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

            #region 登陆渠道来源
            // SourceType is set after the base handling: Lenovo on Android, None on any other
            // platform.
            if (Application.platform == RuntimePlatform.Android)
            {
                loginResult.SourceType = eAppChannelSourceType.Lenovo;
            }
            else
            {
                loginResult.SourceType = eAppChannelSourceType.None;
            }
            // Only whether authCode is present is logged: "***" when it is set, and empty
            // otherwise.
            CAppLogPrint.InfoFormat("authCode{0}", string.IsNullOrEmpty(loginResult.authCode) ? string.Empty : "***");
            #endregion

            CAppLogPrint.InfoFormat("SDK--->  登陆结果:{0}", loginResult.LoginResult.ToString());

            // The login result object itself travels as CallbackData, so listeners of
            // EventType_ThirdChannelBroadcast see the SourceType just set.
            AppChannelBroadcast appChannelBroadcast = new AppChannelBroadcast()
            {
                BroadcastType = eAppChannelBroadcastType.LogIn,
                CallbackData = loginResult
            };

            EventManager.PostEvent(eEventDefine.EventType_ThirdChannelBroadcast, appChannelBroadcast);

            // login_session is masked the same way as authCode, while the ids and names are
            // printed in full.
            CAppLogPrint.InfoFormat("******************* LOGIN RESULT : result :{0} |uid str:{1} |user name :{2} |nick name :{3} |session:{4} |message:{5}",
                    loginResult.login_result,
                    loginResult.account_uid_str,
                    loginResult.account_user_name,
                    loginResult.account_nick_name,
                    string.IsNullOrEmpty(loginResult.login_session) ? string.Empty : "***",
                    loginResult.login_message);
        }

        public override void LoginExtraResult(LoginExtraInfoBase value)
        {
            base.LoginExtraResult(value);
            // Stores the extra info for SDKPay. A value of any other LoginExtraInfoBase subtype
            // becomes null through the as cast.
            loginExtinfo = value as LenovoLoginExtraInfo;
            // The access token is masked in the log, while the open id is printed in full.
            CAppLogPrint.InfoFormat("******************* LoginExtraResult : openId :{0} |accessToken:{1}",
                loginExtinfo.openId,
                string.IsNullOrEmpty(loginExtinfo.accessToken) ? string.Empty : "***");
        }

        /// <summary>
        /// After the base handling and a log line, every logout result, whatever its code, sends
        /// the game back to the login scene.
        /// </summary>
        public override void LogoutResult(string result)
        {

            base.LogoutResult(result);

            CAppLogPrint.InfoFormat("******************* LOGOUT RESULT : result :{0} |message :{1}",
                    logoutResult.logout_result,
                    logoutResult.logout_message);

            //登出回到登陆界面
            ToLoginScene();
        }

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

            // Only Pay_Success has side effects. Every other code, including unknown ones that
            // reach default, just logs an error.
            switch (payResult.result)
            {
                case (int)eAppPayResult.Pay_Success:
                    // order_serial is the order id used for both the analytics call and
                    // SendBuyProduct.
                    string orderId = payResult.order_serial;
                    // Both the logged-in UserUUID and an order id are required. If either is
                    // missing, the payment is only logged, not reported.
                    if (string.IsNullOrEmpty(UserUUID) || string.IsNullOrEmpty(orderId))
                    {
                        CAppLogPrint.ErrorFormat("SDK---> userUUID is null or orderId is null...");
                    }
                    else
                    {
                        // price must parse as a double, e.g. "6" or "6.00" both give 6.0. A
                        // non-numeric price throws here, before SendBuyProduct is reached.
                        StatisticsAnalysisManager.getInstance().Pay(
                            orderId,
                            payResult.product_name,
                            double.Parse(payResult.price),
                            "CNY",
                            "联想支付",
                            payResult.count);
                        // SendBuyProduct receives this SDK and the whole payResult, and it runs
                        // only when a PlayerAttriControl is registered.
                        PlayerAttriControl attriCtrl = ControlManager.GetControl<PlayerAttriControl>();
                        if (attriCtrl != null)
                        {
                            CAppLogPrint.InfoFormat("SDK---> sdk pay success... order id :{0} userUUID:{1}", orderId, UserUUID);
                            if (!string.IsNullOrEmpty(orderId) && !string.IsNullOrEmpty(UserUUID))
                            {
                                attriCtrl.SendBuyProduct(this, payResult);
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
                case (int)eAppPayResult.Pay_Failed:
                    CAppLogPrint.ErrorFormat("SDK---> pay failed ");
                    break;
                case (int)eAppPayResult.Pay_Cancel:
                    CAppLogPrint.ErrorFormat("SDK---> pay cancel ");
                    break;
                case (int)eAppPayResult.Pay_Executed:
                    CAppLogPrint.ErrorFormat("SDK---> pay executed ");
                    break;
                case (int)eAppPayResult.Pay_Repeat:
                    CAppLogPrint.ErrorFormat("SDK---> pay repeat ");
                    break;
                case (int)eAppPayResult.Pay_Notlogin:
                    CAppLogPrint.ErrorFormat("SDK---> pay not login ");
                    break;
                default:
                    CAppLogPrint.ErrorFormat("SDK---> pay failed , default ");
                    break;
            }

            // This summary is logged for every result code, success or not, once the switch has
            // finished.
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
    }//end LenovoSDK
    #endregion

    #region 4399
    /// <summary>
    /// 登陆信息
    /// </summary>
    public class M4399LoginInfo : LoginInfoBase
    {
        public M4399LoginInfo()
        {
        }
    }

    /// <summary>
    /// 4399充值
    /// </summary>
    public class M4399PayInfo : PayInfoBase
    {
        /// <summary>
        /// Sets only the role defaults. The other fields keep the values from PayInfoBase's
        /// constructor, which runs first.
        /// </summary>
        public M4399PayInfo() 
        {
            role_balance = "0";//角色当前货币余额
            role_vip = string.Empty;//角色当前vip级别
            role_level = "0";//角色等级
            role_userparty = string.Empty;//角色所属工会
            role_name = string.Empty;
            role_id = string.Empty;//uuid
            role_servername = string.Empty;
            role_serverid = "0";

            extInfo = string.Empty;
        }

        /// <summary>
        /// Same reflective serialization as the base, but without refilling the role fields from
        /// the player model. Role values set by the caller are sent as they are, and extInfo is not
        /// cleared.
        /// </summary>
        public override string ToJsonString() 
        {
            Dictionary<string, object> PayInfo = new Dictionary<string, object>();
            var type = this.GetType();
            System.Reflection.FieldInfo[] infos = type.GetFields();

            if (infos != null)
            {
                for (int i = 0; i < infos.Length; ++i)
                {
                    PayInfo[infos[i].Name] = infos[i].GetValue(this);
                }
            }

            return LitJson.JsonMapper.ToJson(PayInfo);
        }
    }

    #endregion
}
