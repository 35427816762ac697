/// <summary>
/// Column order of the time-limited activity table: value i names the field of Table_ActivityTimeLimitOpen that column i fills
/// (ActivityTimeLimitOpen_TableLoader reads the columns by these names; a name with no field is skipped).
/// </summary>
public enum ETimeLimitActivityOpen
{
    iTableId,
    openType,
    openQueue,
    listChildId,
    showLevel,
    viewStyle,
    sort,
    activityName,
    activityNameDes,
    des,
    limitIcon,
    activityStyle,
    param,
    accuDes,
    timeType,
    dropTimes,
    btnType,
    sNameIcon,
    sSkipPic,
}
