/// <summary>
/// Warehouse tab: None until a tab is chosen; the others are the bag categories they list.
/// </summary>
public enum EWarehouseTypeUI
{
    None = -1,
    All = EGameBag_Category.EGameBag_All,
    Material = EGameBag_Category.EGameBag_Material,
    BluePrint = EGameBag_Category.EGameBag_Blueprint,
}
