/*
 * Speed trap modes; values start at one, so zero matches no member.
 */
namespace GALSATIX
{
    public enum eSpeedTrapMode
    {
        HighestTotalSpeed = 0x01,
        HighestSpeed,
    }
}
