/// <summary>
/// Column order of T_SceneChallengeSummary: value i names the field of Table_TrackChallenge that column i fills
/// (Track_TableLoader reads the columns by these names; a name with no field is skipped).
/// </summary>
public enum ETrackChallenge
{
    tableId,
    sceneId,
    playId,
    dicOpenLimit,
    dicEnterLimit,
    resultGroupId,
    roomScreen,
    challengeName,
    iconBG,
    desc,
}
