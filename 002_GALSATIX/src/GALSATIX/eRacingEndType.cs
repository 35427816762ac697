/*
 * Race end kinds: Normal or one of three knockout kinds; Unknown is zero.
 */
namespace GALSATIX
{
    public enum eRacingEndType
    {
        Unknown = 0x00,
        Normal,
        TimeKnockout,
        BackwardMovingKnockout,
        AllowedMaxGamingTimeKnockout,
    }
}
