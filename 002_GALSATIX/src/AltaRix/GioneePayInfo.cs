/*
 * Message types for another channel: an empty login info, and a pay info that adds a submit time,
 * a transaction number and an order info string to role fields it resets to defaults. Unlike the
 * DoSDK messages, the pay info builds its JSON by reflection instead of a hand-written key list.
 */
namespace AltaRix
{
    using LitJson;
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using UnityEngine;

    public class GioneeLoginInfo : LoginInfoBase
    {

        public GioneeLoginInfo() { }
    }

    public class GioneePayInfo : PayInfoBase
    {
        public string m_submit_time = string.Empty;//交易时间
        public string transNo = string.Empty;
        public string m_orderInfo = string.Empty;

        public GioneePayInfo()
        {
            role_balance = "0";
            role_vip = string.Empty;
            role_level = "0";
            role_userparty = string.Empty;
            role_name = string.Empty;
            role_id = string.Empty;
            role_servername = string.Empty;
            role_serverid = "0";
            extInfo = string.Empty;
            m_submit_time = string.Empty;
            transNo = string.Empty;
            m_orderInfo = string.Empty;
        }

        public override string ToJsonString()
        {
            Dictionary<string, object> dicGioneePay = new Dictionary<string, object>();
            // base.GetType() is the non-virtual Object.GetType, so it returns the runtime type.
            // GetFields() with no flags returns the public instance and static fields, including
            // those inherited from PayInfoBase and those of any subclass, each keyed by its field
            // name.
            System.Type type = base.GetType();
            FieldInfo[] fields = type.GetFields();
            if (fields != null)
            {
                for (int i = 0; i < fields.Length; i++)
                {
                    dicGioneePay[fields[i].Name] = fields[i].GetValue(this);
                }
            }
            return JsonMapper.ToJson(dicGioneePay);
        }
    }
}
