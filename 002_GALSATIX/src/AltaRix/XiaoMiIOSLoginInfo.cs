/*
 * Login request subclass that serializes only msg_id and login_type, both as numbers, with
 * LitJson.
 */
using System.Collections.Generic;
using LitJson;

namespace AltaRix
{
    public class XiaoMiIOSLoginInfo : LoginInfoBase
    {
        public int login_type;

        /// <summary>
        /// Sets the inherited msg_id to 200 and starts login_type at 0; no other LoginInfoBase
        /// fields reach the JSON.
        /// </summary>
        public XiaoMiIOSLoginInfo()
        {
            msg_id = 200;
            login_type = 0;
        }

        public override string ToJsonString()
        {
            var loginInfo = new Dictionary<string, object>();
            loginInfo.Add("msg_id", msg_id);
            loginInfo.Add("login_type", login_type);
            return JsonMapper.ToJson(loginInfo);
        }
    }
}
