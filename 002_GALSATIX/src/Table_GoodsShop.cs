/*
 * Places goods in a shop with an order, discount, group, and display and purchase limits, and
 * applies the discount to prices.
 */
using System;

public class Table_GoodsShop: Table_DataBase
{
    public int				                _iGoodsId;				        //商品ID
    public int                              _iShopId;                       //商店ID
    public int                              _iOrder;                        //商品排序
    
    public int                              _iDiscount;                  //道具折扣
    public int                              _GoodsGroupId;               //商品组合id

    //购买显示
    public bool                             _bShowLimit;                    //商品是否存在购买前显示
    public int                              _iShowLimit;                    //商品购买显示限制

    //购买限制
    public bool                             _bBuyLimit;                     //商品是否存在购买限制
    public int                              _iBuyLimit;                     //商品购买限制

    //显示
    public string                          _sGoodsDes;                              //备注

    //对价格进行打折
    public int GetPriceAfterDiscount(int price)
    {
        // _iDiscount is read as parts of 10000. For example, price 250 with _iDiscount 8000 gives
        // 250 / 10000.0 * 8000 = 200.
        double newPrice = price / 10000.0 * _iDiscount;
        // AwayFromZero sends halves upward for positive prices, so 17.5 becomes 18. The rounded
        // value is turned into text and parsed back into an int.
        int newIntPrice = int.Parse(System.Math.Round(newPrice, System.MidpointRounding.AwayFromZero).ToString());
        return newIntPrice;
    }
}
