/// <summary>
/// Kind of a container (box).
/// </summary>
public enum EContainer_Type
{
    ECT_Silver = 1,
    ECT_Gold,
    ECT_Purple,
}
