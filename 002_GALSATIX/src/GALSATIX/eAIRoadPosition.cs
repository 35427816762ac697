/*
 * Road side, with UnKnown at zero, then Right and Left.
 */
namespace GALSATIX
{
    public enum eAIRoadPosition
    {
        UnKnown,
        Right,
        Left,
    }
}
