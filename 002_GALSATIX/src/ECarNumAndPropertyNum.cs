/// <summary>
/// Attribute index of a player's rank in a stAttrStruct.
/// </summary>
public enum ECarNumAndPropertyNum
{
    Rank = (int)EPlayerAttributeIndex.RankLevelId,
}
