/// <summary>
/// A material slot of an equipment's upgrade: the material, the count needed, the equipment and
/// whether the material is already in it.
/// </summary>
public class ItemMaterialInfoUI
{
    public int iTableId;
    public int iCount;
    public ulong ulEquipId;
    public bool bEquip;
}
