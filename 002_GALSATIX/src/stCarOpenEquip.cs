/// <summary>
/// An equipment slot of a car: the quality at which it opens and the equipment table id.
/// </summary>
public struct stCarOpenEquip
{
    public int qulity;
    public int iTableId;
}
