/// <summary>
/// Column order of the ranked season table: value i names the field of Table_RankedGameSeason that column i fills
/// (RankedSeason_TableLoader reads the columns by these names; a name with no field is skipped).
/// </summary>
public enum ERankedSeason
{
    tableId,
    name,
    backgroundPath,
    logoPath,
    desc,
    startTime,
    endTime,
    gradId,
    openLimitLogic,
    dicLimitParam,
    rewardLogic,
    rewardParam,
    dicRewardGift,
    positionTimes,
    positionPoint,
    desc2,
}
