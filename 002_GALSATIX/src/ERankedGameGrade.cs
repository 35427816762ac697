/// <summary>
/// Column order of the ranked grading table: value i names the field of Table_RankedGameGrading that column i fills
/// (RankedGrading_TableLoader reads the columns by these names; a name with no field is skipped).
/// </summary>
public enum ERankedGameGrade
{
    tableId,
    Debug,
    groupId,
    name,
    gradingSet,
    gradingPointMin,
    gradingPointMax,
    dicLimit,
    riseTime,
    riseRanking,
    riseReachTimes,
    riseSucceedPoint,
    riseFailPoint,
    declineTime,
    declineRanking,
    declineReachTimes,
    declineSucceedPoint,
    declineFailPoint,
    playId,
    nextSeasonPoint,
    riseGift,
    integra,
    gradeIcon,
    nameIcon,
    listAIScore,
    Desc,
    GradeDesc,
    Remark,
}
