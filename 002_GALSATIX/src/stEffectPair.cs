/// <summary>
/// One effect of a skill trigger (a slot of T_SkillTrigger): the effect id, its two values and how
/// long it lasts.
/// </summary>
public struct stEffectPair
{
    public int iEffectID;
    public float fEffectValue;
    public float fEffectValue1;
    public float fSkillEffectLastTime;
}
