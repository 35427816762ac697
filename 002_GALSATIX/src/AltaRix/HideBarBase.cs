/*
 * Message that carries only the hide-bar id, which the constructor sets again. ToJsonString emits
 * a one-key JSON object holding that id under msg_id.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AltaRix
{
    /// <summary>
    /// 隐藏浮标
    /// </summary>
    public class HideBarBase
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_HideBar;
        public HideBarBase() 
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_HideBar;
        }

        public string ToJsonString()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("msg_id", msg_id);
            return LitJson.JsonMapper.ToJson(info);
        }
    }
}
