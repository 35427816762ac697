/// <summary>
/// Kind of notice that UINoticeMsg shows; MaxCount ends the list.
/// </summary>
public enum NoticeMsgType
{
    TaskReward,
    Reward,
    LevelNotice,
    EmailEconomicMsg,
    FunctionMsg,
    GuideMsg,
    GuideNoticeMsg,
    MaxCount,
}
