/// <summary>
/// Two equip styles: Normal is 0 and Warehouse is 1.
/// </summary>
public enum EEquipStyle
{
	Normal = 0,
    Warehouse,
}
