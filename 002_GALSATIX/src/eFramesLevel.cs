/// <summary>
/// Quality tier kept in the FramesLevel preference; 0 is unset, 1 to 3 the GPU tier of the mobile table.
/// </summary>
public enum eFramesLevel
{
    Unknown = 0,
    Low = 1,
    Medium = 2,
    High = 3,
}
