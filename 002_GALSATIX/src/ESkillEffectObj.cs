/// <summary>
/// Target of a skill trigger's effects (column 5 of T_SkillTrigger).
/// </summary>
public enum ESkillEffectObj
{
    SKILLEFFECTOBJ_INVALIDE,
}
