/*
 * Branch role of a way element: normal, branch start or branch end.
 */
namespace GALSATIX
{
    public enum WayBranchType
    {
        Normal,
        BranchStart,
        BranchEnd,
    }
}
