/*
 * Message that carries only the show-bar id, which the constructor sets again. ToJsonString emits
 * a one-key JSON object holding that id under msg_id.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AltaRix
{
    /// <summary>
    /// 显示浮标
    /// </summary>
    public class ShowBarBase
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_ShowBar;

        public ShowBarBase()
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_ShowBar;
        }

        public string ToJsonString()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("msg_id", msg_id);
            return LitJson.JsonMapper.ToJson(info);
        }
    }

}
