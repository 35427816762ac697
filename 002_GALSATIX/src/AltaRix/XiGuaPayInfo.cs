/*
 * Holds one purchase request as string fields and turns it into a flat JSON object with LitJson.
 * The JSON property names differ from the field names, so ToJsonString is the only place that maps
 * one to the other. Fields default to empty text, "0" for quantity and both amounts, and CNY for
 * the currency.
 */
using System.Collections.Generic;
using LitJson;

namespace AltaRix
{
    public class XiGuaPayInfo
    {
        /// <summary>
        /// Emitted as the numeric msg_id value; every other member is serialized as a string.
        /// </summary>
        public int msg_id = 600;
        public string uid = string.Empty;
        public string productId = string.Empty;
        public string productName = string.Empty;
        public string productDesc = string.Empty;
        public string productUnit = string.Empty;
        public string productQuantity = "0";
        public string totalAmount = "0";
        public string payAmount = "0";
        public string currencyName = "CNY";
        public string roleId = string.Empty;
        public string roleName = string.Empty;
        public string roleLevel = string.Empty;
        public string roleVipLevel = string.Empty;
        public string serverId = string.Empty;
        public string zoneId = string.Empty;
        public string partyName = string.Empty;
        public string virtualCurrencyBalance = string.Empty;
        public string cpOrderId = string.Empty;
        /// <summary>
        /// Assigns the same values as the field initializers, so a new instance always starts from
        /// these defaults.
        /// </summary>
        public XiGuaPayInfo()
        {
            msg_id = 600;
            uid = string.Empty;
            productId = string.Empty;
            productName = string.Empty;
            productDesc = string.Empty;
            productUnit = string.Empty;
            productQuantity = "0";
            totalAmount = "0";
            payAmount = "0";
            currencyName = "CNY";
            roleId = string.Empty;
            roleName = string.Empty;
            roleLevel = string.Empty;
            roleVipLevel = string.Empty;
            serverId = string.Empty;
            zoneId = string.Empty;
            partyName = string.Empty;
            virtualCurrencyBalance = string.Empty;
            cpOrderId = string.Empty;
        }
        /// <summary>
        /// Adds one fixed key per field and serializes the result with JsonMapper.ToJson. For
        /// example, uid goes out as xg_uid, totalAmount as orignal_price, payAmount as price, and
        /// productDesc as description. Dictionary.Add throws on a repeated key, so each key can
        /// appear only once.
        /// </summary>
        public string ToJsonString()
        {
            var AndroidInfo = new Dictionary<string, object>();
            AndroidInfo.Add("msg_id", msg_id);
            AndroidInfo.Add("xg_uid", uid);
            AndroidInfo.Add("product_id", productId);
            AndroidInfo.Add("product_name", productName);
            AndroidInfo.Add("description", productDesc);
            AndroidInfo.Add("product_unit", productUnit);
            AndroidInfo.Add("product_quantity", productQuantity);
            AndroidInfo.Add("orignal_price", totalAmount);
            AndroidInfo.Add("price", payAmount);
            AndroidInfo.Add("currency_name", currencyName);
            AndroidInfo.Add("role_id", roleId);
            AndroidInfo.Add("role_name", roleName);
            AndroidInfo.Add("role_level", roleLevel);
            AndroidInfo.Add("role_vip", roleVipLevel);
            AndroidInfo.Add("role_serverid", serverId);
            AndroidInfo.Add("zone_id", zoneId);
            AndroidInfo.Add("party_name", partyName);
            AndroidInfo.Add("virtual_currency_balance", virtualCurrencyBalance);
            AndroidInfo.Add("cp_order_id", cpOrderId);
            
            return JsonMapper.ToJson(AndroidInfo);
        }
    }
}
