/*
 * State machine state IDs; MaxStateID is 10, one past the nine real states.
 */
namespace GALSATIX
{
    public enum eFMSStateID
    {
        NullStateID = 0x00,
        NormalDriving,
        OvertakeCar,
        SideCollision,
        Chasing,
        Drifting,
        Nitro,
        Jumping,
        Destoyed,
        DecelerationWaiting,
        MaxStateID,
    }
}
