/*
 * Message IDs that drive the camera state machine, numbered consecutively from zero.
 */
namespace GALSATIX.CameraFMS
{
    public enum eCameraFMSMessageID
    {
        TriggerLock = 0x00,
        TriggerNormalDrivingStart,
        TriggerFlyDroppingStart,
        TriggerFlyDroppingToFloor,
        TriggerCollisionNotDestroyed,
        TriggerDestroyed,

        TriggerNitroStart,
        TriggerPerfectNitroStart,
        TriggerNitroEnd,

        TriggerStartReversing,
        TriggerStartForwardFromReversing,

        TriggerFlatSpin,
        TriggerBarrelRoll,

        TriggerRecoverFinish,

        TriggerQuickReset,

        TriggerPreAcc,

        /// <summary>
        /// MaxMessgeID comes after the last trigger, so its value, 16, equals the number of
        /// triggers; new triggers go above it to keep that true.
        /// </summary>
        MaxMessgeID,
    }
}
