/// <summary>
/// Column indexes 0 to 6 for container data rows.
/// </summary>
public enum EContainerData
{
    TableId,
    PositionType, //存储类型  现有属性、新增、新款、自选组
    InitLock, //1开启，0关闭
    UnLockType, //解锁消费物品类型,1表示钻石
    UnlockCost, //解锁所用，钻石数值
    ExistTime, //新款、自选组物品时长（天）
    Sort, //排序编号
}
