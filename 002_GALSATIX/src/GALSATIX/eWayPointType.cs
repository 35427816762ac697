/*
 * Waypoint kinds: main point or branch point; Unknown is zero.
 */
namespace GALSATIX
{
    public enum eWayPointType
    {
        Unknown = 0x00,
        MainPoint,
        BranchPoint,
    }
}
