/*
 * AI decision flags; each is its own bit, so several can be combined with bitwise OR, and Unknown
 * is zero.
 */
namespace GALSATIX
{
    public enum eAIDecisionType
    {
        Unknown = 0x00,

        TargetToNitro = 1 << 0x00,
        TargetToOvertake = 1 << 0x01,
        TargetToSideStuck = 1 << 0x02,
        TargetToDrifting = 1 << 0x03,
        TargetToDeceleration = 1 << 0x04,
    }
}
