/// <summary>
/// Warehouse sort order, saved in ePlayerPrefs.WareHouseSortType.
/// </summary>
public enum ESortType
{
    UpToDown,
    DownToUp,
}
