/// <summary>
/// 数据库中, 章节奖励字段
/// </summary>
public enum EDBKey_Chapter
{
    /// <summary>
    /// Field indexes of a saved chapter-reward record.
    /// </summary>
    TableId = 0,
    Reward,
    FinishChapter,
}
