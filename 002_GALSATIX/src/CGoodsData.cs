/// <summary>
/// Holds one shop goods row: the item it grants and how many, the currency and price, the shelf
/// position, on-shelf and quick-buy flags, a store product identifier, a discount, the shop it
/// belongs to, and a group id with an extra-drop count and rate. It derives from Table_DataBase, so
/// ToString prints every public property by reflection.
/// </summary>
public class CGoodsData : Table_DataBase
{
    public int                      _iTableId { get; set; }				//商品ID
    public string                   _sNameKey { get; set; }				//商品名称
    public string                   _sDesKey { get; set; }				//商品描述
    public string                   _sIcon { get; set; }				//商品图标
    public int                      _iItemId { get; set; }				//商品道具
    public int                      _iItemNum { get; set; }				//商品数量
    public EEconomic_Type           _eMoneyType { get; set; }			//经济类型
    public int                      _iPrice { get; set; }				//商品价格
    public int                      _iPos { get; set; }					//商品位置
    public bool                     _bOnShelf { get; set; }				//是否上架
    public bool                     _bFastBuy { get; set; }				//是否快捷购买
    public string                   _sIOSAppstore { get; set; }		    //商品唯一识别标识
    public int                      _iDiscount { get; set; }            //道具折扣
    public EShopType                _eShopType { get; set; }            //商店类型：商城、车行、竞技场等
    public int                      _iGroupId { get; set; }             //组合id 
    public int                      _iDropCount { get; set; }           //额外掉落次数  
    public int                      _iRate { get; set; }                //掉落几率  

}
