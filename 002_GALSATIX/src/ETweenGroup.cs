/// <summary>
/// UIPlayTween groups of a screen: its open and close animations.
/// </summary>
public enum ETweenGroup
{
    Open = 1,
    Close = 2,
}
