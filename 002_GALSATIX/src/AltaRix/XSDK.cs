/*
 * Connects the shared PlatformSDK base to an Android Java activity. The constructor looks up that
 * activity's object through AndroidJavaClass. Request methods send data to it with Call, and the
 * result handlers react to the strings it sends back. Each result handler calls its base version
 * before it reads the inherited initResult, loginResult or logoutResult field. A successful init
 * hides the bar and starts login through PlatformManager. A successful login is posted as a
 * channel broadcast, and a successful logout returns to the login scene.
 */
using UnityEngine;

namespace AltaRix
{
    public class XSDK : PlatformSDK
    {
        /// <summary>
        /// _javaClass and _javaObj are only set on Android; elsewhere _javaObj is left as the base
        /// sets it, and the send methods below fall through to their error log when it is null.
        /// </summary>
        public XSDK()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                _javaClass = new AndroidJavaClass("com.welrevio.xracing.m7659.XSDKActivity");
                // Fetches the activity object from a static Java method; every later Call in this
                // class goes to this object.
                _javaObj = _javaClass.CallStatic<AndroidJavaObject>("PuppetsActivityInstance");
            }
        }

        public override void SDKPay(OrderInfo orderInfo)
        {
            var order_id = "123";

            // With no Java object, such as on a non-Android platform or after a failed lookup, the
            // request is only logged as an error.
            if (_javaObj != null)
                _javaObj.Call(ANDROID_METHOD_PAY, new object[] {order_id});
            else
                CAppLogPrint.ErrorFormat("PlatformSDK  can't find AndroidJavaObject!");
        }


        /// <summary>
        /// Calls the base first, then copies the role into an XSDKUploadInfo and converts the
        /// numeric fields to text; for example, a role_level of 12 is sent as "12".
        /// </summary>
        public override void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME)
        {
            CAppLogPrint.InfoFormat("Login__ SDKUploadRoleData:{0}", upload_state.ToString());
            base.SDKUploadRoleData(roleInfo, upload_state);
            var uploadInfo = new XSDKUploadInfo();

            uploadInfo.role_id = roleInfo.role_id;
            uploadInfo.role_name = roleInfo.role_name;
            uploadInfo.role_level = roleInfo.role_level.ToString();
            uploadInfo.role_balance = roleInfo.role_balance.ToString();
            uploadInfo.role_vip = roleInfo.role_vip;
            uploadInfo.role_userparty = roleInfo.role_userparty;
            uploadInfo.server_name = roleInfo.role_servername;
            uploadInfo.server_id = roleInfo.role_serverid.ToString();
            // The state goes out as its underlying integer written as text, not as the enum's
            // name.
            uploadInfo.role_infostate = ((int) upload_state).ToString();

            // The JSON string is the only argument passed to the Java upload method.
            var uploadInfoStr = uploadInfo.ToJsonString();

            if (_javaObj != null)
                _javaObj.Call(ANDROID_METHOD_UPLOADDATA, new object[] {uploadInfoStr});
            else
                CAppLogPrint.ErrorFormat("没有找到对应的 AndroidJavaObject!");
        }

        public override void InitResult(string result)
        {
            // initResult is read only after the base call has run with the raw result string.
            base.InitResult(result);
            CAppLogPrint.InfoFormat("******************* INIT RESULT: result :{0}, message:{1}",
                initResult.init_result, initResult.init_message);
            // Either a zero code or the literal message "success" counts as success.
            if (initResult.init_result == 0 || initResult.init_message.Equals("success"))
            {
                SDKHidebar();
                // Login is started on the platform held by PlatformManager rather than called
                // directly on this object.
                Singleton<PlatformManager>.Instance.platform.SDKLogin();
            }
        }

        public override void ExitResult(string result)
        {
            base.ExitResult(result);
        }

        public override void LoginResult(string result)
        {
            base.LoginResult(result);
            CAppLogPrint.InfoFormat(
                "******************* LOGIN RESULT : result :{0} |uid str:{1} |user name :{2} |nick name :{3} |session:{4} |message:{5}",
                loginResult.login_result, loginResult.account_uid_str, loginResult.account_user_name,
                loginResult.account_nick_name, loginResult.login_session, loginResult.login_message);

            // Android and iPhone map to the same source type; any other platform, such as the
            // editor, gets None.
            if (Application.platform == RuntimePlatform.Android)
                loginResult.SourceType = eAppChannelSourceType.XSDK;
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                loginResult.SourceType = eAppChannelSourceType.XSDK;
            else
                loginResult.SourceType = eAppChannelSourceType.None;

            // The uid and session are stored before the outcome is checked, so a failed or
            // cancelled login also overwrites them.
            UserUUID = loginResult.account_uid_str;
            SessionID = loginResult.login_session;

            // Only Login_Success posts the LogIn broadcast, which carries the whole loginResult;
            // the other known outcomes and any unknown value are only logged.
            switch (loginResult.LoginResult)
            {
                case eAppLoginResult.Login_Success:
                {
                    var _broadcast = new AppChannelBroadcast();
                    _broadcast.BroadcastType = eAppChannelBroadcastType.LogIn;
                    _broadcast.CallbackData = loginResult;
                    EventManager.PostEvent(eEventDefine.EventType_ThirdChannelBroadcast, _broadcast);
                }
                    break;
                case eAppLoginResult.Login_Failed:
                    CAppLogPrint.ErrorFormat("SDK---> login failed ");
                    break;
                case eAppLoginResult.Login_Cancel:
                    CAppLogPrint.ErrorFormat("SDK---> login cancel ");
                    break;
                case eAppLoginResult.Login_Executed:
                    CAppLogPrint.ErrorFormat("SDK---> login executed ");
                    break;
                default:
                    CAppLogPrint.ErrorFormat("SDK---> login failed , default");
                    break;
            }
        }

        public override void LogoutResult(string result)
        {
            base.LogoutResult(result);
            CAppLogPrint.InfoFormat("******************* LOGOUT RESULT : result :{0} |message :{1}", logoutResult.logout_result, logoutResult.logout_message);

            // A success here sends the game back to the login scene through WebManager; any other
            // outcome leaves the current scene as it is.
            if (logoutResult.logout_result == 0 || logoutResult.logout_message.Equals("success"))
            {
                Singleton<WebManager>.Instance.ToLoginScene();
            }
        }

        public override void PayResult(string result)
        {
            base.PayResult(result);
        }
    }
}
