/*
 * View styles; FixedStyle and NaturalStyle come after MaxValue (3) and take 4 and 5.
 */
namespace GALSATIX
{
    public enum eGALSATIXCameraViewStyle
    {
        ActionStyle = 0,
        ApproachingStyle,
        VirtualStyle,
        MaxValue,
        FixedStyle,
        NaturalStyle,
    }
}
