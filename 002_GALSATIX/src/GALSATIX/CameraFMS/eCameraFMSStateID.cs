/*
 * State IDs for the camera state machine; NullStateID is zero.
 */
namespace GALSATIX.CameraFMS
{
    public enum eCameraFMSStateID
    {
        NullStateID = 0x00,
        LockState,
        NormalState,
        FlyRisingState,
        FlyDroppingState,
        NormalNitroState,
        PrefectNitroState,
        SwitchingToRevereState,
        ReversingState,
        ResetForwardState,
        DestroyedState,
        ViewStyleSwitching,
        /// <summary>
        /// MaxStateID is 12, one past the last real state.
        /// </summary>
        MaxStateID,
    }
}
