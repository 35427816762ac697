/// <summary>
/// How a skill effect is shown (column 8 of T_SkillEffect).
/// </summary>
public enum ESHOWSTYLE
{
}
