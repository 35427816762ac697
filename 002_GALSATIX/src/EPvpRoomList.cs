/// <summary>
/// Column order of the PvP room list table: value i names the field of Table_PvpRoomList that column i fills
/// (PvpRoomList_TableLoader reads the columns by these names; a name with no field is skipped).
/// </summary>
public enum EPvpRoomList
{
    iTableId,
    iMaxPlayer,
    iOwnerTime,
    iFullSStrengthTime,
    iPrepareTime,
    iLockTime,
    iChatNum,
    iChatInterval,
    iRecommend,
    iLevelParameter,
    iGradeParameter,
    listChatRecommend,
    partake,
    addAI,
}
