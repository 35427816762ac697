/// <summary>
/// Column indexes. NameIcon is 10 and ShowPic is set to 13, so columns 11 and 12 have no name here.
/// </summary>
public enum EContainerShop
{
    TableId,
    Debug, //0表示正式  1表示测试
    MaxFreeTimes, //最大免费次数
    FreeInterval, //免费间隔时间
    GoodsId, //物品ID
    Type, //消耗类型ID 金币  钻石
    Sort, //排序编号
    Title, //商店里物品title
    TitleDes, //物品描述
    Describe, //物品文本描述
    NameIcon, //名称图片
    ShowPic = 13, //商品展示图片
}
