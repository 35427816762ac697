/*
 * Camera path kinds, each a single bit so they can be combined.
 */
namespace GALSATIX
{
    public enum eGALSATIXCameraPathType
    {
        UnKnown = 0,
        FreeMode = 1 << 0,
        StaticAlongPath = 1 << 1,
        DynamicAlongPath = 1 << 2,
        FixedPosition = 1 << 3,
    }
}
