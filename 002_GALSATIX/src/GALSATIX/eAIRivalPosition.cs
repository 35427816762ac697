/*
 * Side a rival is on, with NoRival at zero.
 */
namespace GALSATIX
{
    public enum eAIRivalPosition
    {
        NoRival,
        Right,
        Left,
    }
}
