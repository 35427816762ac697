/*
 * Steering smoothing modes: Basic (0) or FPSBased (1).
 */
namespace GALSATIX
{
    public enum eSteerSmoothingMode
    {
        Basic = 0x00,
        FPSBased,
    }
}
