/// <summary>
/// 功能类
/// </summary>
public enum EFuncModeType
{
    Main = 0,
    Shop,
    Wharf,
    Garage,
    Torphy,
    Map,
    WhareHouse,
    /// <summary>
    /// The explicit 7 equals the implicit next value, so numbering runs 0 to 14 unbroken.
    /// </summary>
    VIP = 7,
    GarageOther,
    MainTask,
    DayTask,
    SetFram,
    Rank,
    Friend,
    Email,
}
