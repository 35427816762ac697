/// <summary>
/// Which cars a skill effect may work on (column 6 of T_SkillEffect).
/// </summary>
public enum EWorkObjectAllowed
{
}
