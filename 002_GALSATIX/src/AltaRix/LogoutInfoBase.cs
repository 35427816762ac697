/*
 * Carries the logout message id and turns it into JSON. ToJsonString builds a one-entry dictionary
 * keyed "msg_id" and is virtual, so a subclass can emit more keys.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AltaRix
{
    /// <summary>
    /// 注销信息
    /// </summary>
    public class LogoutInfoBase
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_LogOut;  //马甲包的Sdk传回String

        public LogoutInfoBase() 
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_LogOut;
        }

        public virtual string ToJsonString()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("msg_id", msg_id);
            return LitJson.JsonMapper.ToJson(info);
        }
    }
}
