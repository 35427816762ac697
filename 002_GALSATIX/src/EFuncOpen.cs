/// <summary>
/// 功能性开启enum定义
/// </summary>
public enum EFuncOpen
{
    /// <summary>
    /// 当前不检测功能开放
    /// </summary>
    None = -1,

    /// <summary>
    /// 装备强化
    /// </summary>
    EquipStrengthen = 100,
    /// <summary>
    /// 汽车进阶
    /// </summary>
    CarAdvanced=101,

    /// <summary>
    /// 102 and 104 have no summary, but they stay in the sequence.
    /// </summary>
    Drow=102,

    /// <summary>
    /// 资产关卡
    /// </summary>
    AssetLevel=103,

    EquipAdvanced=104,


    /// <summary>
    /// 普通商店
    /// </summary>
    NormalShop=105,

    /// <summary>
    /// 挂机系统
    /// </summary>
    HangUp=106,

    /// <summary>
    /// 下个阶段
    /// </summary>
    Achievement=107,

    FacadeEquipments=108,

    VipShop=109,

    DayLevel1=110,

    PvpLevel = 111,
	
    MedalShop = 112,
    MedalDrow = 113,
    Torphy = 114,
	
    BlackShop = 115,
    Team = 116,
    TeamMap = 117,
    TeamShop = 118,
    DayLevel2 = 119,
    DayLevel3 = 120,
    DayLevel4 = 121,
    DayLevel5 = 122,

    FristActivity = 123, //首充活动

    Email = 124,//邮件
    Friend = 125,//好友
    ChatModel = 126,//对话功能

    // ---- 抽蛋 ----
    NormalDrow = 127,// 普通抽蛋开启入口
    DiamondDrow = 128,// 钻石抽蛋开启入口

    Playerinfo = 129,//显示个人详细信息开关
    VIP = 130,//VIP开关
    BuyGold = 131,
    BuyDiamond = 132,
    BuyGas = 133,
    BuyTicket = 134,
    LevelManaga = 135,
    Storage = 136, //仓库
    Task = 137,
    DailyTask = 138,
    Set = 139,
    Challenge=140,//登陆时弹出的检测大师
    Series = 141,//新进版本开放的改装液功能
    Ranking_list = 142,//ZoneRank
    Sports = 143,//体育赛
    TotalActivity = 144,           //活动后台控制总开关
    TotalShop = 145,            //商城总开关
    TotalDrow = 146,            //抽奖后台控制总开关
    TotalChange = 147,          //探索后台控制开关
    TotalChallenge = 148,       //判断大师后台控制开关
    TotalLevel = 149,           //关卡后台控制开关

    /// <summary>
    /// Ids 150 to 159 and 169 are not used.
    /// </summary>
    ChapterBox = 160,//章节奖励箱子

    KuaiSuPVP=161,//快速pvp

    BuyCarPaint=162,//购买车漆入口
    BuyCarEquip=163,//购买车贴入口
   

    BuySlotEquip=164,//购买车贴入口
    
  
    Baptize=165,//洗礼

    AlamLevel=166,//闹钟抽奖

    CustomMode=167,//定制化赛事

    TotalTask=168,//任务总开关
	
    ContainerReward=170,//奖励返费容器

    HuanQiuSaiSi=171,
    SaiDaoSaiSi=172,
	
	RankedGame = 173,          //锦标赛
	
	FacadeAdjust = 174,  //外观调色

    TaskLevelMain = 175,  //副本内的进入导航开关
	
	StaminaMatch=176,//体力赛开关

    /// <summary>
    /// A separate block starts at 274, and another at 301.
    /// </summary>
    NormalActivity = 274,
    NewPlayer7Day = 275,
	RequestMsg = 276,
	HuiGuiActivity =277,
    Day2Activity = 278,
    Day3Activity = 279,
    NormalLevel = 280, //关卡常规度开关

    MainMenu = 301, //底部菜单

    BuyMedal = 302,//购买勋章

    BuyFacadePoint = 303,//购买外观积分

	FriendApplay = 304, //好友请求

	FriendGetGas = 305 //好友领取
}
