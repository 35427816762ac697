/*
 * Push broadcast kinds: unknown at zero, then push messages and command messages.
 */
namespace AltaRix
{
    public enum eMiPushBroadcastType
    {
        Unknown = 0x00,
        PushMessage,
        CommandMessage,
    }
}
