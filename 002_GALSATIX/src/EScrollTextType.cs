/// <summary>
/// Text style of a UIScrollText.
/// </summary>
public enum EScrollTextType
{
    Normal,
    Gold,
}
