/*
 * Minimap icon states; MaxValue is 3, the number of real states.
 */
namespace GALSATIX
{
    public enum eGALSATIXMiniMapSpriteState
    {
        Normal = 0,
        Destroyed,
        ExitGame,
        MaxValue,
    }
}
