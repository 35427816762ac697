namespace AltaRix
{
    public class PayResultInfoBase
    {
        /// <summary>
        /// Compared against eAppPayResult values. price must parse as a double for success reporting.
        /// </summary>
        public int result;
        public string order_serial;
        public string product_id;
        public string point_id;
        public string product_name;
        public string price;
        public string orignal_price;
        public string count;
        public string description;
        public string orderNumber;
        public string roleId;
        public string roleLevel;

        public PayResultInfoBase() { }
    }
}
