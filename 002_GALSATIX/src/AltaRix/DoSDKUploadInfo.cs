/*
 * Role data message built by DoSDK.SDKUploadRoleData. The constructor gives every field a default:
 * message id 500, "0" for the numeric-looking fields, a fixed placeholder text for role_userparty,
 * and empty strings elsewhere. Fields the caller leaves unset are therefore written as these
 * defaults. ToJsonString writes eleven keys named after the fields.
 */
namespace AltaRix
{
    using LitJson;
    using System.Collections.Generic;
    using UnityEngine;

    public class DoSDKUploadInfo : UploadInfoBase
    {
        /// <summary>
        /// Set by DoSDK to the base SDKAccount value before serializing.
        /// </summary>
        public string puid = string.Empty;
        public DoSDKUploadInfo()
        {
            msg_id                  = 500;
            role_id                 = string.Empty;
            role_name               = string.Empty;
            role_level              = "0";
            role_balance            = "0";
            role_vip                = "0";
            role_userparty          = "无";
            server_name             = string.Empty;
            server_id               = "0";
            role_infostate          = "0";
            puid                    = string.Empty;
        }

        public override string ToJsonString()
        {
            Dictionary<string, object> dicUpload = new Dictionary<string, object>();
            dicUpload.Add("msg_id", msg_id);
            dicUpload.Add("role_id", role_id);
            dicUpload.Add("role_name", role_name);
            dicUpload.Add("role_level", role_level);
            dicUpload.Add("role_balance", role_balance);
            dicUpload.Add("role_vip", role_vip);
            dicUpload.Add("role_userparty", role_userparty);
            dicUpload.Add("server_name", server_name);
            dicUpload.Add("server_id", server_id);
            dicUpload.Add("role_infostate", role_infostate);
            dicUpload.Add("puid", puid);
            return JsonMapper.ToJson(dicUpload);
        }
    }
}
