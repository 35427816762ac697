/// <summary>
/// Condition that feeds a skill's gauge (column 14 of T_SkillBase); INVALID marks skills that never take part.
/// </summary>
public enum ESkillTriggerCond
{
    SKILLTRIGGER_COND_INVALID,
    SKILLTRIGGER_COND_REFRESH,
    SKILLTRIGGER_COND_SkillExpAdd,
}
