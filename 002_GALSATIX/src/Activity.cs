/// <summary>
/// Values after SignIn are numbered implicitly; Style10 and Style17 pin explicit values, so 9 and
/// 16 are never used.
/// </summary>
public enum ActivityStyle
{
	Normal = 1,		//普通
    Reward,			//奖励
	ExChange ,		//兑换
    Gas,			//加油
    Style5 ,		//整点×次数领取
	SignIn,			//整点签到
    MonthCard,		//月卡
    PerformanceRank,//业绩排行
    Style10 = 10,   //领取礼包
    Style11,        //冲级送礼
    Style12,        //随机礼包
    Style13,        //等级点领取货币 
    Style14,        //累计充值
    Style15,        //累计登陆
    Style17 = 17     //累计消费
}
/// <summary>
/// Values are explicit logic ids and must match the data table.
/// </summary>
public enum ActivityLogic
{
    MonthCard1 = 103,          //月卡消耗
    MonthCard2 = 104,		   //月卡购买
	LevelTarget1 = 107,		   //等级目标
}

public enum ActivityStatus
{
    UnOpen,
	Open,
	Finish,
	Delete,
	TimesOut,
	None,
}

public enum EActivityButton
{
	tableId = 0,			//活动类型ID
    normalState,            //普通状态
    pressedState,           //按下状态
    disableState,           //灰色状态
	Max
}

/// <summary>
/// Column indexes into the activity data table. Values jump to 34 and 37, so columns 31 to 33 and
/// 36 have no name here.
/// </summary>
public enum EActivityTimeLimitData
{
	iTableId = 0,
    groupId ,           // 组ID(同一组的活动不能同时触发)
    groupIndex,         // 组内执行顺序(执行顺序从低到高)
    activityType,       // 活动类型
	sName,              // 活动名称
	startTimeType,		// 开始时间类型0-有具体开始时间,1-无限制
    startTimeFormat,    // 开始时间格式
    startTime,          // 开始时间
	endTimeType,		// 结束时间类型0-有具体结束时间,1-无限制
    endTimeFormat,      // 结束时间格式
    endTime,            // 结束时间
    giftTimeType,       // 领取奖励时间类型
    giftTimeFormat,     // 领奖时间格式
    giftStartTime,      // 领奖时间
    giftEndTime,        // 领奖结束时间
    nextActivity,       // 下一个活动ID
    fatherActivity,     // 父级活动ID
    duration,           // 参与这个活动持续时间(分钟)
    describe,		    // 活动描述
    logicId,            // 处理逻辑
    iLogicnum1,         // 处理逻辑
    iLogicnum2,         // 处理逻辑
    iLogicnum3,         // 处理逻辑
    iLogicnum4,         // 处理逻辑
    unitMoney,          // 活动价格
    prizeItem,          // 领取次数可获得物品         
    prizeTimes,         // 每次领取可得物品数量
    prizeDate,          // 领取函件时间
    deductType,         // 消耗类型(0-钻石/1-人民币/2-视频观看完成)
    Mail,               // 邮件顺序
    /// <summary>
    /// Explicit value; entries above it must stay at 30 or below.
    /// </summary>
    prizeCondition = 34, // 领取条件(前置任务)
    activityPic,		// 活动图片
    rewardTip = 37,		// 奖励提示
	Max
}

/// <summary>
/// Column indexes into the advertisement table; Max is the column count.
/// </summary>
public enum EAdvertisement
{
	tableId,
	minLevel,
	maxLevel,
	maxCount,
	resPath,
	timeCheckType,
	timeParameter1,
	Max,
}

public struct ActivityBuyCheck
{
    public bool success;
    public int rechargeid;
}
