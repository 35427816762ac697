/*
 * Defines an empty marker base and two subclasses for incoming push callbacks. MiPushMessage
 * carries a delivered message and MiPushCommandMessage carries a command's result. Every field is
 * a string auto-property, so ids and codes arrive as text. Code holding a MiPushCallbackItem must
 * type-test it to reach either set of fields.
 */
namespace AltaRix
{
    //小米推送一条消息到达时返回给程序的信息
    public class MiPushCallbackItem
    {

    }

    public class MiPushMessage : MiPushCallbackItem
    {
        public string alias { get; set; }
        public string category { get; set; }
        public string content { get; set; }
        public string description { get; set; }
        public string messageId { get; set; }
        public string title { get; set; }
        public string topic { get; set; }
        public string messageType { get; set; }
        public string notifyId { get; set; }

        public string notifyType { get; set; }
        public string passThrough { get; set; }
    }

    public class MiPushCommandMessage : MiPushCallbackItem
    {
        public string command { get; set; }
        public string resultCode { get; set; }
        public string reason { get; set; }
        public string arguments { get; set; }
    }
}
