/// <summary>
/// An item id with a count: a reward, a cost or a shop entry.
/// </summary>
public struct stItemInfo
{
    public int _iItemId;
    public int _iItemNum;
}
