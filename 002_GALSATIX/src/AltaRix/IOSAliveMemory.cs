/*
 * Message object that holds just the alive-memory message id. ToJsonString wraps it in a one-entry
 * dictionary and serializes it with LitJson into a single-key object under msg_id.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AltaRix
{
    /// <summary>
    /// 保存玩家内存数据至Ios-SDK
    /// </summary>
    public class IOSAliveMemory
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_AliveMemory;  //马甲包的Sdk传回String

        public IOSAliveMemory() 
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_AliveMemory;
        }

        public string ToJsonString()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("msg_id", msg_id);
            return LitJson.JsonMapper.ToJson(info);
        }
    }
}
