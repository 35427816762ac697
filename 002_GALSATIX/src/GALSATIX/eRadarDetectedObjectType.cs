/*
 * Kinds of object a radar can report; Unknown is zero.
 */
namespace GALSATIX
{
    public enum eRadarDetectedObjectType
    {
        Unknown = 0x00,
        Wall,
        UtilityCar,
        Player_NPCCar,
        Nitro,
        JumpingPlatform,
    }
}
