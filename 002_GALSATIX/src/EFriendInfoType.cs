//用于策划表的序列编号
public enum EFriendInfoType
{
    Icon = 0,
    Name,
    IconFrame,
    Level,
    Time,
    RaceNum,
    Fleet,
	LastRace,
    OnlineState,
    Exp,
    Vip,
    CarTplId,
    CarPerfor,
    /// <summary>
    /// Max equals 13, the number of info fields listed before it.
    /// </summary>
    Max
}
