/// <summary>
/// Direction of a revolving object.
/// </summary>
public enum eRotationDirection
{
    ClockWise,
    AntiClockWise,
}
