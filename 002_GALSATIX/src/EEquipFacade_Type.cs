/// <summary>
/// Kind of a car appearance slot in an equip request.
/// </summary>
public enum EEquipFacade_Type
{
    EEquipFacade_Type_CarFacade = 0,
}
