/// <summary>
/// Kind of rank list, the "type" of the server's rank reply; Max is the count.
/// </summary>
public enum ERankType
{
    LevelRank = 0,
    CarRank,
    GoldRank,
    PVPRank,
    FriendRank,
    ERankedGameLocalS,
    ERankedGameFriend,
    ERankType_Star,
    ERankType_Normal_Star,
    ERankType_High_Star,
    ERankType_CarPerformance,
    Max,
}
