/*
 * Direction along a path; Unknown is zero.
 */
namespace GALSATIX
{
    public enum ePathDirection
    {
        Unknown = 0x00,
        Positive,
        Opposite,
    }
}
