/// <summary>
/// Handler of a skill effect type (CSkillEffectTrigger.GetTriggerDeal): applies the effect to the
/// player on Effect_Start and undoes it on Effect_Stop; false when it could not act.
/// </summary>
public delegate bool TriggerEffect(Enum_TriggerType triggerType, Character player, CSkillEffect skilleffect);
