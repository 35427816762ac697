/*
 * Report message with a server id, player id, time, client version and content, all strings that
 * start empty. ToJsonString emits them with msg_id under keys equal to the field names. Nothing
 * here stamps the time or version, so the caller must fill and format them; any field left unset
 * is sent as an empty string.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AltaRix
{
    /// <summary>
    /// 发送邮件
    /// </summary>
    public class SendEmailBase
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_SendEmail;

        //区服ID
        public string serverid = string.Empty;
        //玩家ID
        public string playerid = string.Empty;
        //上报时间
        public string time = string.Empty;
        //客户端版本
        public string version = string.Empty;
        //发送内容
        public string context = string.Empty;

        public SendEmailBase()
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_SendEmail;
            serverid = string.Empty;
            playerid = string.Empty;
            time = string.Empty;
            version = string.Empty;
            context = string.Empty;
        }

        public string ToJsonString()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("msg_id", msg_id);
            info.Add("serverid", serverid);
            info.Add("playerid", playerid);
            info.Add("time", time);
            info.Add("version", version);
            info.Add("context", context);
            return LitJson.JsonMapper.ToJson(info);
        }
    }
}
