/// <summary>
/// Where a task's Go button leads (first part of column 14 of the task table).
/// </summary>
public enum ETaskGoType
{
    None = 0,
    LastLevel,
    BestBossLevel,
    TorphyLevel,
    WharfView,
    NormalShop,
    CarStrengthen,
    GoldHand,
    JoinPVP,
    SaiDaoSaiSi,
    AlamLevel,
    GetGas,
    Garage,
    Recharge,
    Chapter,
    ActivityView,
    FunctionOpen,
    Task_Jizhuangxiang,
    Shop_Gaojizhuangxiang,
    GetExp,
}
