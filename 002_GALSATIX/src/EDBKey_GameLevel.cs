/// <summary>
/// 数据库中, 对于关卡数据的枚举
/// </summary>
public enum EDBKey_GameLevel
{
    /// <summary>
    /// Field indexes of a saved level record, in storage order. Level_Max equals the field count,
    /// 17.
    /// </summary>
    Level_TableID = 0,          //关卡ID
    Level_CreateTime,           //创建时间
    Level_GetStarNum,           //最高获得的星星数
    Level_MaxSpeed,             //最高速度
    Level_SingleWrapTime,       //最快单圈时间
    Level_AllWrapTime,          //总用时
    Level_BestLapUseCarID,      //最佳时间使用的载具ID
    Level_EnterTimes,           //进入关卡次数
    Level_LastTime,             //最后一次进入时间
    Level_Status,               //关卡状态
    /// <summary>
    /// Per its comment, three digits are stored per reward, for up to five rewards.
    /// </summary>
    Level_RewardItemPoint,		//奖励物品标志 多个奖励时记三位，共计5个
    Level_Talk,                 //记忆文本
    bSuccess,
    LastResetTime,//重置时间
    ResetTimes,//重置次数
    isRewarded,//是否已经领取最后一圈奖励
    newStar,//胜星
    Level_Max
}
