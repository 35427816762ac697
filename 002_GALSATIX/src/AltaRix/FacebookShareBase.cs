/*
 * Holds the fields of a share request and flattens them to JSON. The constructor repeats the
 * initializer values, so a new instance has msg_id set to the share id and every string empty
 * rather than null. ToJsonString writes msg_id and all six strings under keys equal to the field
 * names. Any string left unset is sent as an empty JSON string, not omitted.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AltaRix
{
    public class FacebookShareBase
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_FacebookShare;
        public string picture = string.Empty;
        public string caption = string.Empty;
        public string description = string.Empty;
        public string url = string.Empty;
        public string iPlatform = string.Empty;
        //分享的类型 可以是 url 或 image
        public string iShareType = string.Empty;

        public FacebookShareBase()
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_FacebookShare;
            picture = string.Empty;
            caption = string.Empty;
            description = string.Empty;
            url = string.Empty;
            iPlatform = string.Empty;
            iShareType = string.Empty;
        }

        public string ToJsonString()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("msg_id", msg_id);
            info.Add("picture", picture);
            info.Add("caption", caption);
            info.Add("description", description);
            info.Add("url", url);
            info.Add("iPlatform", iPlatform);
            info.Add("iShareType", iShareType);
            return LitJson.JsonMapper.ToJson(info);
        }
    }
}
