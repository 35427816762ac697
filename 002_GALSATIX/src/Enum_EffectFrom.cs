/// <summary>
/// Origin of a skill effect added to a car.
/// </summary>
public enum Enum_EffectFrom
{
    Effect_from_Skill,
}
