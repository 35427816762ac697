/*
 * Message that carries its tags as one string rather than a list, so any separator between several
 * tags must already be inside it. ToJsonString emits msg_id and tags, and tags that are never set
 * go out empty.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace AltaRix
{
    /// <summary>
    /// 极光推送设置标签
    /// </summary>
    public class JPushSetTagsInfoBase
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_JPushSetTags;
        public string tags = string.Empty;
        public JPushSetTagsInfoBase()
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_JPushSetTags;
            tags = string.Empty;
        }

        public string ToJsonString()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("msg_id", msg_id);
            info.Add("tags", tags);

            return LitJson.JsonMapper.ToJson(info);

        }

    }
}
