/*
 * Key events for passive skills; Unknown is zero and RunningStart is one.
 */
namespace GALSATIX
{
    public enum ePassiveSkillKeyEvent
    {
        Unknown = 0x00,
        RunningStart = 0x01,
        SlightCollision,
        Destroyed,
        TriggerNitro,
    }
}
