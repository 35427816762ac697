/*
 * Checkpoint item kinds with Checkpoint at one; zero matches no member.
 */
namespace GALSATIX
{
    public enum eCheckpointItemType
    {
        Checkpoint = 0x01,
        Sector,
        SpeedTrap,
    }
}
