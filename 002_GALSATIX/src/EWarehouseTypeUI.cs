/// <summary>
/// Warehouse tab: None until a tab is chosen.
/// </summary>
public enum EWarehouseTypeUI
{
    None,
    All,
    Material,
    BluePrint,
}
