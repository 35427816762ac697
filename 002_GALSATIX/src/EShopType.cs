/// <summary>
/// Shop kind: the shop id of the server and column 14 of the goods table; ShopManagerModel
/// makes one shop for each value from 0 to 6.
/// </summary>
public enum EShopType
{
    Normal = 0,
    VIP,
    Prize,
    BlackMarket,
    WharfPoint,
    WharfExchange,
    Max,
}
