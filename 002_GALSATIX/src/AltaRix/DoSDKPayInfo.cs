/*
 * Pay request message built by DoSDK.SDKPay. The constructor sets message id 600, empty strings
 * for the text fields, and "0" for price, original price and count, so fields left unset are still
 * written as strings. ToJsonString writes nine keys named after the fields, including the spelling
 * "orignal_price", which the receiving side has to match.
 */
namespace AltaRix
{
    using LitJson;
    using System.Collections.Generic;
    using UnityEngine;

    public class DoSDKPayInfo : PayInfoBase
    {
        public string cpUserInfo = string.Empty;//传递的描述信息（CP自定义）

        public DoSDKPayInfo()
        {
            msg_id                  = 600;
            order_id                = string.Empty;
            product_id              = string.Empty;
            product_name            = string.Empty;
            price                   = "0";
            orignal_price           = "0";
            count                   = "0";
            description             = string.Empty;
            cpUserInfo              = string.Empty;
        }

        public override string ToJsonString()
        {
            Dictionary<string, object> dicPay = new Dictionary<string, object>();
            dicPay.Add("msg_id", msg_id);
            dicPay.Add("order_id", order_id);
            dicPay.Add("product_id", product_id);
            dicPay.Add("product_name", product_name);
            dicPay.Add("price", price);
            dicPay.Add("orignal_price", orignal_price);
            dicPay.Add("count", count);
            dicPay.Add("description", description);
            dicPay.Add("cpUserInfo", cpUserInfo);
            return JsonMapper.ToJson(dicPay);
        }
    }
}
