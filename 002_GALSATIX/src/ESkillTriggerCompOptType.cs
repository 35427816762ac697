/// <summary>
/// Comparison of a skill trigger (column 3 of T_SkillTrigger): the gauge value against the trigger's parameter.
/// </summary>
public enum ESkillTriggerCompOptType
{
    SKILLTRIGGER_COMPOPT_EQUAL,
    SKILLTRIGGER_COMPOPT_GRATERTHAN,
    SKILLTRIGGER_COMPOPT_LESSTHAN,
    SKILLTRIGGER_COMPOPT_GRATEREQUAL,
    SKILLTRIGGER_COMPOPT_LESSEQUAL,
    SKILLTRIGGER_COMPOPT_MODEQUALZERO,
}
