/*
 * Kinds of camera switch, with UnKnown at zero.
 */
namespace GALSATIX
{
    public enum eGALSATIXCameraSwitchingType
    {
        UnKnown,
        ViewStyleSwitching,
        DroppingToGroundSwitching,
    }
}
