/// <summary>
/// Column order of the PvP play table: value i names the field of Table_PvpPlay that column i fills
/// (PvpPlay_TableLoader reads the columns by these names; a name with no field is skipped).
/// </summary>
public enum EPvpPlay
{
    iTableId,
    Debug,
    Name,
    eMatchType,
    iParam1,
    iParam2,
    iParam3,
    iParam4,
    changePlayType,
    changeMap,
    Desc,
}
