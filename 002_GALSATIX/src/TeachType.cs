/// <summary>
/// Kind of guide UIGuidePanel shows (args[1]).
/// </summary>
public enum TeachType
{
    Guide,
    Teach,
}
