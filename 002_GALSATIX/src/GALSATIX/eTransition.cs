/*
 * Transitions for the state machine; NullTransition is zero.
 */
namespace GALSATIX
{
    public enum eTransition
    {
        NullTransition = 0x00,
        ForwardRangeHaveCar,
        OvertakeFinish,
        ForwardRangeHaveNitro,
        ForwardRangeDisapperanceNitro,
        Jumping,
        OnFloor,
        Drifting,
        Destroyed,
        SideCollision,
        SideSepration,
        ResetFinish,
        OvertakeTestingFailed,
        OvertakeTestingSuccess,
        /// <summary>
        /// MaxTransition is 14, one past the last real transition, so new entries go above it.
        /// </summary>
        MaxTransition,
    }
}
