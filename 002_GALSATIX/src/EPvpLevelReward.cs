/// <summary>
/// Column order of the PvP level reward table: value i names the field of Table_PvpLevelReward that column i fills
/// (PvpLevelReward_TableLoader reads the columns by these names; a name with no field is skipped).
/// </summary>
public enum EPvpLevelReward
{
    level,
    dicQuickFinish1,
    dicQuickFinish2,
    dicQuickFinish3,
    dicQuickFinish4,
    dicQuickFailed1,
}
