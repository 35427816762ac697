/// <summary>
/// Kind of rank list, the "type" of the server's rank reply, from 1 (0 is no board chosen, which
/// UIRankPanel skips); Max is past the last.
/// </summary>
public enum ERankType
{
    LevelRank = 1,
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
