/// <summary>
/// Display group of a time-limited activity (Table_ActivityTimeLimitOpen.viewStyle).
/// </summary>
public enum ViewStyle
{
    Normal = 0,             //普通活动
    NewPlayer = 1,          //新手活动
    HuiGui = 2,             //回归活动
    ShouChong = 3,          //首充
    ShouChongEffect1 = 4,   //首充特效
    CarPerformanceTarget = 5, //赛车性能目标
    GoldCard = 6,           //金卡
    Carnival = 7,           //嘉年华
    Other = 8,
}
