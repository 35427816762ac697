/// <summary>
/// Events that a scroll view item passes to its owner.
/// </summary>
public enum eSVItemEventType
{
    CLICK,
}
