/*
 * Adds a signature and a transaction number to the base payment fields. All public fields,
 * inherited ones included, are serialized by reflection into JSON keyed by field name.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using LitJson;

namespace AltaRix
{
    public class VivoPayInfo : PayInfoBase
    {
        public string vivoSignature = string.Empty;
        public string transNo = string.Empty;

        /// <summary>
        /// Numeric role fields start as "0" and text ones empty, so any field SDKPay leaves unset
        /// serializes as one of these.
        /// </summary>
        public VivoPayInfo()
        {
            vivoSignature = string.Empty;
            role_balance = "0";
            role_vip = string.Empty;
            role_level = "0";
            role_userparty = string.Empty;
            role_name = string.Empty;
            role_id = string.Empty;
            role_servername = string.Empty;
            role_serverid = "0";
            extInfo = string.Empty;
            transNo = string.Empty;
        }

        public override string ToJsonString()
        {
            Dictionary<string, object> paramMap = new Dictionary<string, object>();

            Type type = GetType();

            FieldInfo[] fields = type.GetFields();
            if (null != fields)
            {
                for (int i = 0; i < fields.Length; ++i)
                {
                    // Duplicate field names overwrite through the indexer rather than throw.
                    paramMap[fields[i].Name] = fields[i].GetValue(this);
                }
            }

            return LitJson.JsonMapper.ToJson(paramMap); ;

        }
    }
}
