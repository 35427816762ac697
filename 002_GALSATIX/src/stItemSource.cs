/// <summary>
/// One place an item drops: the kind of source and the table id of that source.
/// </summary>
public struct stItemSource
{
    public EItem_Source eItemSource;
    public int iTableId;
}
