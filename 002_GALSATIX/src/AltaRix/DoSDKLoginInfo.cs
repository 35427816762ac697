/*
 * Login request message for the native SDK. By default it has message id 200, source LOGIN_YOUAI
 * and login type 0. It serializes exactly these three values to a JSON object, writing the source
 * enum as its integer value.
 */
namespace AltaRix
{
    using LitJson;
    using System.Collections.Generic;
    using UnityEngine;

    public class DoSDKLoginInfo : LoginInfoBase
    {
        public eDOSDK_AccountFromType login_client_from;
        public int login_type;

        public DoSDKLoginInfo()
        {
            msg_id = 200;
            login_client_from = eDOSDK_AccountFromType.LOGIN_YOUAI;
            login_type = 0;
        }

        public override string ToJsonString()
        {
            Dictionary<string, object> dicLogin = new Dictionary<string, object>();
            dicLogin.Add("msg_id", msg_id);
            dicLogin.Add("login_client_from", (int)login_client_from);
            dicLogin.Add("login_type", login_type);
            return JsonMapper.ToJson(dicLogin);
        }
    }
}
