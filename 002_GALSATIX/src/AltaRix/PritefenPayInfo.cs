/*
 * Carries one pay request for the Android side, with three extra pritefen_* fields beside the
 * shared order and role fields, and turns it into JSON. The constructor resets every field to
 * empty text or "0", and callers then fill them. ToJsonString copies each field into a dictionary
 * under a key equal to its name before LitJson serializes it. Unlike HuaWeiPayInfo, it sends no
 * sign, sdkplayer_id, product_code or buy_type.
 */
using System.Collections.Generic;
using LitJson;


namespace AltaRix
{
    /// <summary>
    /// unity calss
    /// </summary>
    public class PritefenPayInfo : PayInfoBase
    {
        /// <summary>
        /// 自定义参数
        /// </summary>
        public string cpUserInfo = string.Empty;
        /// <summary>
        /// ios-美元
        /// </summary>
        public string pritefen_usd = string.Empty;
        /// <summary>
        /// ios-台币
        /// </summary>
        public string pritefen_twd = string.Empty;
        /// <summary>
        /// ios-产品ID
        /// </summary>
        public string pritefen_productid = string.Empty;

        /// <summary>
        /// 该字段请传入web端商品配置的道具ID
        /// </summary>
        public string ios_isois = string.Empty;
        /// <summary>
        /// 由CP定义，要打印输出的详细日志来源 //该字段请传入web端商品配置的道具ID
        /// </summary>
        public string ios_isodebug = string.Empty;

        public PritefenPayInfo()
        {
            // msg_id is 600 here too. role_vip defaults to empty, while balance, level, price,
            // count and server id default to "0" as text.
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
            pritefen_usd = string.Empty;
            pritefen_twd = string.Empty;
            pritefen_productid = string.Empty;

            ios_isois = string.Empty;
            ios_isodebug = string.Empty;
        }

        public override string ToJsonString()
        {
            // A field missing from this list is not sent. Dictionary.Add throws on a repeated key,
            // so each key must stay unique when fields are added.
            var data = new Dictionary<string, object>();
            data.Add("msg_id", msg_id);
            data.Add("order_id", order_id);
            data.Add("product_id", product_id);
            data.Add("product_name", product_name);
            data.Add("price", price);
            data.Add("orignal_price", orignal_price);
            data.Add("count", count);
            data.Add("description", description);
            data.Add("cpUserInfo", cpUserInfo);
            data.Add("role_balance", role_balance);
            data.Add("role_vip", role_vip);
            data.Add("role_level", role_level);
            data.Add("role_userparty", role_userparty);
            data.Add("role_name", role_name);
            data.Add("role_id", role_id);
            data.Add("role_servername", role_servername);
            data.Add("role_serverid", role_serverid);
            data.Add("pritefen_usd", pritefen_usd);
            data.Add("pritefen_twd", pritefen_twd);
            data.Add("pritefen_productid", pritefen_productid);

            data.Add("ios_isois", ios_isois);
            data.Add("ios_isodebug", ios_isodebug);
            return LitJson.JsonMapper.ToJson(data);
        }
    }
}
