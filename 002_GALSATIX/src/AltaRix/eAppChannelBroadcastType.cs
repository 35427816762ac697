/*
 * Kinds of channel broadcast, with zero reserved for an unknown kind.
 */
namespace AltaRix
{
    public enum eAppChannelBroadcastType
    {
        Unknown = 0x00,
        LogIn,
        Error,
        Recharge,
    }
}
