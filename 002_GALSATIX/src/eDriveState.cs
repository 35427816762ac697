/// <summary>
/// Driving state of a car's physics.
/// </summary>
public enum eDriveState
{
    Normal,
    Locked,
    Drifting,
    Wrecked,
    FlatSpin,
    Soaring,
    BarrelRoll,
}
