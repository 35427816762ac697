/// <summary>
/// Index of a long attribute of the player in a stAttrStruct.
/// </summary>
public enum EPlayerLongAttribute
{
    PlayerLongAttr_CarUniqueID = (int)EPlayerAttributeIndex.eAttribute_CurrentCarId,
}
