/// <summary>
/// Key of a limit map (dicLimit) of the level and grading tables: 6 is the lowest licence tier
/// (see Level_TableLoader.CheckQulityLimit).
/// </summary>
public enum ECarKeyType
{
    Tier = 6,
}
