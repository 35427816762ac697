/*
 * Transitions that move the camera state machine between states; NullTransition is zero.
 */
namespace GALSATIX.CameraFMS
{
    public enum eCameraTransition
    {
        NullTransition = 0x00,
        ReleaseLock,
        LeaveFloor,
        NormalNitroActive,
        PrefectNitroActive,
        NitroEnd,
        FlyToHighestPoint,
        DropToFloor,
        StartReversing,
        OverChangingDirectionSpeed,
        CountDownFinish,
        ResetFinish,
        Destroyed,
        DirectionSwitchingFinish,
        QuickReset,
        /// <summary>
        /// MaxTransition is 15, one past QuickReset, so new entries go above it.
        /// </summary>
        MaxTransition,
    }
}
