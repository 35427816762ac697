/// <summary>
/// Recipe ids of the item make requests: the iRecipeTableid that GameBagManagerControl sends and
/// that MarkItemParam reports back; they are the recipe rows of T_Item that the screens send and check.
/// </summary>
public static class TableRecipeData
{
    public const int Recipe_INSTALL_EquipStrengthen = 700004;
    public const int Recipe_INSTALL_EquipAdvanced = 700002;
    public const int Recipe_INSTALL_Sophistication = 700005;
    public const int Recipe_INSTALL_UseItem = 700006;
    public const int Recipe_INSTALL_SellItem = 5;
}
