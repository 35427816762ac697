/// <summary>
/// Guide the player chose (EBaseInfoDBKey.GuideType, stored as int).
/// </summary>
public enum ESelectGuideType
{
    Newer = 0,  //新手
    Older = 1,  //老手
}
