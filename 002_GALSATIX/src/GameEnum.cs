/*
 * Shared game enums: bus and button states, the ordered keys of the player's base-info record,
 * channel and black-shop states, area, challenge and achievement types, a balance-log field order,
 * chat keys, info fields, speaker items and channels, and draw types. No logic lives here; meaning
 * rests on each member's number, so inserting a member without an explicit value shifts every
 * later one.
 */
using UnityEngine;

public enum EBusState
{
    Idle = 0,              //待机
    Move,                  //移动
    Dead,				//死亡
}

public enum EBtnState
{
    None,
    Equip,      //装备
    UnLock,     //解锁
    Adjust,     //调教
    Save,       // save修改
}

public enum EBaseInfoDBKey //数据库按顺序连续
{
    /// <summary>
    /// Values run unbroken from 0 to RechargeNumToday at 39; the database relies on this order, so
    /// a new key belongs at the end.
    /// </summary>
    EBaseInfoDBKey_PlayerUniqueID = 0,        //玩家唯一ID号
    EBaseInfoDBKey_PlayerName = 1,                  //玩家名字
    EBaseInfoDBKey_PlayerSex,                   //玩家性别
    EBaseInfoDBKey_Head,                        //玩家头像
    EBaseInfoDBKey_HeadFrame,                   //头像秋
    EBaseInfoDBKey_VipLevel,                    //VIP等级
    EBaseInfoDBKey_PlayerGrade,                 //玩家等级
    EBaseInfoDBKey_CurrentCarUniqueID,          //当前车辆UniqueID,数据库中不存储该项，该项值与当前车子结构中的OwnCarUniqueID相同
    EBaseInfoDBKey_AllStartNum,                 //总星数
    EBaseInfoDBKey_PlayerEXP,                        //玩家当前经验
    EBaseInfoDBKey_PVPSuccessCount,              //PVP模式下玩家赢的次数
    EBaseInfoDBKey_RecoverGasBeginTime,         //用来记录活力值恢复点的时间变量
    EBaseInfoDBKey_RecoverTicketBeginTime,      //用来记录征战令恢复点的时间变量
    EBaseInfoDBKey_AllChongZhiValue,            //总充值额度。
    EBaseInfoDBKey_FirstChongZhi,               //第一次充值,0为已经充过，1为没有充过
    EBaseInfoDBKey_BuyGasCount,              //购买活力值次数     
    EBaseInfoDBKey_BuyGameCoinCount,				//购买金币数量	
    EBaseInfoDBKey_BuyTicketCount,				//购买征战令数量	
    GuideType,								//新手引导类型
    EBaseInfoDBKey_GuideNo,                      //引导进度
    EBaseInfoDBKey_MonthCardTime,               //月卡过期时间
    EBaseInfoDBKey_DiamondCardIsFirst,          //钻石周卡是否为第一次领取
    EBaseInfoDBKey_ModifyNameTimes,             //改名次数
    EBaseInfoDBKey_VipGiftId,                   //当前领取的Vip礼包档次
    NotSayTimes,                                //玩家禁言次数
    isNewPlayer,                                //是否是新玩家
    isFirstPay,                                 //是否首次付费
    isHuiGuiActivity,                           //是否召回活动
    /// <summary>
    /// In parts per ten thousand, so 2500 means 25 percent.
    /// </summary>
    QuickRatio,									//玩家加速比例(万分比)
    PVPGetFirst,                                //玩家PVP夺冠信息
    TomorrowActivity,                           //玩家是否购买明日活动
    lastLoginTime,
    CupMatchNum,
    eAttribute_PvpCount,                        //玩家PVP次数
    SayMsg,                                     //玩家对话
    SayMsgInfo,                                 //玩家对话
    RankLevelId,            // 玩家竞钻排名等级
    RechargeNum,
    OperationMode, // 操控模式
    RechargeNumToday,    //今日充值额度
};

public enum EChannelState
{
    /// <summary>
    /// LastTime is -1, apart from the display states that start at Normal (0).
    /// </summary>
    LastTime = -1, //上一次
    Normal = 0, //正常
    Recommend = 1, //推荐
    NewChannel = 2, //新上线
    Hot = 3, //火爆
}

public enum EBlackShopState
{
    NotOpen = 0,//今日不开启
    Open = 1,   // 开启
    Close = 2,  //关闭
    End = 3,    //标记tag，结束
    LastOpen = 4, //记录下次开启。复用状态，开启前一分钟记录时时间
}

public enum EAreaType
{
    None,
	EAreaType_Raining=1,	//下雨区
	EAreaType_Shadow,		//阴影区
	EAreaType_Animation,	//动画区
}

public enum ChallengeState
{
    normal = 0,
    torphy,
    track,
    stamina,
}

public enum EAchievementConditionType
{
    Start = 0,
    PassImportantLevel,
    PassBosssLevel,
    EquipStrengthen,
    BuyGoods,
    OpenBox,
    JoinPVP,
    Hook,
    MonthCard,
    BuyGold,
    /// <summary>
    /// Values jump from BuyGold (9) to AccountLevel at 100 and skip 102 before OwnCarNum at 103, so
    /// Max is 104 and not a count.
    /// </summary>
    AccountLevel = 100,
    PassTheLevel,
    OwnCarNum = 103,
    Max,
}

public enum EAchievementType
{
    Car = 0,
    Hit,
    Drift,
    Rank,
    Story,
    SynthSize,
    Max,
}

public enum EApplique_PosType
{
    EApplique_CarAll = 0,
    EApplique_Max,
}

public enum EBalanceLog
{
    /// <summary>
    /// Counts from 0 to nitroSpeedTime at 35, with no Max entry.
    /// </summary>
    CarNum = 0,
    CarId,
    CarStar,
    CarPrefPoints,
    LoadingTime,
    AVGFPS,
    MinFPS,
    MaxFPS,
    MaxMemory,
    AVGMemory,
    OperationScore,
    NitroBlue,
    CityDestroy,
    PefectNitrogen,
    Drifting,
    RiseSky,
    BarreRoll,
    CastDown,
    TrafficControl,
    TrafficParalysis,
    PefectDrive,
    BestSingleCricle,
    PefectSingleCricle,
    FreeHit,
    PefectNitroTime,
    NitroYellow,
    HitMySelf,
    HitWall,
    FinishTime,
    tableId,
    isWin,
    rank,
    brakeTime,
    skyCount,
    nitroSpeedCount,
    nitroSpeedTime,
}

public enum EChatDBKey
{
    /// <summary>
    /// Icon through LoudSpeaker sit at 4 to 11, the same order as EChatInfoType's 0 to 7, so each
    /// key equals the matching info type plus 4.
    /// </summary>
    Uid = 0,
    Type,
    owenId,
    sendId,
    Icon,
    IconFrame,
    Name,
    Time,
    Info,
    Level,
    Vip,
    LoudSpeaker,
    MiMessage,
    Body,
    Max,
}

public enum EChatInfoType
{
    Icon = 0,
    IconFrame,
    Name,
    Time,
    Info,
    Level,
    Vip,
    LoudSpeaker,
    Max,
}

public enum EChatPropType
{
    /// <summary>
    /// SmallLoudSpeaker is 1 and BigLoudSpeaker 2, one above the matching EChatSpeakerType values.
    /// </summary>
    None = 0,
    SmallLoudSpeaker,
    BigLoudSpeaker,
}

public enum EChatSpeakerType
{
    SmallSpeaker = 0,
    BigSpeaker,
    Max,
}

public enum EChatState
{
    Succeed = 0,
    Sending,
    Failed,
}

public enum EChatType
{
    World = 0,
    Fleet,
    Single,
    Room,
    Max,
}

public enum EChouJiangType
{
    Normal = 1,
    Diamond,
    Max,
}
