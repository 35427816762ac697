/// <summary>
/// Result of the start-line pre-acceleration.
/// </summary>
public enum ePreAccelerateType
{
    Invalid,
    Normal,
    Perfect,
}
