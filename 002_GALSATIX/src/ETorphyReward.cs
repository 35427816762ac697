/// <summary>
/// Column order of the cup reward table: value i names the field of Table_TorphyReward that column i fills
/// (TorphyReward_TableLoader reads the columns by these names; a name with no field is skipped).
/// </summary>
public enum ETorphyReward
{
    tableId,
    groupId,
    type,
    order,
    listRank,
    dicReward,
    rewardName,
    rewardDesc,
}
