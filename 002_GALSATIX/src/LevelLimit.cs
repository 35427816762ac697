/// <summary>
/// One entry limit of a level checked against a car (Level_TableLoader.CheckLevelLimit): its kind,
/// the required value and its display text, and whether the car passes.
/// </summary>
public struct LevelLimit
{
    public bool bCan;
    public ELevelLimitType type;
    public string name;
    public int iValue;
}
