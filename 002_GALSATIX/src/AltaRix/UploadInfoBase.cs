/*
 * Role-data upload message. The constructor sets text defaults, Init copies in a RoleInfo and an
 * upload state, and ToJsonString serializes msg_id plus nine role values under fixed keys. Every
 * role value is a string, so Init converts the numeric RoleInfo values with ToString. server_name
 * and server_id take their values from RoleInfo's role_servername and role_serverid.
 * LenovoSDK.SDKUploadRoleData builds a fresh one on each call.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AltaRix {
    /// <summary>
    /// 上传信息
    /// </summary>
    public class UploadInfoBase
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_DataUpLoad;  //马甲包的Sdk传回String

        #region 角色信息
        public string role_id = string.Empty;
        public string role_name = string.Empty;
        public string role_level = "0";
        public string role_balance = "0";
        public string role_vip = "0";
        public string role_userparty = "无";
        public string server_name = string.Empty;
        public string server_id = "0";
        public string role_infostate = "0";

        #endregion

        public UploadInfoBase()
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_DataUpLoad;

            #region 角色信息
            role_id = string.Empty;
            role_name = string.Empty;
            role_level = "0";
            role_balance = "0";
            role_vip = "0";
            role_userparty = "无";
            server_name = string.Empty;
            server_id = "0";
            role_infostate = "0";
            #endregion
        }

        /// <summary>
        /// roleInfo must not be null. Every field is overwritten, so a constructor default such as
        /// "无" for role_userparty survives only if Init is never called, and null strings in
        /// roleInfo are copied as null.
        /// </summary>
        public virtual void Init(RoleInfo roleInfo, UploadRoleData_State upload_state)
        {
            #region 角色信息

            role_id = roleInfo.role_id;
            role_name = roleInfo.role_name;
            role_level = roleInfo.role_level.ToString();
            role_balance = roleInfo.role_balance.ToString();
            role_vip = roleInfo.role_vip;
            role_userparty = roleInfo.role_userparty;
            server_name = roleInfo.role_servername;
            server_id = roleInfo.role_serverid.ToString();
            // The state is sent as its integer value in text, e.g. a member whose value is 2
            // becomes "2".
            role_infostate = ((int)upload_state).ToString();

            #endregion
        }

        /// <summary>
        /// Unlike PayInfoBase, this lists its keys explicitly, so a field added in a subclass is
        /// not sent unless an override adds it.
        /// </summary>
        public virtual string ToJsonString()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("msg_id", msg_id);
            info.Add("role_id", role_id);
            info.Add("role_name", role_name);
            info.Add("role_level", role_level);
            info.Add("role_balance", role_balance);
            info.Add("role_vip", role_vip);
            info.Add("role_userparty", role_userparty);
            info.Add("server_name", server_name);
            info.Add("server_id", server_id);
            info.Add("role_infostate", role_infostate);
            return LitJson.JsonMapper.ToJson(info);



        }
    }
}
