/*
 * Pay request subclass. Its constructor resets both the inherited fields and its own, and
 * ToJsonString writes all of them to a flat JSON object with LitJson. Each JSON key is the same
 * text as its field name, so renaming a field leaves the output unchanged, but editing a key
 * string does not.
 */
using System.Collections.Generic;
using LitJson;

namespace AltaRix
{
    public class XiaoMiPayInfo : PayInfoBase
    {
        /// <summary>
        /// The added fields start as empty text or "0" and are all sent as strings, even the ids
        /// and the level.
        /// </summary>
        public string cpUserInfo = string.Empty;
        public string role_balance = "0";
        public string role_vip = string.Empty;
        public string role_level = "0";
        public string role_userparty = string.Empty;
        public string role_name = string.Empty;
        public string role_id = string.Empty;
        public string role_servername = string.Empty;
        public string role_serverid = "0";
        public string ios_isois = string.Empty;
        public string ios_isodebug = string.Empty;
        public string product_code = string.Empty;
        public string buy_type = "0";
        
        /// <summary>
        /// Also resets the order, product and price fields declared by PayInfoBase, and sets msg_id
        /// to 600.
        /// </summary>
        public XiaoMiPayInfo()
        {
            msg_id = 600;
            order_id = string.Empty;
            product_id = string.Empty;
            product_name = string.Empty;
            price = "0";
            orignal_price = "0";
            count = "0";
            description = string.Empty;
            cpUserInfo = string.Empty;
            role_balance = "0";
            role_vip = string.Empty;
            role_level = "0";
            role_userparty = string.Empty;
            role_name = string.Empty;
            role_id = string.Empty;
            role_servername = string.Empty;
            role_serverid = "0";
            ios_isois = string.Empty;
            ios_isodebug = string.Empty;
            product_code = string.Empty;
            buy_type = "0";
        }

        /// <summary>
        /// Adds the keys in the same order the constructor resets them, then hands the dictionary
        /// to JsonMapper.ToJson; Add would throw if any key appeared twice.
        /// </summary>
        public override string ToJsonString()
        {
            var loginInfo = new Dictionary<string, object>();
            loginInfo.Add("msg_id", msg_id);
            loginInfo.Add("order_id", order_id);
            loginInfo.Add("product_id", product_id);
            loginInfo.Add("product_name", product_name);
            loginInfo.Add("price",price);
            loginInfo.Add("orignal_price",orignal_price);
            loginInfo.Add("count", count);
            loginInfo.Add("description",description);
            loginInfo.Add("cpUserInfo",cpUserInfo);
            loginInfo.Add("role_balance", role_balance);
            loginInfo.Add("role_vip",role_vip);
            loginInfo.Add("role_level", role_level);
            loginInfo.Add("role_userparty",role_userparty);
            loginInfo.Add("role_name",role_name);
            loginInfo.Add("role_id",role_id);
            loginInfo.Add("role_servername",role_servername);
            loginInfo.Add("role_serverid",role_serverid);
            loginInfo.Add("ios_isois",ios_isois);
            loginInfo.Add("ios_isodebug",ios_isodebug);
            loginInfo.Add("product_code",product_code);
            loginInfo.Add("buy_type", buy_type);

            return JsonMapper.ToJson(loginInfo);
        }

    }
}
