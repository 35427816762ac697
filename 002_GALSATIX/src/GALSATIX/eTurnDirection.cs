/*
 * Turn direction: UnTurn (0) for no turn, then Left and Right.
 */
namespace GALSATIX
{
    public enum eTurnDirection
    {
        UnTurn = 0x00,
        Left,
        Right,
    }
}
