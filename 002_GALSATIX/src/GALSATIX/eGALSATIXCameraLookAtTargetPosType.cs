/*
 * Camera look-at point choices; MaxValue is 2, the number of choices.
 */
namespace GALSATIX
{
    public enum eGALSATIXCameraLookAtTargetPosType
    {
        DefaultCenter,
        AnchorCenter,
        MaxValue,
    }
}
