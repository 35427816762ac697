/*
 * Carries a shop reply: shop type, item index and count, and any reward items granted.
 */
using System.Collections.Generic;

public class IShopResponse : ResponseBase
{
    /// <summary>
    /// 商店类型
    /// </summary>
    public EShopType shopType;
    /// <summary>
    /// 物品索引
    /// </summary>
    public int index;
    /// <summary>
    /// 物品数量
    /// </summary>
    public int itemCount;

    public List<AddItemInfo> listReward;
}
