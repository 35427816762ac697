/// <summary>
/// Kind of a car appearance adjustment: the row of the facade debug table and the request type.
/// </summary>
public enum EEquipFacadeAdjustType
{
    EEquipFacadeAdjustType_Adjust = 1,
    EEquipFacadeAdjustType_Adjust_Super,
}
