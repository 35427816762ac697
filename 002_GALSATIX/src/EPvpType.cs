/// <summary>
/// Column order of the PvP type table: value i names the field of Table_PvpType that column i fills
/// (PvpType_TableLoader reads the columns by these names; a name with no field is skipped).
/// </summary>
public enum EPvpType
{
    iTableId,
    listMatch,
    listMapGroup,
}
