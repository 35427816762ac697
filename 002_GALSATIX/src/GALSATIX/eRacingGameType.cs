/*
 * Race formats: point-to-point, circuit or time knockout; Unknown is zero.
 */
namespace GALSATIX
{
    public enum eRacingGameType
    {
        Unknown = 0x00,
        PointToPoint,
        Circuit,
        TimeKnockout,
    }
}
