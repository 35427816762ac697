/// <summary>
/// Numeric keys into the constant configuration table, shared by client and server. Changing any
/// value breaks table lookups, so add new ids with explicit numbers.
/// </summary>
public enum EConstant_ID
{
     /// <summary>
     /// Entries from here up to AssetLevel_ChanChuLeiJiShiJianLimit are numbered implicitly.
     /// Inserting or reordering anything here shifts every later id until the explicit value 86.
     /// </summary>
     ConstantId_AttributeMAX_Speed = 0, //属性表_速度_上限+
     ConstantId_AttributeMAX_ACC, //属性表_ACC_上限+
     ConstantId_AttributeMAX_Controllability, //属性表_操控_上限+
     ConstantId_AttributeMAX_Braking, //属性表_刹车_上限+
     ConstantId_AttributeMAX_ShiftingSpeed, //属性表_换档速度_上限+
     ConstantId_AttributeMAX_AirPower, //属性表_气动力_上限+
     ConstantId_AttributeMAX_VehicleWeight, //属性表_车身重量_上限+
     ConstantId_AttributeMAX_N2O, //属性表_氮气_上限+
     ConstantId_AttributeMAX_ChassisHeight, //属性表_底盘高度_上限+
     ConstantId_AttributeMAX_Stronger, //属性表_强化_上限+
     /// <summary>
     /// Car-level caps mirror the attribute-table caps above in the same order, ten entries apart.
     /// For example, Speed is 0 and 10, Stronger is 9 and 19.
     /// </summary>
     ConstantId_CarAttributeMAX_Speed, //车_速度_上限+
     ConstantId_CarAttributeMAX_ACC, //车_ACC_上限+
     ConstantId_CarAttributeMAX_Controllability, //车_操控_上限+
     ConstantId_CarAttributeMAX_Braking, //车_刹车_上限+
     ConstantId_CarAttributeMAX_ShiftingSpeed, // 车_换档速度_上限+
     ConstantId_CarAttributeMAX_AirPower, //车_气动力_上限+
     ConstantId_CarAttributeMAX_VehicleWeight, //车_车身重量_上限+
     ConstantId_CarAttributeMAX_N2O, //车_氮气_上限+
     ConstantId_CarAttributeMAX_ChassisHeight, //车_底盘高度_上限+
     ConstantId_CarAttributeMAX_Stronger, //车_强化_上限+
     /// <summary>
     /// The default currency ids 20 to 25 follow the first six EEconomic_Type entries in the same
     /// order.
     /// </summary>
     ConstantId_Default_Diamond, //默认钻石
     ConstantId_Default_GoldCoin, //默认金币
     ConstantId_Default_Medal, //默认勋章
     ConstantId_Default_Gas, //默认汽油
     ConstantId_Default_Ticket, //默认代金券
     ConstantId_Default_TeamPoint, //默认团队赛积分
     ConstID_Deceleration,                                  //减速运动
     ConstID_QuickSlidingGestureMaxTime,                    //快速滑动时间的最大值,单位：秒
     ConstID_StopRotationMinValue,                          //失去控制时，摄像机调整时的最小值
     ConstID_YMaxElevation,                                 //推拉时，摄像机的上摄像角度
     ConstID_YMaxDepression,                                //推拉时，摄像机的下摄像角度
     /// <summary>
     /// Per the existing notes, the X and Y sliding rates are kept equal for the quaternion camera.
     /// </summary>
     ConstID_SlidingSpeedRateForX,                          //Y轴方向滑动速度(注意x轴和y轴要一致，因为相机本身采用旋转四位数，防止死锁发生)
     ConstID_SlidingSpeedRateForY,                          //X轴方向滑动速度(注意x轴和y轴要一致，因为相机本身采用旋转四位数，防止死锁发生)
     ConstantId_Default_CritTimes, //默认暴击倍数
     ConstantID_CarSwitchMovingSpeed, //车库换车时，车速移动的速度，米/秒
     ConstantID_CarBirthDistanceToRightScreenPoint, //车库出生点距离右侧屏幕的距离
     ConstantID_Trick_CastDown, //摔机奖励
     ConstantID_Trick_PefectNitrogen, //完美氮气奖励
     ConstantID_Trick_Drift, //漂移奖励
     ConstantID_Trick_RiseSky, //冲天奖励
     ConstantID_Trick_CityDestroy, //城市破坏者奖励
     ConstantID_Trick_FreeHit, //随便撞奖励
     ConstantID_Trick_TrafficControl, //交通管制奖励
     ConstantID_Trick_TrafficParalysis, //交通瘫痪奖励
     ConstantID_Trick_PefectDrive, //完美飙车奖励
     ConstantID_Trick_BestSingleCricle, //至臻单圈
     ConstantID_Trick_PefectSingleCricle, //完美单圈
     ConstantID_Match_MaxGameTime, //对局最大时间
     ConstantID_Match_GameStartAnimTime, //对局开始镜头动画时间
     ConstantID_Match_JingSuEndFrontTime, //镜像动画结束，判断是否为血腥一刀的时间
     ConstantID_Match_Elimination_Delay, //  淘汰赛中，排名最后一名的玩家AI轮转时间
     ConstantID_Match_Elimination_Loop, // 淘汰赛中，排名不是最后一名的玩家AI轮转时间     
     /// <summary>
     /// Per its comment, the car-attribute maximums are listed as speed, N2O, ACC, control, then
     /// posture.
     /// </summary>
     ConstantID_CarAttr_MaxSpeed, // 车辆数值的最大值_5个数值排序方式：速度、N2O、ACC、操控、体态
     ConstantID_CarAttr_N2O,
     ConstantID_CarAttr_ACC,
     ConstantID_CarAttr_CaoKong,
     ConstantID_Shop_RefreshTime, //商店固定刷新时间
     ConstantID_NormalShop_RefreshIntervalTime, // 普通商店时间间隔
     ConstantID_VIPShop_RefreshIntervalTime, // vip商店时间间隔
     ConstantID_BlackShop_RefreshIntervalTime, // 黑市商店的刷新时间
     ConstantID_TeamShop_RefreshIntervalTime, // 工会商品刷新时间
     ConstantID_MedalShop_RefreshIntervalTime, //勋章商品刷新时间
     ConstantID_NormalShop_RefreshPrice,
     ConstantID_VIPShop_RefreshPrice,
     ConstantID_BlackShop_RefreshPrice,
     ConstantID_TeamShop_RefreshPrice,
     ConstantID_MedalShop_RefreshPrice,
     ConstantID_RecoverGasTime, //恢复一次油量的时间
     ConstantID_BuyGas_BasePrice, // 购买油量数值默认钻石
     ConstantID_BuyGas_BaseValue, // 购买油量数值默认数值
     ConstantID_BuyGameCoin_BasePrice, // 购买金币数值默认钻石
     ConstantID_BuyGameCoin_BaseValue, // 购买金币数值默认钻石
     ConstantID_BuyGameCoin_BaoJiLv, // 购买金币暴击概率
     ConstantID_BuyGameCoin_BaoJiBeiShu, // 购买金币暴击倍率
     AssetLevel_Gold_BaiFenBi,
     AssetLevel_MaterialBaiFenBi,
     AssetLevel_JieSuanTime_JianGe,
     AssetLevel_ChanChuLeiJiShiJianLimit,
     /// <summary>
     /// Explicit numbering resumes here. The implicit run ends at 77, so ids 78 to 85 are not used.
     /// </summary>
     ConstantID_HangUpTimeConst = 86, //挂机按照异常方式计算，每一小时为3000量（时间倍数）
     ConstantID_DefaultNitrogenMax = 87, //玩家胎体值上限
     ConstantID_DefaultNitrogen = 88, //玩家默认氮气
     ConstantID_NitroPiaoYi = 89, // 完美飘移氮气获得
     ConstantID_NitroTengKong = 90, // 滕空氮气获得
     ConstantID_NitrogenGunTong = 91, // 滚筒氮气获得
     ConstantID_NitrogenShuiPingLuoXuan = 92, // 水平落旋氮气获得
     ConstantID_NitrogenWanMeiJiaShi = 93, // 完美加时氮气获得
     ConstantID_NitrogenJiaoTongGuanZhi = 94, // 交通管制氮气获得
     ConstantID_NitrogenJiaoTongTanHuan = 95, // 交通瘫痪氮气获得
     ConstantID_NitrogenJIaoXingMianZhuang = 96, // 绞进面墙氮气获得
     ConstantID_NitrogenChengShiPoHuai = 97, // 城市破坏氮气获得
     ConstantID_NitrogenZhuangHuaiDuiShou = 98, // 撞坏对手氮气获得
     ConstantID_ChouJiangMianFeiCishu = 99, //抽奖免费次数上限
     ConstantID_ChouJiangMianFeiJianGeShiJian = 100, // 普通抽奖免费时间隔
     ConstantID_ChouJiangMianFeiJianGeShiJian_Zuanshi = 101, // 钻石抽奖免费时间间隔
     ConstantID_ChouJiangPuTong1CiHuaFei = 102, //普通抽奖付费单抽花费
     ConstantID_ChouJiangPuTong10CiHuaFeiZheKou = 103, //普通抽奖付费10抽花费
     ConstantID_ChouJiangZuanShiHuaFei = 104, //钻石抽奖单抽花费
     ConstantID_ChouJiangZuanShi10CiHuaFeiZheKou = 105, //钻石抽奖10抽花费
     ConstantID_BuQianBaseCost = 106, //每次补签的初始价格
     BuQianDiZengDiamondCost = 107, //每次补签递增的花费
     MeiCiZengYouGasCount = 108, //通过分享图片增加汽油数量
     FriendTuiJianLevelCha = 109, //对方终端中，推荐好友部分，与玩家等级相差多少级
     RequstResponseFriendCount = 110, //每次获取推荐好友列表时，返回的数量
     InGame_Notice_JianGeTime = 111, //对局内小广播信息推送间隔时间
     InGame_Notice_LimitCount = 112, //对局内每次推送小广播信息数量限制
     InGame_AI_Rank_Hide_Distance = 113, //对局中，排名显示的相对距离
     InGame_AI_Rank_Scale_Distance = 114, //对局中，玩家头顶小房子显示距离
     Strengthen_Equip_UnLock_Material = 115, //强化解锁格子所需材料
     XiLianGeShu = 116, //装备系统中，洗链界面可洗链数
     TipsWaitTime = 117, //飘字ConstantID_TipsWaitTime等待时间
     ResetLevelCostDiamond = 118, //噶关卡重置钻石花费数值
     PVPUpdateMaxCount = 119, //PVP信息界面一次刷新最大数量
     SecondPropertyDropRatio = 120, //装备的次要属性随机的最大范围比率（百分比）
     PlayerHeadFrameMaxCount = 121, //参与判断头像框的数量
     PlayerHeadMaxCount = 122, //参与判断头像的数量
     CupMatchTicketBaseCost = 123, //杯赛门票的默认消耗（代金券数量）
     CupMatchTicketMaxNum = 124, //门票代金券数量上限
     /// <summary>
     /// Ids 125 to 128 are skipped, and so are 133 and 160 to 173.
     /// </summary>
     GuideCar = 129, //玩家强制新手指引车id
     ExChangeGoldTimes = 130, //金币兑换钻石所需的条件（累计为收到的钻石数量）
     HangUpSecondTime = 131, //挂机一次产出的时间（增益资源、事件、乘数效益等的初始参考时间）
     HangUpCostDiamond = 132, //一次性领取所有挂机收益时的钻石花费（原始收益不翻倍，需支付的钻石数）
     MonthCardTotleNum = 134, //月卡可以持有的总数量
     MonthCardcontinuedTime = 135, //月卡有效时间
     MonthCardCanBuyDays = 136, //当有月卡时间剩余小于此值时，可以购买月卡
     WanMeiDanQiSuduXianZhi = 137, //完美单圈，速度达到多少认为是有效的
     Add_MaxSpeedScore = 138, //提高属性点时，速度属性在客户端的前后置空间差异值
     Add_ACCScore = 139, //提高属性点时，ACC属性在客户端的前后置空间差异值
     Add_ComScore = 140, //提高属性点时，操控属性在客户端的前后置空间差异值
     Add_N2oScore = 141, //提高属性点时，氮气属性在客户端的前后置空间差异值
     ConstantID_RecoverTicketTime = 142, //恢复一次代金券的时间
     PVPWaitOtherPlayer = 143, //进入PVP游戏房间，加载其他玩家的数据时间
     PVPWaitPiPeiTime = 144, //进入PVP游戏房间，匹配结束后显示匹配信息时间
     PVPWaitEndTime = 145, //进入PVP游戏房间,结束游戏后弹出结算界面倒计时
     PVPPKScenesList = 146, //可pk的赛道ID
     PVPPKNumberOfTurns = 147, //pk的总圈数
     CupEndRewardTime = 148, //杯赛结束后奖励领取时间
     QuickPVPGoldBaseCount = 149, //极速pvp玩家的金币基础奖励
     QuickPVPParam1 = 150, //每局赢取金币降低值
     QuickPVPParam2 = 151, //每局赢取金币提高值
     QuickPVPPiPeiTime = 152, //匹配的超时时间（由于作弊问题需要修改该值，客户端注意修改）
     QuickPVPAIMaxSpeedRatio = 153, //机器人最高速度调节系数(通过幅度调节，设计师以倍率形式填写)
     QuickPVPAIACCRatio = 154, //机器人ACC调节系数（通过幅度调节，设计师以倍率形式填写）
     QuickPVPAIComRatio = 155, //机器人操控调节系数(通过幅度调节，设计师以倍率形式填写)
     QuickPVPAIN2ORatio = 156, //机器人N2O调节系数(通过幅度调节，设计师以倍率形式填写)
     QuickPVPAIiPrefPointRatio = 157, //机器人能力调节系数(机器人匹配规则筛选中的，玩家与机器人较大人物点差离参与排序)
     ModifyNameCost = 158, //修改名称价格
     IsOpenActivateCode = 159, //是否开启激活码
     /// <summary>
     /// On/off constants such as this one use 0 for off and 1 for on, per their comments.
     /// </summary>
     IsOpenGuide = 174, //是否开启新手指引(0:关闭， 1：开启)
     PVPAIDifficulty = 191, //额外难度系数(0为正常、1为难)（有时候对玩家而言，正常挺难的，机器人系数降低了多少）-暂定
     LoadDelayTime = 193, //对局开始资源文件全部加载完毕后，会停顿一段时间再执行场景进入过场动画
     EmailNumTopLimit = 194, //获取邮件条数上限
     QuickGuideList = 197, //操作快捷指引进度配置ID
     WiFiStaus = 198, //wifi网络状态
     Effect_CPU_ProcessorFrequency = 202, //Effect值CPU_ProcessorFrequency
     Effect_TotalMem = 203, //Effect值TotalMem
     Effect_CPU_ProcessorCount = 204, //Effect值CPU_ProcessorCount
     Pixe_CPU_ProcessorFrequency = 209, //Pixe值CPU_ProcessorFrequency
     Pixe_AvailMemory = 210, //Pixe值AvailMemory
     Pixe_CPU_ProcessorCount = 211, //Pixe值CPU_ProcessorCount
     ShowRedDotCarNum = 214, //可选车红点显示数量(随着车辆的增加，可以逐渐降低，降低广告嫌疑)
     TaskNoticeTime = 215, //任务快速窗显示周期为N分钟
     NetLastTime = 217, //网络平均延时(毫秒,和判断网络强弱)
     ShowGuide_TimeOut = 229, //指引引导界面：超时，过长时间没操作指引界面
     ShowGuide_ClickCountMore = 230, //指引引导:界面：某个按钮连点指定次数
     ShowGuide_ClickBlackCount = 231, //指引引导：界面：点击了灰色按钮指定次数
     ShowGuide_WenQuanURL = 232, //指引引导:界面：问券URL
     SDK_PayType = 234, //SDK充值模式(1:代金券；2：支付宝)
     XIAOMI_APPDOWN_URL = 235, //小米应用宝newplayerguide地址
     Channel_AutoConnectTime = 237, //频道重连时间
     Channel_AutoConnect = 238, //频道是否重连开关
     PVPWait_MaxPrepareTime = 239, //匹配等待时间
     RankRefreshTime = 240, //排行刷新时间
     AccelerographMaxSpeed = 241, //比赛中加速中车速达到多少认为是有效的。
     Track_Feet_Enter = 242, //试跑次数试跑消耗的汽油数量
     ChatInterval = 243, //发送普通聊天间隔
     IOS_ShenHe = 246, //是否开启先买车在充值服
     PVP_Client_Wait_Time = 247, //pvp客户端超时时间
     MainView_Handle = 249, //主城场景选择车库
     Guide_OnOff = 250, //底部快捷指引
     Pay_OnOff = 251,
     NewPlayerDays = 252,
     Survey_OnOff = 254,
     OneKeyPref = 257, //pvp一键速推
     OneKeyRatio = 258, //pvp一键速推
     PVPLoadTime = 259, //比赛加载时间
     Guide_FastPvpCount = 260, //新手指引快速PVP次数
     ShowTorphyTime = 262, //奖杯界面奖杯摆动延时(摆动的越慢)
     Guide_PvpItemId = 263, //新手指引pvp需要的材料表id
     Guide_MainUI_Hand = 264, //抠图新手指引跳转到主城界面选车
     Activity_Auto_show = 265, //活动是否自动弹出
     runBackgroundTimeLimit = 266, //后台运行时间限制
     ActivityMonthCard1 = 268, //月卡1是否主界面显示(0不显示1显示)
     ActivityMonthCard2 = 269, //月卡2是否主界面显示(0不显示1显示)
     Teach_Speed = 270, //新手指引推速按钮(0清零按钮不能按1清零按钮可按)
     NakedSwitch = 271, //裸奔开关(0关1开)
     CommunitySwitch = 272, //社区恢复开关(0关1开)
     SetButton = 273, //引导设置界面是否开启
     RankedGame = 274, //是否进入更新界面
     FaceBookShare = 275, //Facebook分享开关
     GiftSwitch = 276, //礼包点击率开关
     BrakeTime = 277, //刹车拉升时间
     IOSCommentCarLevel = 278, //评论送好车照片等级限制
     IOSCommentUrl = 279, //评论送好车URL
     GuideDriftLength = 280, //漂移距离
     GuideDriftSpeed = 281, //漂移速度
     MaxNetTime = 283, //登陆超时
     LoadGameLimitMaxTime = 284, //加载游戏限制最大时间
     LoadHallLimitMaxTime = 285, //加载主界面限制最大时间
     HallRunBackgroundTime = 286, //运行后台超时
     MyCryptIsOpen = 288, //我的密聊开关
     WLAN_DOWNLOAD_SIZE = 289, //WLAN下载大小限制
     SkyBox_Set = 290, //场景天空盒设置
     GuideOperateMode = 291, //新手指引操作模式
     LoadingTexLowLevel = 292, //加载界面图片背面重置低等级
     LoadingTexHighLevel = 293, //加载界面图片背面重置高等级
     LoadingTexLevel = 294, //加载界面图片背面等级
     IsAPPBGRunON = 295, //是否允许后台继续运行
     CarEventSountMinTime = 296, //车氮气火焰声效间隔时间
     CarEventSountVolumeLevel = 297, //车氮气火焰声效音量比例
     CarEventSountLevelSetting = 298, //车氮气火焰声效音量升级配置
     TaskPopRepeatTime = 299, //任务弹窗间隔时间
     TaskPopShowTime = 300, //任务弹窗停留时间
     /// <summary>
     /// This id is out of numeric order. Its value 287 falls between MaxNetTime 283 and
     /// MyCryptIsOpen 288.
     /// </summary>
     HTTPTimeOut = 287, //HTTP超时
     /// <summary>
     /// Per its comment, this switch is inverted: 0 opens the guide page and 1 closes it.
     /// </summary>
     GuideLevelOpen = 301, //是否开启指引引导界面(0开启、1关闭)
     LoadingTexByTableId = 302, //根据TableId加载对应配置图片
     xx_trueck = 303, //无踪卡车磨合值
     /// <summary>
     /// Per its comment, the limit is (value*2) squared. For example, a value of 5 gives 10*10 =
     /// 100.
     /// </summary>
     WaiGuaJiaSpeed = 304, //外挂加速最大分辨率（WaiGuaJiaSpeed*2）*（WaiGuaJiaSpeed*2）
     NitroException = 305, //氮气异常（1.8.5）
     CONSTANT_RESET_CAR = 306, //重置车辆等待秒数
     Constant_ID_SetUI = 307, //对局右侧按钮组是否显示
     EConstant_FirstContainer = 308, //新手指引的第一个宝箱id
     TrackBuyCount = 309, //赛道购买次数单价
     Track_Add_Join = 310, //赛道每次购买增加的次数
     sound_type = 311, //声音分级配置
     /// <summary>
     /// Evaluates to 312, one past sound_type, because the ids are sparse. It is not a count of
     /// constants.
     /// </summary>
     ConstantId_Max
}
