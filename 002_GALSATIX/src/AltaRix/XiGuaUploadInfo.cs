/*
 * Holds one role-data upload as strings and serializes it to a flat JSON object with LitJson.
 * Defaults are empty text or "0", and msg_id is the only numeric value.
 */
using System.Collections.Generic;
using LitJson;

namespace AltaRix
{
    public class XiGuaUploadInfo
    {
        public int msg_id = 500;
        public string uid = string.Empty;
        public string serverId = "0";
        public string serverName = string.Empty;
        public string zoneId = "0";
        public string partyName = string.Empty;
        public string zoneName = string.Empty;
        public string roleId = "0";
        public string roleName = string.Empty;
        public string roleCreateTime = "0";
        public string roleLevel = "0";
        public string role_infostate = "0";
        /// <summary>
        /// Repeats the field initializer values, so every new instance starts from the same
        /// defaults.
        /// </summary>
        public XiGuaUploadInfo()
        {
            msg_id = 500;
            uid = string.Empty;
            serverId = "0";
            serverName = string.Empty;
            zoneId = "0";
            partyName = string.Empty;
            zoneName = string.Empty;
            roleId = "0";
            roleName = string.Empty;
            roleCreateTime = "0";
            roleLevel = "0";
            role_infostate = "0";
        }
        /// <summary>
        /// Maps each field to a fixed key. uid becomes xg_uid, role_infostate keeps its own name,
        /// and the other keys are the snake_case form of their field names; for example,
        /// roleCreateTime becomes role_create_time.
        /// </summary>
        public string ToJsonString()
        {
            var AndroidInfo = new Dictionary<string, object>();
            AndroidInfo.Add("msg_id", msg_id);
            AndroidInfo.Add("xg_uid", uid);
            AndroidInfo.Add("server_id", serverId);
            AndroidInfo.Add("server_name", serverName);
            AndroidInfo.Add("zone_id", zoneId);
            AndroidInfo.Add("party_name", partyName);
            AndroidInfo.Add("zone_name", zoneName);
            AndroidInfo.Add("role_id", roleId);
            AndroidInfo.Add("role_name", roleName);
            AndroidInfo.Add("role_create_time", roleCreateTime);
            AndroidInfo.Add("role_level", roleLevel);
            AndroidInfo.Add("role_infostate", role_infostate);
            return JsonMapper.ToJson(AndroidInfo);
        }
    }
}
