/// <summary>
/// State of a skill: whether it may fire.
/// </summary>
public enum ESkillState
{
    SkillState_NotActivate,
    SKillState_CanTrigger,
}
