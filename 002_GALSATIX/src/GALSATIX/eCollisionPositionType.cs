/*
 * Side struck in a collision; NotCollision is zero.
 */
namespace GALSATIX
{
    public enum eCollisionPositionType
    {
        NotCollision,
        Left,
        Right,
        Head,
        Tail,
    }
}
