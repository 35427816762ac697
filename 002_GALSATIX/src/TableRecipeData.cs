/// <summary>
/// Recipe ids of the item make requests: the iRecipeTableid that GameBagManagerControl sends and
/// that MarkItemParam reports back.
/// </summary>
public static class TableRecipeData
{
    public const int Recipe_INSTALL_EquipStrengthen = 1;
    public const int Recipe_INSTALL_EquipAdvanced = 2;
    public const int Recipe_INSTALL_Sophistication = 3;
    public const int Recipe_INSTALL_UseItem = 4;
    public const int Recipe_INSTALL_SellItem = 5;
}
