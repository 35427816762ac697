public enum EDBKey_Shop
{
    /// <summary>
    /// Field indexes 0 to 5 of a saved shop record.
    /// </summary>
    ulId = 0,               //  ulId
    RefreshTime,            //  上一次刷新的时间
    RefreshNum,             //  当日刷新次数
    dicCommodity,           //  商品列表
    nextRefreshTime,        //  下次刷新时间
    Status,                 //  礼包购买状态
}
