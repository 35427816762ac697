/*
 * Tencent pay payload that adds openId, accessToken and uid fields to PayInfoBase.
 */
using LitJson;

namespace AltaRix
{
    public class TencentPayInfo : PayInfoBase
    {
        public string openId = string.Empty;
        public string accessToken = string.Empty;
        public string uid = string.Empty;

        public TencentPayInfo()
        {
            // Sets msg_id to 600 and resets the order fields to empty strings or "0"; uid keeps
            // its empty initializer.
            msg_id = 600;
            //订单号
            order_id = string.Empty;
            //商品ID
            product_id = string.Empty;
            //商品名称
            product_name = string.Empty;
            //商品价格
            price = "0";
            //商品原价
            orignal_price = "0";
            //购买数量
            count = "0";
            //描述
            description = string.Empty;
            //openID
            openId = string.Empty;
            //accessToken
            accessToken = string.Empty;
        }
    }
}
