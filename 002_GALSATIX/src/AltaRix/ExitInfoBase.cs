/*
 * Carries the exit message id and turns it into JSON. ToJsonString builds a one-entry dictionary
 * keyed "msg_id" and serializes it with LitJson. It is virtual, so a subclass can emit more keys.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AltaRix
{
    /// <summary>
    /// 退出信息
    /// </summary>
    public class ExitInfoBase
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_Exit;  //马甲包的Sdk传回String

        public ExitInfoBase() 
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_Exit;
        }

        public virtual string ToJsonString()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("msg_id", msg_id);
            return LitJson.JsonMapper.ToJson(info);
        }
    }
}
