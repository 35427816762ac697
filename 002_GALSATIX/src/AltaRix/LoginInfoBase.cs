/*
 * Carries the login message id and turns it into JSON. ToJsonString builds a one-entry dictionary
 * keyed "msg_id" and is virtual. M4399LoginInfo derives from it without adding anything.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AltaRix
{
    /// <summary>
    /// 登陆信息
    /// </summary>
    public class LoginInfoBase
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_Login;  //马甲包的Sdk传回String

        public LoginInfoBase() 
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_Login;
        }

        public virtual string ToJsonString()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("msg_id", msg_id);
            return LitJson.JsonMapper.ToJson(info);
        }
    }
}
