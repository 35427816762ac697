/*
 * Adds a ts field to the base role upload data. It serializes every public field, inherited ones
 * included, into a JSON object keyed by field name.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace AltaRix
{

    public class UCUploadInfo : UploadInfoBase
    {
        public string ts = string.Empty;

        public UCUploadInfo()
        {
            ts = string.Empty;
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
                    // Through the indexer, a later field with the same name overwrites an earlier
                    // one instead of throwing.
                    paramMap[fields[i].Name] = fields[i].GetValue(this);
                }
            }

            return LitJson.JsonMapper.ToJson(paramMap);
        }
    }
}
