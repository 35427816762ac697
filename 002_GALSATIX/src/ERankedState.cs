/// <summary>
/// State of the ranked season; the order matters (Start and later mean the season runs).
/// </summary>
public enum ERankedState
{
    Null = 0,
    NoStart,
    Start,
    Process,
    Finish,
    Reward,
}
