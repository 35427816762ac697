/*
 * Event payload pairing a MiPush broadcast kind with an untyped callback object.
 */
namespace AltaRix
{
    //从MI广播出去的数据
    public class MiPushBroadcast : EventManager.EventParamInterface
    {
        public eMiPushBroadcastType BroadcastType;
        public object CallbackData;
    }
}
