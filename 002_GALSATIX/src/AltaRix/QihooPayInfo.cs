/*
 * Qihoo pay payload that adds transaction, token and order fields to PayInfoBase. It serializes
 * every public field by reflection, so any public field added later is sent as well.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;

namespace AltaRix
{
    public class QihooPayInfo : PayInfoBase
    {
        public string transNo = string.Empty;

        public string tokenIdS = string.Empty;

        public string orderIdS = string.Empty;

        /// <summary>
        /// Role fields default to empty strings or "0"; QihooSDK.SDKPay overwrites them before
        /// sending.
        /// </summary>
        public QihooPayInfo()
        {
            //购买角色的当前游戏币
            role_balance = "0";

            //角色所属订单服的角色vip等级
            role_vip = string.Empty;

            //角色所属订单服的角色等级
            role_level = "0";

            //角色所属订单服的角色所属帮派
            role_userparty = string.Empty;

            //角色所属订单服的角色名
            role_name = string.Empty;

            //角色所属订单服的角色id
            role_id = string.Empty;

            //角色所属订单服区服名
            role_servername = string.Empty;

            //角色所属订单服区服id
            role_serverid = "0";

            extInfo = string.Empty;

            transNo = string.Empty;
            tokenIdS = string.Empty;
            orderIdS = string.Empty;
        }

        public override string ToJsonString()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            Type type = this.GetType();
            // GetFields on the runtime type returns public fields, inherited ones included, but no
            // properties. Each field becomes a key named after it, in whatever order GetFields
            // yields, and holds its current value.
            FieldInfo[] fields = type.GetFields();
            if (fields != null)
            {
                for (int i = 0; i < fields.Length; i++)
                {
                    dic[fields[i].Name] = fields[i].GetValue(this);
                }
            }
            return JsonMapper.ToJson(dic);
        }
    }
}
