/// <summary>
/// Recipe table id of a make request.
/// </summary>
public enum ECreate
{
    ECreate_EquipStreng = TableRecipeData.Recipe_INSTALL_EquipStrengthen,
    ECreate_EquipAdvanced = TableRecipeData.Recipe_INSTALL_EquipAdvanced,
}
