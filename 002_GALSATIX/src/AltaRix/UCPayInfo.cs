/*
 * Carries the payment request fields for the native pay call. It turns every public field,
 * inherited ones included, into a JSON object keyed by field name.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using LitJson;

namespace AltaRix
{
    public class UCPayInfo : PayInfoBase
    {
        public string notifyUrl = string.Empty;

        public string signType = string.Empty;

        public string sign = string.Empty;
        public string callbackInfo = string.Empty;
        public string accountId = string.Empty;

        /// <summary>
        /// Numeric role fields start as "0" and text ones as empty, so any field that SDKPay leaves
        /// unset serializes as one of these.
        /// </summary>
        public UCPayInfo()
        {
            role_balance = "0";
            role_vip = string.Empty;
            role_level = "0";
            role_userparty =string.Empty;
            role_name = string.Empty;
            role_id = string.Empty;
            role_servername =string.Empty;
            role_serverid = "0";
            extInfo = string.Empty;

            notifyUrl = string.Empty;
            signType = string.Empty;
            sign = string.Empty;
            callbackInfo = string.Empty;
            accountId = string.Empty;
        }

        public override string ToJsonString()
        {
            Dictionary<string, object> paramMap = new Dictionary<string, object>();

            Type type = GetType();

            FieldInfo[] fields = type.GetFields();
            if(null != fields)
            {
                for(int i = 0; i < fields.Length; ++i)
                {
                    // The indexer is used, so if two fields share a name, such as a hidden one and
                    // its hiding one, the later value is kept instead of throwing.
                    paramMap[fields[i].Name] = fields[i].GetValue(this);
                }
            }

            return LitJson.JsonMapper.ToJson(paramMap);
            
        }
    }
}
