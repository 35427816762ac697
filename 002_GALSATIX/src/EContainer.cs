/// <summary>
/// Column indexes for the container table, numbered 0 upward in column order.
/// </summary>
public enum EContainer
{
    TableId,
    ContainerType,
    Debug, //debug标签，0表示正式  1表示debug
    FirstDraw, //首抽时间
    RoutineDraw, //常规抽取时间
    TimeDebLocking, //时间抽取解锁条件
    BuyDebLocking, //购买抽取解锁条件
    Icon,
    TopIcon,
    ShowItems,
    Sell,
}
