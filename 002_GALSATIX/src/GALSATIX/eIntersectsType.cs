/*
 * Intersection direction: forward, backward, left or right; None is zero.
 */
namespace GALSATIX
{
    public enum eIntersectsType
    {
        None = 0x00,
        Forward,
        Backward,
        Left,
        Right,
    }
}
