/// <summary>
/// What an extra use bought with the constant table's prices is for (column 2 of that table).
/// </summary>
public enum EUseExtraType
{
    UseExtraType_Exp = 0,
    UseExtraType_Gas,
    UseExtraType_refreshShop,
}
