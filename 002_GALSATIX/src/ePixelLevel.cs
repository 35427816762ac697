/// <summary>
/// Render resolution.
/// </summary>
public enum ePixelLevel
{
    For_320p,
    For_360p,
    For_480p,
    For_720p,
    For_960p,
    For_1080p,
}
