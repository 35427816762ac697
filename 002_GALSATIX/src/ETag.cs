/// <summary>
/// Custom tag held in CustomTags.
/// </summary>
public enum ETag
{
    Untagged = 0,
}
