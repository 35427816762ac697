/*
 * Message that carries only the go-online id. ToJsonString emits a one-key JSON object holding
 * that id under msg_id.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace AltaRix
{
    /// <summary>
    /// 设置上线
    /// </summary>
    public class SetGoOnlineBase
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_SetCurrentVersionGoOnline;

        public SetGoOnlineBase()
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_SetCurrentVersionGoOnline;
        }

        public string ToJsonString()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("msg_id", msg_id);

            return LitJson.JsonMapper.ToJson(info);

        }
    }
}
