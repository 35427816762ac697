/*
 * Payment request sent as JSON by CoolpadSDK.SDKPay. It adds openId and accessToken to
 * PayInfoBase. The constructor sets msg_id to 600 and sets the other fields it lists to empty
 * strings or "0".
 */
namespace AltaRix
{
    public class CoolpadPayInfo : PayInfoBase
    {
        public string openId = string.Empty;
        public string accessToken = string.Empty;
        //Coolpad pay
        public CoolpadPayInfo() : base()
        {
            msg_id = 600;
            order_id = string.Empty;
            product_id = string.Empty;
            product_name = string.Empty;
            price = "0";
            orignal_price = "0";
            count = "0";
            description = string.Empty;            
            openId = string.Empty;
            accessToken = string.Empty;
        }
    }
}
