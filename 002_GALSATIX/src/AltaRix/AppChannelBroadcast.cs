/*
 * Event payload pairing a channel broadcast kind with an untyped callback object.
 */
namespace AltaRix
{
    //渠道消息广播
    public class AppChannelBroadcast : EventManager.EventParamInterface
    {
        public eAppChannelBroadcastType BroadcastType;
        public object CallbackData;
    }
}
