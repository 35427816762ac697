/*
 * Connects the game to an Android Java activity for init, login, pay and role-data upload. On
 * Android, the constructor looks up the activity object. Requests are serialized to JSON and sent
 * with Call, and results come back as strings passed to the base handlers; these overrides then
 * read the inherited initResult, loginResult, logoutResult and payResult fields. LoginExtraResult
 * stores the extra login info, and both SDKPay and SDKUploadRoleData return early until it holds a
 * uid, so that info must arrive before either can send anything. A successful pay result is passed
 * on to PlayerAttriControl.
 */
using UnityEngine;
using LitJson;
using AltaRix;

namespace AltaRix
{
    public class XiGuaSDK : PlatformSDK
    {
        /// <summary>
        /// Set only by LoginExtraResult; it stays null until then, or when the value passed is not
        /// a XiGuaLoginExtraInfo.
        /// </summary>
        private XiGuaLoginExtraInfo loginExtinfo;
        public XiGuaSDK()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                _javaClass = new AndroidJavaClass("com.welrevio.miracing.XiGuaActivity");
                // Every later Call in this class goes to the activity object returned here.
                _javaObj = _javaClass.CallStatic<AndroidJavaObject>("PuppetsActivityInstance");
            }
        }

        /// <summary>
        /// Opens a loading dialog with empty text before the base init runs.
        /// </summary>
        public override void SDKInit() {
            CAppLogPrint.InfoFormat ("XiGuaSDK---> 初始化SDK");
            UIPublicManager.OpenDialogLoading (string.Empty);
            base.SDKInit ();
        }

        /// <summary>
        /// This override and the ones that follow up to SDKPay only forward to PlatformSDK and add
        /// nothing of their own.
        /// </summary>
        public override void SDKExit() {
            base.SDKExit ();
        }

        public override void SDKLogin() {
            base.SDKLogin ();
        }

        public override void SDKLogin(LoginInfoBase loginInfo) {
            base.SDKLogin (loginInfo);
        }

        public override void SDKLogout() {
            base.SDKLogout ();
        }

        public override void SDKShowbar() {
            base.SDKShowbar ();
        }

        public override void SDKHidebar() {
            base.SDKHidebar ();
        }

        /// <summary>
        /// Builds a XiGuaPayInfo from the recharge table row chosen by orderInfo.product_id, the
        /// player's attributes and the current game channel, then sends it as JSON through
        /// ANDROID_METHOD_PAY.
        /// </summary>
        public override void SDKPay(OrderInfo orderInfo) {
            if (loginExtinfo == null)
            {
                CAppLogPrint.InfoFormat("******************* loginExtinfo is null");
                return;
            }

            // Pay needs the uid from the extra login info; while it is empty, nothing is sent.
            if (loginExtinfo.uid == string.Empty)
            {
                CAppLogPrint.InfoFormat("uid is null");
                return;
            }

            var payInfo = new XiGuaPayInfo();
            var playAttr = ModelManager.GetModel<PlayerAttriModel>();
            // int.Parse throws when product_id is not an integer; a product_id of "6" looks up key
            // 6 in TableInit.Recharge.
            int tableId = int.Parse(orderInfo.product_id);

            var recharge_data = TableInit.Recharge[tableId];

            payInfo.uid = loginExtinfo.uid;
            payInfo.productId = recharge_data.mTableID.ToString();
            payInfo.productName = recharge_data.mIsoDebug;
            payInfo.productDesc = recharge_data.mIsoDebug;

            // Language keys are built from the recharge type's enum name; for example, type
            // Package gives the keys Pay_Unit_Package and Pay_Quantity_Package.
            var unitStr = "Pay_Unit_" + recharge_data.mType.ToString();
            var quantityStr = "Pay_Quantity_" + recharge_data.mType.ToString();
            // A Package takes its quantity from the row's diamond count; every other type reads
            // its quantity from the localized Pay_Quantity_ text.
            if (recharge_data.mType == eRechargeType.Package)
            {
                payInfo.productUnit = Language.ValueForKey(unitStr);
                payInfo.productQuantity = recharge_data.mDiamond.ToString();
            }
            else
            {
                payInfo.productUnit = Language.ValueForKey(unitStr);
                payInfo.productQuantity = Language.ValueForKey(quantityStr);
            }

            CAppLogPrint.InfoFormat("SDK---> 支付参数: unitStr:{0}, quantityStr:{1}, productUnit:{2}, productQuantity:{3}", unitStr, quantityStr, payInfo.productUnit, payInfo.productQuantity);

            // Both amounts come from mRMB, so the original price and the paid price sent are
            // always equal.
            payInfo.totalAmount = recharge_data.mRMB.ToString();
            payInfo.payAmount = recharge_data.mRMB.ToString();
            payInfo.currencyName = "CNY";
            payInfo.roleId = playAttr.m_baseInfo._playerId.ToString();
            payInfo.roleName = playAttr.m_baseInfo._playerName;
            payInfo.roleLevel = playAttr.m_baseInfo._PlayerGrade.ToString();
            payInfo.roleVipLevel = playAttr.m_baseInfo._vipLevel.ToString();
            payInfo.serverId = playAttr.GetServerID().ToString();

            // The channel id comes from player prefs, with 0 as the fallback; when the table has
            // no row for it, zone "1" is sent instead.
            var channelId = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel, 0);
            var gameChannelTable = TableInit.GameChannel[channelId];
            if (gameChannelTable == null)
            {
                payInfo.zoneId = "1";
            }
            else
            {
                payInfo.zoneId = gameChannelTable.iAreaId.ToString();
            }
            payInfo.partyName = "无";
            payInfo.virtualCurrencyBalance = playAttr.GetMoney(EEconomic_Type.EconomicType_Diamond).ToString();
            // cpOrderId carries the game's own order id, while the product id was used only to
            // select the table row.
            payInfo.cpOrderId = orderInfo.order_id;

            var payInfoString = payInfo.ToJsonString();
            CAppLogPrint.InfoFormat("sdk---> pay param :{0}", payInfoString);

            if (_javaObj != null)
                _javaObj.Call(ANDROID_METHOD_PAY, new object[] { payInfoString });
            else
                CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
        }

        /// <summary>
        /// On success, hides the bar and calls SDKLogin on this object. On failure, shows an OK
        /// dialog whose confirm callback calls ExitGame.
        /// </summary>
        public override void InitResult(string result) {
            base.InitResult(result);
            CAppLogPrint.InfoFormat ("******************* INIT RESULT: result :{0}, message:{1}", initResult.init_result, initResult.init_message);
            // Uses the same success test as XSDK: a zero code or a message of "success".
            if (initResult.init_result == 0 || initResult.init_message.Equals ("success")) {
                CAppLogPrint.InfoFormat ("XiGuaSDK---> 初始化成功。");
                SDKHidebar ();
                SDKLogin();
            } else {
                CAppLogPrint.InfoFormat ("XiGuaSDK---> 初始化失败，需要退出游戏后重新进入, 这个是西瓜SDK建议这样做的");

                UIPublicManager.OpenDialogOK (() => {
                    ExitGame ();
                }, EDialogOK.Normal, Language.ValueForKey ("Init_sdk_failed"), Language.ValueForKey ("Init_sdk_failed_context"));
            }
        }

        public override void ExitResult(string result) {
            base.ExitResult (result);
        }

        /// <summary>
        /// Unlike XSDK, this handler posts the LogIn broadcast for every non-null result, whatever
        /// its LoginResult value, so listeners must check the outcome in CallbackData themselves.
        /// </summary>
        public override void LoginResult(string result) {
            base.LoginResult (result);
            // Logs a missing result or message; a missing result stops handling here.
            if (loginResult == null || loginResult.login_message == null) {
                CAppLogPrint.ErrorFormat("Login result failed...");
            }
            if (loginResult == null)
            {
                return;
            }

            // Only Android maps to the XiGua source type; every other platform gets None.
            if (Application.platform == RuntimePlatform.Android)
                loginResult.SourceType = eAppChannelSourceType.XiGua;
            else
                loginResult.SourceType = eAppChannelSourceType.None;

            CAppLogPrint.InfoFormat("authCode:{0}", loginResult.authCode);
            CAppLogPrint.InfoFormat("SDK--->  登陆结果:{0}", loginResult.LoginResult.ToString());

            AppChannelBroadcast _broadcast = new AppChannelBroadcast();
            _broadcast.BroadcastType = eAppChannelBroadcastType.LogIn;
            _broadcast.CallbackData = loginResult;
            EventManager.PostEvent( eEventDefine.EventType_ThirdChannelBroadcast, _broadcast );

            CAppLogPrint.InfoFormat("******************* LOGIN RESULT : result :{0} |uid str:{1} |user name :{2} |nick name :{3} |session:{4} |message:{5}", 
                loginResult.login_result, loginResult.account_uid_str, loginResult.account_user_name, 
                loginResult.account_nick_name, loginResult.login_session, loginResult.login_message);
        }

        /// <summary>
        /// Keeps the value cast to XiGuaLoginExtraInfo so that later pay and upload calls can read
        /// its uid and ts.
        /// </summary>
        public override void LoginExtraResult(LoginExtraInfoBase value)
        {
            base.LoginExtraResult(value);
            loginExtinfo = value as XiGuaLoginExtraInfo;
            CAppLogPrint.InfoFormat("******************* LoginExtraResult : xgAppId :{0} | uid:{1} | userName",
                loginExtinfo.xgAppId, loginExtinfo.uid, loginExtinfo.userName);
        }

        /// <summary>
        /// Only a zero code counts as a successful logout here; unlike XSDK, the message is not
        /// checked, and ToLoginScene is called on this object.
        /// </summary>
        public override void LogoutResult(string result) {
            base.LogoutResult (result);
            CAppLogPrint.InfoFormat ("******************* LOGOUT RESULT : result :{0} |message :{1}", logoutResult.logout_result, logoutResult.logout_message);
            if (logoutResult.logout_result == 0) {
                ToLoginScene ();
            } 
        }

        /// <summary>
        /// Logs the outcome of a payment, and for result 0 forwards the order to
        /// PlayerAttriControl.
        /// </summary>
        public override void PayResult(string result) {
            base.PayResult (result);
            // Logs a missing result or description; a missing result stops handling here.
            if (payResult == null || payResult.description == null) {
                CAppLogPrint.ErrorFormat ("pay result failed...");
            }
            if (payResult == null)
            {
                return;
            }

            // Case 0 is the only case that acts; codes 1 to 5 each log their own error, and the
            // default case logs any other value.
            switch (payResult.result) {
                case 0:
                    {
                        var orderId = payResult.order_serial;

                        // A successful payment is reported only when both the stored UserUUID and
                        // the returned order serial are non-empty.
                        if (string.IsNullOrEmpty (UserUUID) || string.IsNullOrEmpty (orderId))
                        {
                            CAppLogPrint.ErrorFormat ("SDK---> userUUID is null or orderId is null...");
                        }
                        else
                        {
                            // price is parsed with the invariant culture, so "6.00" reads as 6 on
                            // any device locale; a price that is not numeric throws before the
                            // control is reached.
                            StatisticsAnalysisManager.getInstance ()
                                .Pay (orderId, payResult.product_name, double.Parse (payResult.price, System.Globalization.CultureInfo.InvariantCulture), "CNY", "西瓜支付", payResult.count);

                            var _control = ControlManager.GetControl <PlayerAttriControl>();
                            if (_control != null) {
                                CAppLogPrint.InfoFormat ("SDK---> sdk pay success... order id :{0} userUUID:{1}", orderId, UserUUID);
                                if (!string.IsNullOrEmpty (orderId) && !string.IsNullOrEmpty (UserUUID)) {
                                    // Passes this SDK and the whole payResult to SendBuyProduct.
                                    _control.SendBuyProduct (this, payResult);
                                } else {
                                    CAppLogPrint.ErrorFormat ("SDK---> useruuid 为空或者订单号为空。。。");
                                }
                            } else {
                                CAppLogPrint.ErrorFormat ("SDK---> sdk :: playerattricontrol is null!!");
                            }
                        }
                    }
                    break;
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
            // Runs for every non-null result, after the switch has handled the code.
            CAppLogPrint.InfoFormat ("******************* PAY RESULT : result :{0} |order:{1} |product id :{2} |product name :{3} |price :{4} |orignal price:{5} |count :{6} |description:{7}"
                , payResult.result, payResult.order_serial, payResult.product_id, payResult.product_name, 
                payResult.price, payResult.orignal_price, payResult.count, payResult.description);
        }

        /// <summary>
        /// Applies the same uid guard as SDKPay. Then fills a XiGuaUploadInfo from the game channel
        /// row, the role and the stored login timestamp, and sends it through
        /// ANDROID_METHOD_UPLOADDATA.
        /// </summary>
        public override void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME)
        {
            if (loginExtinfo == null)
            {
                CAppLogPrint.InfoFormat("******************* loginExtinfo is null");
                return;
            }
				
            if (loginExtinfo.uid == string.Empty)
            {
                CAppLogPrint.InfoFormat("uid is null");
                return;
            }
            CAppLogPrint.InfoFormat("SDK---> SDKUploadRoleData:{0}", upload_state.ToString());
            // The base call runs only after both guards pass, so it is skipped as well when no
            // extra login info is stored.
            base.SDKUploadRoleData(roleInfo, upload_state);

            var uploadInfo = new XiGuaUploadInfo();
            uploadInfo.uid = loginExtinfo.uid;
            var channelId = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel, 0);
            var gameChannel = TableInit.GameChannel[channelId];
            CAppLogPrint.InfoFormat("SDK---> 服务器表ID:{0}", channelId);
            // When the table has no row for the channel id, fixed fallback values are sent: server
            // "99" and zone "1".
            if (gameChannel == null)
            {
                uploadInfo.serverId = "99";
                uploadInfo.serverName = "99默认区";
                uploadInfo.zoneId = "1";
                uploadInfo.zoneName = "默认大区";
            }
            else
            {
                // serverId takes the row's channel id, and zoneId takes its area id.
                uploadInfo.serverId = gameChannel.iChannelId.ToString();
                uploadInfo.serverName = gameChannel.sChannelName;
                uploadInfo.zoneId = gameChannel.iAreaId.ToString();
                uploadInfo.zoneName = gameChannel.sAreaName;
            }

            uploadInfo.partyName = roleInfo.role_userparty;
            uploadInfo.roleId = roleInfo.role_id;
            uploadInfo.roleName = roleInfo.role_name;
            // roleCreateTime comes from the ts string in the extra login info, not from roleInfo.
            uploadInfo.roleCreateTime = loginExtinfo.ts;
            uploadInfo.roleLevel = roleInfo.role_level.ToString();
            // The upload state goes out as its integer value written as text.
            uploadInfo.role_infostate = ((int)upload_state).ToString();

            var uploadInfoStr = uploadInfo.ToJsonString();
            CAppLogPrint.InfoFormat("SDK---> uploadRoleData:{0}", uploadInfoStr);

            if (_javaObj != null)
                _javaObj.Call(ANDROID_METHOD_UPLOADDATA, new object[] { uploadInfoStr });
            else
                CAppLogPrint.ErrorFormat("SDK---> 没有找到对应的 AndroidJavaObject!");
        }
    }
}
