/// <summary>
/// 赛道赛数据状态
/// </summary>
public enum ETrackState : int
{
    /// <summary>
    /// 不可挑战
    /// </summary>
    NoChallenge,
    /// <summary>
    ///可挑战
    ///</summary>
    Gaming,
    /// <summary>
    /// 不显示
    /// </summary>
    NoShow,
    /// <summary>
    /// 不显示,时间倒计时
    /// </summary>
    Open,
}
