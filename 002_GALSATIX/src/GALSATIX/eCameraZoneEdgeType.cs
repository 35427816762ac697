/*
 * Which camera zone edges count: both (zero), only the start, or only the end.
 */
namespace GALSATIX
{
    public enum eCameraZoneEdgeType
    {
        Both = 0x00,
        OnlyStart,
        OnlyEnd,
    }
}
