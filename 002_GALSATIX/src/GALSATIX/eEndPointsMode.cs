/*
 * End-point modes: AUTO (0), AUTOCLOSED (1) and EXPLICIT (2).
 */
namespace GALSATIX
{
    public enum eEndPointsMode
    {
        AUTO = 0x00,
        AUTOCLOSED,
        EXPLICIT,
    }
}
