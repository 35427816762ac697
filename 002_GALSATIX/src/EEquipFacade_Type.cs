/// <summary>
/// Kind of a car appearance slot in an equip request: the handlers read type 0 as a colour, 1 as an
/// applique and 2 as a facade part in a slot.
/// </summary>
public enum EEquipFacade_Type
{
    EEquipFacade_Type_CarFacade = 2,
}
