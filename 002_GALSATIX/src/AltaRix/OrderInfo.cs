using UnityEngine;
namespace AltaRix
{
    /// <summary>
    /// 产生订单信息
    /// </summary>
    public class OrderInfo
    {
        public string order_id;//玩家发送的tunnel
        public string product_id;//pandora产品物品的id
        public string product_name;//物品名字
        /// <summary>
        /// Held as float here, and turned into a string with ToString when the SDK payload is
        /// built.
        /// </summary>
        public float price;//实际支付人民币。单位：元
        public float orignal_price;//原本的价格。单位：元
        public int count;//购买数量默认为1
        public string description;//描述
        public string sign;
        public RecvMessage mes;
    }

}
