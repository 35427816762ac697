public enum EErrorCode
{
    /// <summary>
    /// Only 0 means success. Every other value is a failure reason sent between server and client.
    /// </summary>
    ErrorCode_Success = 0,
    /// <summary>
    /// Values from here are implicit and depend on order. Inserting a line renumbers every later
    /// code until the next explicit value.
    /// </summary>
    ErrorCode_AchievementRewradFailed,  //ntGetReward 失败
    ErrorCode_NetDataIsNull,                   //为发现数据
    ErrorCode_DataIsNull,                   //为发现数据
    ErrorCode_GameItemIsNull,               //未发现物品
    ErrorCode_TplNull,                      //物品配置表写为发现
    ErrorCode_DataError,               //数据格式错误
    ErrorCode_BagTypeError,            //未定义bag类型错误
    ErrorCode_BagFull,                 //背包满了
    ErrorCode_AddItemFailed,            //添加物品失败
    ErrorCode_DelItemFailed,            //添加物品失败
    ErrorCode_GameItemNotEnough,               //物品不足
    ErrorCode_StrengthLevelNotEnough,   //强化等级不足
    ErrorCode_GoldNotEnough,                   //金币不足
    ErrorCode_DiamondNotEnough,                   //钻石不足
    ErrorCode_GasNotEnough,                   //油量不足
    ErrorCode_TicketNotEnough,                   //代金券不足
    ErrorCode_HangUpNotEnough,               //挂机币不足
    ErrorCode_ResetItemFail,            //成功将强化等级降到一级失败
    ErrorCode_StrengthLevelLimit,       //客户端传来的强化等级超过表数据
    ErrorCode_SortMismatch,             //物品分类不匹配，强化的物品必须是强化分类，进阶的物品必须是进阶用的物品，洗练的物品必须是洗练用的物品
    ErrorCode_NumMinus,                 //物品数量不合理
    ErrorCode_Unusable,                 //该物品只能使用一次
    ErrorCode_MaterialMismatching,             //材料不匹配
    ErrorCode_NeedMaterialCountMismatching,     //材料数量不匹配
    ErrorCode_NeedMaterialListIsEmpty,      //所需材料列表为空
    ErrorCode_QualityHigherOwners,                 //物品品质高于拥有者
    ErrorCode_HaveTopQuality,             //物品已达顶级品质
    ErrorCode_AddItemNumIs0,            //增加的物品数量为0
    ErrorCode_CanNotAdvanced,            //不能进阶
    ErrorCode_HaveColour,            //已经获得该款车漆
    ErrorCode_HaveApplique,            //已经获得该款车贴
    ErrorCode_NoHaveColour,            //已经获得该款车漆
    ErrorCode_NoHaveApplique,            //已经获得该款车贴
    ErrorCode_HaveFacade,				//已经拥有该饰品
    ErrorCode_NoFacade,					//未拥有该饰品
    ErrorCode_UnLockedFacadeFailed,		//解锁外观物品失败
    ErrorCode_NotHaveUnLocked,			//不是可解锁外观物
    ErrorCode_NotCanSell,            //不可以兑换
    ErrorCode_UseCountNotEnough           ,         //使用物品数量不足
    ErrorCode_UseItemCountIs0,            //增加的物品数量为0
    ErrorCode_SellItemCountIs0,            //兑换的物品数量为0
    ErrorCode_LevelNotExsit,//关卡不存在
    ErrorCode_CurCarNotExsits,//当前车辆不存在

    ErrorCode_BrandLimit,//品牌限制
    ErrorCode_CarLimit,//车辆限制
    ErrorCode_CountryLimit,//国家限制
    ErrorCode_QulityLimit,//品牌限制
    
    ErrorCode_InGamingControlIsNull,    //挂机控制器为空
    ErrorCode_LevelHangUpStateNotEnter,    //挂机关卡尚未进入游戏
    ErrorCode_LevelOvertopDayTimesLimit,    //关卡挂机次数已经超过
    ErrorCode_NormalLevelOnlyOpenOneTimes,    //普通挂机关卡每日只有一次
    ErrorCode_HangUpInfoIsNull,    //挂机信息为空
    ErrorCode_AssetLevelInHoldState,    //成长关卡处于托管中

    ErrorCode_TorphyCurrentCarIsNull,    //奖杯信息-没有设置当前车辆-为空

    ErrorCode_TorphyNotExsits,    //奖杯信息-不存在

    ErrorCode_ShopItemNotEnough,    //商店物品不足
    ErrorCode_ShopBuyFailed,    //商店购买失败
    ErrorCode_PlayerGradeNotEnough,    //玩家等级不足
    ErrorCode_ShopRefreshCountNotEnough,    //玩家刷新次数不足

    ErrorCode_GasEnough,    //汽油已经足够了不需要购买
	ErrorCode_BuyGasCountTooMany,    //购买汽油次数太多
	ErrorCode_BuyGoldCountTooMany,    //购买金币次数太多

    //扭蛋机相关模块的错误码
    ErrorCode_CostIs0,    //抽奖的消费是0
    ErrorCode_MianFeiChouJiangCiShuNotEnouth,    //抽奖的消费是0

    //补签
    ErrorCode_HaveSignIn,    //因为玩家今天已经签过，所以不用补签
    ErrorCode_LeiJiCountTooBig,    //累计奖励，领取的数量链接太大
    ErrorCode_haveLiangQuLeiji,    //领取过了

    ErrorCode_ActivityNotDaCheng,//活动未达成
    ErrorCode_ActivityJiangLiLingQU,//活动已领取
    ErrorCode_ActivityNoOpen,//活动已领取
    ErrorCode_ActivityTimeLimit,//活动领取超过了一定时间

    TaskNotExsit,//任务不存在
	//=============================================================================
	//以下是中心服务器返回给客户端的消息	

    ErrorCode_PlayerNotExsit,
    ErrorCode_AdvancedGaiLvFaild,
    ErrorCode_OverResetLevelLimit,

    ErrorCode_ClientNetDataError,//客户端传来的数据有错，无法解析
    ErrorCode_ChapterRewardError,//章节奖励数据不存在

    ErrorCode_ChapterStarEnough,//星星大于比例，领取保险

    ErrorCode_PassWordError,//密码错误
    ErrorCode_SynchClient,//账号在其他地方登陆了
    ErrorCode_InitGame,//账号在其他地方登陆了
    ErrorCode_SynchServer,//服务器中账号与下面对不上
    ErrorCode_AccountExist,//账号存在
    ErrorCode_RegisterFail,//注册失败
    
    
    ClientSendParamError,//客户端传来的参数错误或者为空
    ModelError,//客户端传来的参数错误或者为空
    ServerRunError,//服务器代码报错了
    OtherLoginTheAccount,//客户端传来的参数错误或者为空

    PacketIndexError,//客户端传来的参数错误或者为空
    WebpacketStructError,//客户端传来的参数错误或者为空

    ErrorCode_BuyTicketCountTooMany,    //购买汽油次数太多
    
    WebPacketAnalysisError,//反序列化websocket的数据出错
    DealPacketError,//处理客户端消息出错

    PacketError,// 封包错误，应当重连
    PacketContinue,// 封包继续，本条无效
    HttpError, // http异常
	PcaketException,		// 收到指定消息, 但客户端未处理的异常
    HttpTimeOut, //遇到超时

    AccountNotRegister,//用户未注册
    NotHanging,//不处于挂机系统
    NotStartHanging,//还未开始挂机
    NotUntilHangingTime,//还未到可领取时间
    GetHangingReward,//领取挂机奖励
    NetProcess,//有正在进行中的网络消息
    SingleNotRegister,//未注册player，却进行了抽奖操作
    PlayerIDNULL,

    ModelNULL,//Model对象为空
    Shop_ItemHasBuy,    //已经购买了该物品
    TimeNotmatch,    //和服务器时间记录不匹配
    PlayerLevelLimit,    //和服务器时间记录不匹配
    TaskHasReward,    //和服务器时间记录不匹配
    CarColorExist,    //已经有了这款车漆了 - 不能购买
    HasGetReward,//不能重复领取
    NameRepeat,
    AchievementHasFinish,
    Activity_NotFinishGoal,//活动未完成没有被领取条件
    Activity_TimeError,//在没到活动领取时间领取活动
    GiftHasBuy,//领取礼包
    eid_selfFriendMore, // 发送请求，本方好友队列已满
    eid_OtherFriendMore, // 发送请求，对⽅方的好友队列已满
    eid_HaveFriend, // 发送请求，已经有该玩家的好友了
    ServerSendNULL,

    AccountNotActivate,//该账号没有激活，先去激活
    ActivationCodeWrong, //激活码错误
    ActivationCodeUsed,  //激活码已使用过
    ActivateSuccess,    //激活成功

    //PVP房间相关
    PVPRoom_NotExist,//房间不存在
    RoomPassword, //房间密码错误

    PVPRoom_PlayerFull,//玩家满了
    PVPRoom_InGame,//玩家满了
    PVPRoom_InTheRoom,//玩家满了
    PVPRoom_RoomLock,//玩家满了

    PVPRoom_NotHaveRoom,//没有包含该玩家的房间

    LinkGameServerFailed,//连接GameServer失败

    /// <summary>
    /// Set to 150, so the next line evaluates to 151.
    /// </summary>
    activity_22_UnOpen = 150,//活动没开
    ErrorCode_FacadePointNotEnough,    //外观积分不足
    /// <summary>
    /// Set to 160, so EmailNotExist through SDKBuyProductDone take 161 to 166.
    /// </summary>
    StartTimeError = 160,//开始时间不对

    EmailNotExist,//邮件不存在
    SDKLoginSessionFailed,//登录SDK失败
    SDKGetOrderIdFailed,   //获取单号失败
    SDKBuyProductFailed,  //购买失败
    SDKBuyProductExecuted,//单号已经执行
    SDKBuyProductDone,//单号已经执行
   
    /// <summary>
    /// Set to 172. LatticeOpened through SynDataSame take 173 to 176.
    /// </summary>
    ChannelFull = 172,//频道满了

    LatticeOpened,//已存在该格子
    LatticeNotUnLock,//格子未解锁
    LatticeTime,//格子时间不存

    SynDataSame,//同步，存档相同

    /// <summary>
    /// Set to 179. The next lines run implicitly through Track_Buy_Error at 186.
    /// </summary>
    eid_DecryptFail= 179,//解密失败

    ServerNotOpen,
    ServerClosed,
    ServerService,
    ServerExceptionable,//服务器状态异常    


	
	//试跑
    Track_Enter_NotEnoughCount, //进入试跑次数不足
    Track_Buy_NotEnoughCount,   //购买试跑次数不足
    Track_Buy_Error,            //扣钱失败

    /// <summary>
    /// From here on every code has an explicit value, grouped by feature: 189 and up for
    /// parameters, 200s, 300s for social, 327 and up for the stamina race.
    /// </summary>
    eid_ClientSendParamErrorCarDebug= 189,//客户端传来 测试车辆 的参数错误或者为空
    eid_ClientSendParamErrorLogin= 190,//客户端传来 登陆 的参数错误或者为空
    eid_ClientSendParamErrorStrength= 191,//客户端传来 强化物品 的参数错误或者为空
    eid_ClientSendParamErrorData= 192,//客户端传来 请求数据 的参数错误或者为空
    eid_ClientSendParamErrorHead= 193,//客户端传来 头 的参数错误或者为空
    
    eid_User_Offline = 194,         //对方已离线
    
    GiftCodeAlreadyReceived	= 203,		//礼包已领取
    GiftCodeNotExist	= 204,		//礼包不存在
    GiftCodeWrong	= 205,		//礼包错误（当使用其他社区激活码到本社区领取礼包）
    GiftCodeUsed	= 206,		//礼包已使用
    Account_Banned	= 207,		// 被禁言/禁号

    eid_Shop_Not_Buy = 210,         //商店物品未购买
    eid_Migration_PasswordExists = 211,//游戏ID已有密码
    eid_Migration_HasBind = 212,     //已绑定
    eid_Migration_CodeError = 213,  //验证码错误
    eid_Migration_NotSetPassword = 214,  //玩家未设置密码
    eid_Migration_PasswordError = 215,  //密码错误
    eid_BindGameCenter_BindedError = 216,   //已发送申请邮件
    //以下是好友相关
    Friend_SendGasFull = 300,	//对方汽油箱已满
    Friend_RecvGasFull = 301,	//我的汽油箱已满
    Friend_ApplyFull = 302,//您的请求队列已满.

    LatticeNumFull = 304,//格子数达到上限


    //聊天相关
    Chat_Banned = 310,//禁言
    InTheBlackList = 311,//在黑名单里不能添加为管理员

    eid_GiftCodeSimilar = 312,
    eid_GiftCodeLose = 313,
    eid_GiftCodeOverMax = 314,

    //好友相关3
    FriendInFriendList = 320,       // 已经是好友
    FriendInSendList = 321,     // 之前申请过好友,已加入对方的请求列表
    FriendInRecvList = 322,// 我的申请列表中,已经存在对方请求

    Activity_CannotReward = 323,
    Activity_VipNotEnough = 324,

    //体力赛
    eid_Enduro_CarIdError = 327,        //非法的车Id（不存在等）
    eid_Enduro_ParamCarsError = 328,    //必要的车不存在于体力赛
    eid_Enduro_PRError = 329,    //没有足够的空间来存放自己的车
    eid_Enduro_PlayerLevelError = 330,    //玩家级别不足
    eid_Enduro_MatchIdError = 331,    //无效的体力赛Id
    eid_Enduro_StateError = 332,    //无该体力赛在进行中
    eid_Enduro_ReceiveAward = 333,    //领奖的时候
    eid_Enduro_CarStateError = 334,    //通过车状态判断，无效的请求（不在体力赛中等等）
    eid_Enduro_DeleteError = 335,    //删除体力赛时失败（自己所有的车都已经报名等）
    eid_Enduro_ACCConsumeTimeError = 336,    //加速消耗的时机错误
    eid_Enduro_FinishTimeError = 337,    //体力赛完结金额需要返还

    /// <summary>
    /// Written with 146, below the neighbouring values, so its position in the list does not set
    /// its number.
    /// </summary>
    Activity_BuyCountNotEnough = 146,
    /// <summary>
    /// 999 is a catch-all value, far above the other codes.
    /// </summary>
    PacketReceiveHandlerError = 999     //封包处理方法出错
}
