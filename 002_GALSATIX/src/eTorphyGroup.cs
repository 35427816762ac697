/// <summary>
/// Column order of the cup group table: value i names the field of Table_TorphyGroup that column i fills
/// (TorphyChildTableLoader reads the columns by these names; a name with no field is skipped).
/// </summary>
public enum eTorphyGroup
{
    iTableId,
    name,
    iStartTimeType,
    sStartTime,
    iEndTimeType,
    sEndTime,
    iGiftStartTimeType,
    sGiftStartTime,
    iGiftEndTimeType,
    sGiftEndTime,
    sTorphyPic,
    sDescribe,
    listChild,
}
