/// <summary>
/// Column order of T_StaminaMatch: value i names the field of Table_StaminaMatch that column i fills
/// (StaminaMatch_TableLoader; MaxValue is the column count reads the columns by these names; a name with no field is skipped).
/// </summary>
public enum EStaminMatch
{
    tableId,
    Type,
    Level,
    Name,
    MatchName,
    Icon,
    AnimName,
    Desc,
    FrontTask,
    dicReward,
    PrefectReward,
    PlayerLevel,
    PR,
    PerfectPR,
    Number,
    Time,
    ACCTime,
    ACCConsumeTime,
    MaxValue,
}
