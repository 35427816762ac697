/// <summary>
/// UIPlayTween groups of a guide speaker portrait.
/// </summary>
public enum Enum_PlayTween
{
    Show = 1,
    Hide = 2,
    Idle2Talk = 3,
    Talk2Idle = 4,
    Idle2Hide = 5,
}
