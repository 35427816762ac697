/// <summary>
/// Wheel position of a car part, in the order of CarDataConfig.CarWheelPositionKey.
/// </summary>
public enum eGameCarPartPositionType
{
    FrontLeft,
    FrontRight,
    BackLeft,
    BackRight,
    MaxValue,
}
