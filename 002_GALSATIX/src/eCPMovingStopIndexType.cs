/// <summary>
/// Where a camera path movement stops; MaxIndex runs to the last point.
/// </summary>
public enum eCPMovingStopIndexType
{
    MaxIndex,
}
