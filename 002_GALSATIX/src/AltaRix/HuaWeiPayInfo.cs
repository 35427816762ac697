/*
 * Holds one pay request for the Android side and flattens it into JSON. The constructor resets
 * every inherited and local field to an empty or "0" default, and callers then fill the fields.
 * ToJsonString copies the fields into a dictionary keyed by field name for LitJson. Only fields
 * listed in ToJsonString reach Java, so a new field needs both a declaration and a key.
 */
using System.Collections.Generic;
using LitJson;


namespace AltaRix
{
    /// <summary>
    /// unity calss
    /// </summary>
    public class HuaWeiPayInfo : PayInfoBase
    {
        /// <summary>
        /// cpUserInfo 需要和userInfo.getEKey()一致
        /// </summary>
        public string cpUserInfo = string.Empty;
        /// <summary>
        /// Passed through unchanged from the order's sign by HuaWeiSDK.SDKPay.
        /// </summary>
        public string sign = string.Empty;
        public string sdkplayer_id = string.Empty;//华为SDK接口返回的cpUserInfo;

        //在web端配置计费 //该字段请传入web端商品配置的道具ID
        public string ios_isois = string.Empty;
        //由CP定义，要打印输出的详细日志来源 //该字段请传入web端商品配置的道具ID
        public string ios_isodebug = string.Empty;

        public string product_code = string.Empty;
        public string buy_type = "0";//0 消耗型,1非消耗型,2免费型, 目前暂时都传 0，如有其他类型，再行通知。 


       public HuaWeiPayInfo()
        {
             // msg_id is fixed at 600. Count, price and level-like fields default to "0" as text
             // and the rest to empty strings, so values that are never set still serialize as
             // strings rather than nulls.
             msg_id = 600;
             order_id = string.Empty;
             product_id = string.Empty;
             product_name = string.Empty;

             price = "0";
             orignal_price = "0";
             count = "0";
             description = string.Empty;

             sign = string.Empty;
             sdkplayer_id = string.Empty;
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

        public override string ToJsonString()
        {
            // Dictionary.Add throws on a repeated key, so each key may appear only once. Apart
            // from msg_id, every value added is a string.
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

            data.Add("ios_isois", ios_isois);
            data.Add("ios_isodebug", ios_isodebug);

            data.Add("product_code", product_code);
            data.Add("buy_type", buy_type);

            data.Add("sign", sign);
            data.Add("sdkplayer_id", sdkplayer_id);

            return LitJson.JsonMapper.ToJson(data);
        }
    }
}
