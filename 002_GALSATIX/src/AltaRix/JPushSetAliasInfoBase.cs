/*
 * Message that carries one alias string. The constructor resets msg_id and clears alias.
 * ToJsonString emits exactly two keys, msg_id and alias, so an alias that is never set goes out as
 * an empty string.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace AltaRix
{
    /// <summary>
    /// 极光推送设置别名
    /// </summary>
    public class JPushSetAliasInfoBase
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_JPushSetAlias;
        public string alias = string.Empty;
        public JPushSetAliasInfoBase()
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_JPushSetAlias;
            alias = string.Empty;
        }

        public string ToJsonString()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("msg_id", msg_id);
            info.Add("alias", alias);

            return LitJson.JsonMapper.ToJson(info);

        }

    }
}
