/*
 * Holds a comment prompt's settings (a type, a target link and five alert texts) and serializes
 * them to JSON. Unlike most messages here, ToJsonString does not reuse the field names as keys.
 * Each camel-case field maps to a snake_case key, e.g. alertSpitSlot becomes alert_spitslot.
 * Renaming a field therefore leaves the JSON unchanged, while editing a key string changes what
 * receivers see. commentType is a string that starts as "0", not an int, and is sent as text.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace AltaRix
{
    /// <summary>
    /// IOS云端控制评论areaid
    /// </summary>
    public class IOSCommentBase
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_IOSComment;
        public string commentType = "0";//评论类型(当前区客户端没有打分过再显示评论)
        public string commentUrl = string.Empty;//IOS评论连接
        public string alertTitle = string.Empty;
        public string alertMessage = string.Empty;
        public string alertSpitSlot = string.Empty;
        public string alertGood = string.Empty;
        public string alertRefuse = string.Empty;

        public IOSCommentBase()
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_IOSComment;
            commentType = "0";

            commentUrl = string.Empty;
            alertTitle = string.Empty;
            alertMessage = string.Empty;
            alertSpitSlot = string.Empty;
            alertGood = string.Empty;
            alertRefuse = string.Empty;
        }

        public string ToJsonString()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("msg_id", msg_id);
            info.Add("comment_type", commentType);   //key不要改，兼容老客户端
            info.Add("comment_url", commentUrl);
            info.Add("alert_title", alertTitle);
            info.Add("alert_message", alertMessage);
            info.Add("alert_spitslot", alertSpitSlot);
            info.Add("alert_good", alertGood);
            info.Add("alert_refuse", alertRefuse);
            return LitJson.JsonMapper.ToJson(info);

        }
    }
}
