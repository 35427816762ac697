/*
 * Declares only enumerations and no logic, so the only behaviour is the integer value each entry
 * gets. Unless an entry sets its own value, the first entry is 0 and each later entry adds one, so
 * an entry's value is its position in the list. Many enums end in an entry named Max, MaxValue,
 * NUMBER or Number, and when numbering starts at 0 that entry's value is the count of entries
 * before it. Enums with no access modifier are internal to the assembly, while those marked public
 * can be used from other assemblies. Enum entries are scoped to their enum, so names repeated
 * across enums, such as ID, Debug or FastLevel, are separate constants and can differ in value.
 */
using System;
using UnityEngine;

/**
   Description : 表通用属性枚举类
 */

// UtilityCar表属性枚举
enum ENUM_UTILITYCAR_TABLE
{
    /// <summary>
    /// Values run from CarID at 0 to DangerousPassAddNitroCount at 8, so UTILITYCAR_MaxValue is 9,
    /// the number of entries before it.
    /// </summary>
    UTILITYCAR_CarID = 0,
    UTILITYCAR_DebugInfo,
    UTILITYCAR_ResName,
    UTILITYCAR_CarColor,
    UTILITYCAR_MaxSpeed,
    UTILITYCAR_BlinkTime,
    UTILITYCAR_Mass,
    UTILITYCAR_DangerousPassExtraSize,
    UTILITYCAR_DangerousPassAddNitroCount,
    UTILITYCAR_MaxValue,
};

// ExpTable表属性枚举
enum ENUM_EXP
{
	/// <summary>
	/// The blank lines between entries skip no values, so iFirstTenNormalDraw is 18 and
	/// DrawCertificate is 30.
	/// </summary>
	EXP_ID = 0,

	EXP_Value,

	EXP_Gus,

	EXP_GetGus,

	EXP_NormalShop,

	EXP_VipShop,

	EXP_BlackShop,

	EXP_TeamShop,

	EXP_NormalDraw,

	EXP_TenNormalDraw,

	EXP_FristNormalDraw,

	EXP_DiamondDraw,

	EXP_TenDiamondDraw,

	EXP_FristDiamondDraw,

	EXP_MedalDraw,

	Exp_MedalShop,

	Exp_GuideID,

	Exp_MaxTicket,

	iFirstTenNormalDraw,
	iFirstTwenDiamondDraw,

	/// <summary>
	/// The nine quickMatch entries, Player through VOD, hold 20 to 28. The AI PR and brain-level
	/// entries alternate, so AI n's PR is 20+2n and its brain level is 21+2n; for AI2 these are 24
	/// and 25.
	/// </summary>
	quickMatchPlayer,					//玩家特点
	quickMatchPlayerPR,					//玩家pr
	quickMatchAIPR1,					//AI1 PR
	quickMatchAIBrainLevel1,			//AI1思想
	quickMatchAIPR2,					//AI2 PR
	quickMatchAIBrainLevel2,			//AI2思想
	quickMatchAIPR3,					//AI3 PR
	quickMatchAIBrainLevel3,			//AI3思想
	quickMatchVOD,

	DrawPoint,							//钻石每十次可抽的点数
	DrawCertificate,					//抽奖证书
}


// ItemBaseTable表属性枚举
enum ENUM_EXCELFMT_ItemDesc
{
	/// <summary>
	/// Item entries start at dwID 0. ItemType, the one entry without the EXCELFMT_Items_ prefix, is
	/// 23, and EXCELFMT_Items_NUMBER is 24.
	/// </summary>
	EXCELFMT_Items_dwID,	

	EXCELFMT_Items_DebugName,

	EXCELFMT_Items_NameKey,	

	EXCELFMT_Items_IconName,

	EXCELFMT_Items_SmallIconID,

	EXCELFMT_Items_Sort,

	EXCELFMT_Items_DescKey,

	EXCELFMT_Items_UseLevel, 

	EXCELFMT_Items_StackNum,	

	EXCELFMT_Items_Quality,

	EXCELFMT_Items_BuilderLogic,

	EXCELFMT_Items_UseLogic,

	EXCELFMT_Items_ForgeLogic,

	EXCELFMT_Items_Source,

	EXCELFMT_Items_ExtraType,

	EXCELFMT_Items_ExtraValue,

	EXCELFMT_Items_Cannsell,

	EXCELFMT_Items_Price,	

	EXCELFMT_Items_DropAddress,	

	EXCELFMT_Items_Tire,	

	EXCELFMT_Items_Open,	

	EXCELFMT_Items_Title,	

	EXCELFMT_Items_Color,

	ItemType,

	EXCELFMT_Items_NUMBER
};

// CarTable表属性枚举
enum ENUM_EXCELFMT_Static_Car_Component
{
	/// <summary>
	/// dwID through TexUVName take 0 to 4, so ENUM_EXCELFMT_Static_Car_Component_Max is 5.
	/// </summary>
	ENUM_EXCELFMT_Static_Car_Component_dwID,

	ENUM_EXCELFMT_Static_Car_Component_DebugName,

	ENUM_EXCELFMT_Static_Car_Component_ModeName,

	ENUM_EXCELFMT_Static_Car_Component_Slot,

	ENUM_EXCELFMT_Static_Car_Component_TexUVName,

	ENUM_EXCELFMT_Static_Car_Component_Max
};

// ResConfig表属性枚举
enum ENUM_EXCELFMT_ResConfigDesc
{
	EXCELFMT_ResConfig_ID,

	EXCELFMT_ResConfig_DebugName,

	EXCELFMT_ResConfig_SceneName,

	EXCELFMT_ResConfig_ResName,

	EXCELFMT_ResConfig_AssetType,

	EXCELFMT_ResConfig_UIFX,

    EXCELFMT_ResConfig_dontDestroy,

	EXCELFMT_ResConfig_isDefault,

    EXCELFMT_ResConfig_loadingContent,
		
	//add ios
	dontDestroy_IOS,
	isDefault_IOS,

	/// <summary>
	/// Number is 11 because it comes after dontDestroy_IOS at 9 and isDefault_IOS at 10, so it
	/// counts those two entries as well.
	/// </summary>
	EXCELFMT_ResConfig_Number,
};

enum ENUM_EXCELFMT_GoodsInStoreDesc
{
	/// <summary>
	/// Entries run from ID at 0 to Rate at 17, which makes EXCELFMT_GoodsInStoreDesc_NUMBER 18.
	/// </summary>
	EXCELFMT_GoodsInStoreDesc_ID,

	EXCELFMT_GoodsInStoreDesc_DebugName,

	EXCELFMT_GoodsInStoreDesc_NameKey,  

	EXCELFMT_GoodsInStoreDesc_DesKey,

	EXCELFMT_GoodsInStoreDesc_Icon,

	EXCELFMT_GoodsInStoreDesc_ItemId, 
	
	EXCELFMT_GoodsInStoreDesc_ItemNum,	
	
	EXCELFMT_GoodsInStoreDesc_MoneyType,	
	
	EXCELFMT_GoodsInStoreDesc_Price,

	EXCELFMT_GoodsInStoreDesc_Pos,

    EXCELFMT_GoodsInStoreDesc_OnShelf,

	EXCELFMT_GoodsInStoreDesc_FastBuy,

	EXCELFMT_GoodsInStoreDesc_AppStore,

	EXCELFMT_GoodsInStoreDesc_Discount,

	EXCELFMT_GoodsInStoreDesc_ShopType,

	EXCELFMT_GoodsInStoreDesc_GroupId,

	EXCELFMT_GoodsInStoreDesc_DropCount,

	EXCELFMT_GoodsInStoreDesc_Rate,

	EXCELFMT_GoodsInStoreDesc_NUMBER
};

/************************************************************************ 

    Store Shop
   
************************************************************************/
enum ENUM_EXCELFMT_GoodsShop
{
    /// <summary>
    /// Id is 0 and the last entry, NUM_EXCELFMT_GoodsShop_GoodsDes, is 7. This enum has no count
    /// entry after it.
    /// </summary>
    ENUM_EXCELFMT_GoodsShop_Id,

    ENUM_EXCELFMT_GoodsShop_ShopId,

    ENUM_EXCELFMT_GoodsShop_Order,

    ENUM_EXCELFMT_GoodsShop_Discount,

    ENUM_EXCELFMT_GoodsShop_GoodsGroupId,

    ENUM_EXCELFMT_GoodsShop_ShowLimit,

    ENUM_EXCELFMT_GoodsShop_BuyLimit,

    NUM_EXCELFMT_GoodsShop_GoodsDes,
};

// ItemStrengthenTable attribute
enum ENUM_EXCELFMT_ItemStrengthen
{
    /// <summary>
    /// StrengthenID is 0 and AddPR is 9, so FastLevel, FastBuy and FastExtra here are 10, 11 and
    /// 12.
    /// </summary>
    EE_ItemStrengthen_StrengthenID, 

    EE_ItemStrengthen_Solt, 

    EE_ItemStrengthen_Quality,

    EE_ItemStrengthen_Rate,

    EE_ItemStrengthen_EconomicType,

    EE_ItemStrengthen_EconomicNum,

    EE_ItemStrengthen_Exp,

    EE_ItemStrengthen_NeedMaterial,

    EE_ItemStrengthen_AddValue, 

    EE_ItemStrengthen_AddPR,

    FastLevel, 

    FastBuy, 

    FastExtra,
};

// ItemAdvancedTable attribute
enum ENUM_EXCELFMT_ItemAdvanced
{
    ENUM_EXCELFMT_ItemAdvanced_FromID,

    ENUM_EXCELFMT_ItemAdvanced_ToID,

    ENUM_EXCELFMT_ItemAdvanced_Rate,

    ENUM_EXCELFMT_ItemAdvanced_Times,

    ENUM_EXCELFMT_ItemAdvanced_EconomicType,

    ENUM_EXCELFMT_ItemAdvanced_EconomicNum,

    ENUM_EXCELFMT_ItemAdvanced_GarageLevel,

    ENUM_EXCELFMT_ItemAdvanced_NeedMaterial,

    ENUM_EXCELFMT_ItemAdvanced_PerfectMaterial,

    /// <summary>
    /// Here FastLevel, FastBuy and FastExtra are 9, 10 and 11. That is one lower than the
    /// same-named entries of ENUM_EXCELFMT_ItemStrengthen, so each use has to name its own enum.
    /// </summary>
    FastLevel,

    FastBuy,

    FastExtra,
};

//Recharge table attribute
enum ENUM_Recharge
{
	/// <summary>
	/// Recharge_ID is 0 and the entries after it have no gaps, so ConsumeType, ItemId, LianXiang
	/// and KuPai are 14 to 17, Recharge_USD is 18 and Recharge_ProductID is 20.
	/// </summary>
	Recharge_ID,

	Recharge_Debug,
	Recharge_NameKey,
	Recharge_RMB,
	Recharge_Type,
	Recharge_Diamond,
	Recharge_AddDiamond,
	Recharge_ADDpercent,
	Recharge_picture,
	Recharge_Market,
	Recharge_HotSale,
	Recharge_Open,
	Recharge_IsoIs,
	Recharge_IsoDebug,
	ConsumeType,
	ItemId,
	LianXiang,
	KuPai,
	Recharge_USD,
	Recharge_TWD,
	Recharge_ProductID
};

//Refresh Table attribute
enum ENUM_EXCELFMT_Refresh
{
	/// <summary>
	/// There are four entries, ID 0 to Time 3, and no count entry.
	/// </summary>
	ID,

	Type,

	TimeType,

	Time
};

enum ENUM_EXCELFMT_Level
{
	/// <summary>
	/// Entries run from ID at 0 to levelLoading at 47, one step per entry. For example, SceneID is
	/// 8 and RewardId is 20.
	/// </summary>
	ID,

	Debug,

	UnlockLevels,

	LevelType,	

	MatchType,

	NameKey,

	DesKey,

	IconPath,

	SceneID,	

	PerformancePoints,

	Limit,	

	DekaronCount,	

	CircleNum,	

	StarNum,	

	OpenCondition,

	Open,	

	CostEconomic,

	ClearanceTime,	

	GoldOutputLimit,	

	GoldOutputTimer,	

	RewardId,	

	SweepCost,	

	AnchorPointName,	

	AIId,	

	Date,	

	StarReward,	

	DialogBefore,	

	DialogAfter,	

	SecondProperty,	

	NPCId,	

	StartCutScenesID,	

	EndCutScenesID,	

	LimitTime,	

	GuideId,	

	showName,	

	/// <summary>
	/// The decay entries maxSpeedDecay to n2oDecay are 35 to 38, and sceneMinSpeed through
	/// sceneMaxAcc are 39 to 43.
	/// </summary>
	maxSpeedDecay,	

	accDecay,	

	controllDecay,	

	n2oDecay,	

	sceneMinSpeed,	

	sceneMaxSpeed,

	sceneMaxn2oSpeed,	

	sceneMinAcc,	

	sceneMaxAcc,

	roomScreen,

	preAccLogic,

	levelTask,

	levelLoading
};

enum ENUM_EXCELFMT_LevelReward
{
	/// <summary>
	/// RewardId is 0 here, while ENUM_EXCELFMT_Level.RewardId is 20; they are separate constants.
	/// SweepRewardID ends this enum at 6.
	/// </summary>
	RewardId,

	Debug,

	EconomicType,

	MoneyNum,

	EXP,

	DropId,

	SweepRewardID
};

enum ENUM_EXCELFMT_SignIn
{
	/// <summary>
	/// Id 0 through Month 4 leave EXCELFMT_SignIn_Number at 5.
	/// </summary>
	EXCELFMT_SignIn_Id,

	EXCELFMT_SignIn_Type,

	EXCELFMT_SignIn_Times,

	EXCELFMT_SignIn_Item,

	EXCELFMT_SignIn_Month,

	EXCELFMT_SignIn_Number,
};

//friend attribute
enum ENUM_EXCELFMT_SceneProp
{
	/// <summary>
	/// iTableId 0 through iAutoRelayTimes 4 leave iPropNum at 5, the count of entries before it.
	/// </summary>
	iTableId,
	Debug,
	bAutoReply,
	fAutoRelayNeedTime,
	iAutoRelayTimes,
	iPropNum
};

enum ENUM_EXCELFMT_FacadePartDesc 
{	
	/// <summary>
	/// ID 0 through DeputyAttr 6 make EXCELFMT_FacadePart_Max 7.
	/// </summary>
	EXCELFMT_FacadePart_ID,

	EXCELFMT_FacadePart_CarId,

	EXCELFMT_FacadePart_Debug,

	EXCELFMT_FacadePart_Slot,

	EXCELFMT_FacadePart_PrimeAttr0,

	EXCELFMT_FacadePart_MaxCount,

	EXCELFMT_FacadePart_DeputyAttr,

	EXCELFMT_FacadePart_Max
};

//表属性枚举
enum ENUM_EXCELFMT_XiLianDesc
{
    /// <summary>
    /// The three quality entries are 5, 6 and 7, so EXCELFMT_XiLian_Number is 8.
    /// </summary>
    EXCELFMT_XiLian_dwID,

    EXCELFMT_XiLian_Money,

    EXCELFMT_XiLian_Diamond,

    EXCELFMT_XiLian_MinPercent,

    EXCELFMT_XiLian_MaxPercent,

    EXCELFMT_XiLian_FirstQuality,

    EXCELFMT_XiLian_SecondQuality,

    EXCELFMT_XiLian_ThridQuality,

    EXCELFMT_XiLian_Number
};

enum ENUM_EXCELFMT_SHADER_PROPERTIES
{
    /// <summary>
    /// There are four entries from dwID 0 to SeriableString 3, so
    /// ENUM_EXCELFMT_SHADER_PROPERTIES_Max is 4.
    /// </summary>
    ENUM_EXCELFMT_SHADER_PROPERTIES_dwID,

    ENUM_EXCELFMT_SHADER_PROPERTIES_ShaderName,

    ENUM_EXCELFMT_SHADER_PROPERTIES_PropertyKey,

    ENUM_EXCELFMT_SHADER_PROPERTIES_SeriableString,

    ENUM_EXCELFMT_SHADER_PROPERTIES_Max
};

enum ENUM_EXCELFMT_SCENE
{
    /// <summary>
    /// dwID is 0 and Scene_NitroData is 21. The six entries after it, PVP_theme through
    /// DynamicLoadFx, are 22 to 27, which puts ENUM_EXCELFMT_SCENE_Max at 28.
    /// </summary>
    ENUM_EXCELFMT_SCENE_dwID,

    ENUM_EXCELFMT_SCENE_DebugName,

    ENUM_EXCELFMT_SCENE_SceneName,

    ENUM_EXCELFMT_SCENE_PathDirection,

    ENUM_EXCELFMT_SCENE_StartWayPoint,

    ENUM_EXCELFMT_SCENE_FinishWayPoint,

    ENUM_EXCELFMT_SCENE_SpawnPoints,

    ENUM_EXCELFMT_SCENE_RouteName,

    ENUM_EXCELFMT_SCENE_SceneryCamPathList,

    ENUM_EXCELFMT_SCENE_SceneryCamPathRandomCount,

    ENUM_EXCELFMT_SCENE_CountDownCamPathList,

    ENUM_EXCELFMT_SCENE_EndingDriftingAnchorPoint,

    ENUM_EXCELFMT_SCENE_EndingCameraAnchorPoint,

    ENUM_EXCELFMT_SCENE_Scene_CarFX,

    ENUM_EXCELFMT_SCENE_Scene_CarEnvTexture,

    ENUM_EXCELFMT_SCENE_Scene_DayTime,

    ENUM_EXCELFMT_SCENE_Scene_MiniMap,

    ENUM_EXCELFMT_SCENE_Scene_CheckPointFXIndex,

    ENUM_EXCELFMT_SCENE_Scene_IconPath,

    ENUM_EXCELFMT_SCENE_Scene_AmbientSFX,

    ENUM_EXCELFMT_SCENE_Scene_Item_Source,

    ENUM_EXCELFMT_SCENE_Scene_NitroData,	

	PVP_theme,

	NameID,

	Diff,

	ENUM_EXCELFMT_SCENE_SKILLS,

	ENUM_EXCELFMT_SCENE_DynamicLoad,

	DynamicLoadFx,

    ENUM_EXCELFMT_SCENE_Max,
	
};

//Tip Table attribute
enum ENUM_Tip
{
	/// <summary>
	/// There are three entries, TableId 0 to Content 2.
	/// </summary>
	TableId,

	Level,

	Content

};

//Guide Table attribute
public enum ENUM_GUIDE
{
	TableId,

	Debug,

	IsHIde,

	GroupId,	

	NextStep,	

	RollBack,	

	IsBreak,	

	GuideType,	

	TextId,

	Level,	

	SavePoint,

	Skip,

	ExtraMark,

	DalyTime,

	/// <summary>
	/// 拇指旋转角度
	/// </summary>
	ThrumbRotation,
	/// <summary>
	/// 模型框图链接
	/// </summary>
	ObjUrl,
	
	/// <summary>
	/// Entries before this count up from TableId 0 to ObjUrl 15, and BigGroupId is set explicitly
	/// to 19, so 16 to 18 name no entry. BigGroupId keeps 19 when earlier entries are added or
	/// removed, but an entry that reached 19 would share its value.
	/// </summary>
	BigGroupId = 19

};

//Rule Table attribute
enum ENUM_Rule
{
	/// <summary>
	/// The entries run from tableId 0 to language03 6.
	/// </summary>
	tableId,

	DebugName,

	pic01,

	pic02,

	language01,

	language02,

	language03
};

//torphy Table attriubte
enum ENUM_EXCEL_Torphy
{
	/// <summary>
	/// The entries run from ID 0 to prLimit 20, with Reward5 through Reward10000 at 10 to 16.
	/// </summary>
	ID,
	Name,
	StartDate,
	EndDate,
	pvpId,
	AIList,
	Limit,
	FirstReward,
	ThirdReward,
	FinishReward,
	Reward5,
	Reward25,
	Reward100,
	Reward500,
	Reward1000,
	Reward5000,
	Reward10000,
	TorphyPic01,
	desc,
	rewardId,
	prLimit
}

// PVP Reward
enum EPVPReward
{
	/// <summary>
	/// TableId is 0, so each ItemIdN has the value N.
	/// </summary>
	TableId,
	ItemId1,
	ItemId2,
	ItemId3,
	ItemId4,
	ItemId5
	
}

//achievement enum
enum ENUM_EXCEL_Achievement
{
	/// <summary>
	/// The entries run from ID 0 to Group 9.
	/// </summary>
	ID,
	Title,
	Name,
	Icon,
	Content,
	Condition,
	Goal,
	Money,
	Exp,
	Group
}

//Map Group enum
enum ENUM_EXCEL_MapGroup
{
	/// <summary>
	/// The star and reward pairs interleave, so StarN is 4+2N and RewardN is 5+2N; for N = 2, Star2
	/// is 8 and Reward2 is 9. PassReward ends the enum at 20.
	/// </summary>
	EXCELFMT_MapGroup_ID,
	EXCELFMT_MapGroup_RootName,
	EXCELFMT_MapGroup_LayerName,
	EXCELFMT_MapGroup_LightHeight,
	EXCELFMT_MapGroup_LocalMapNameKey,
	EXCELFMT_MapGroup_BossPic,
	Star1,
	Reward1,
	Star2,
	Reward2,
	Star3,
	Reward3,
	BossAvatar,
	UnlockLevel,
	Elite,
	Chapter,
	EliteUnlock,
	LockText,
	ChaptersNumber,
	PassLevel,
	PassReward
}
//Notice enum
public enum ENUM_EXCELFMT_Notice
{
	/// <summary>
	/// Id is 0 and Text is 8. ENoticeDBKey lists the same nine entries in the same order.
	/// </summary>
	Id,
	Prior,
	Sort,
	StartTime,
	EndTime,
	Times,
	Interval,
	EffectivServer,
	Text
}

//Mail enum
public enum ENUM_EXCELFMT_Mail
{
	/// <summary>
	/// The entries run from TableId 0 to AttachMent_Item 5.
	/// </summary>
	TableId,
	Debug,
	Title,
	Content,
	AttachMent_Money,
	AttachMent_Item
}


//SkillBase attribute
public enum ENUM_EXCELFMT_SkillBaseDesc
{
	/// <summary>
	/// The blank lines skip no values, so dwLevel is 11, ThresholdValue is 16 and
	/// EXCELFMT_SkillDesc_NUMBER is 17.
	/// </summary>
	EXCELFMT_SkillDesc_dwID,

	EXCELFMT_SkillDesc_Debug,

	EXCELFMT_SkillDesc_dwNameTextID,

	EXCELFMT_SkillDesc_dwIntroTextID,

	EXCELFMT_SkillDesc_dwIconID,
	EXCELFMT_SkillDesc_dwBigIconID,

	EXCELFMT_SkillDesc_TriggerSound,

	EXCELFMT_SkillDesc_ContinuousSound,

	EXCELFMT_SkillDesc_eType,	
	EXCELFMT_SkillDesc_ProfessionType,

	EXCELFMT_SkillDesc_dwModeLimit,


	EXCELFMT_SkillDesc_dwLevel,

	EXCELFMT_SkillDesc_dwCDTime,

	EXCELFMT_SkillDesc_dwLastTime,
	EXCELFMT_SkillDesc_TriggerType,

	EXCELFMT_SkillDesc_TriggerIdList,
	EXCELFMT_SkillDesc_ThresholdValue,

	EXCELFMT_SkillDesc_NUMBER
};

//SkillTrigger attribute
public enum ENUM_EXCELFMT_SkillTrigger
{
	EXCELFMT_SkillTrigger_dwID,

	EXCELFMT_SkillTrigger_Debug,

	EXCELFMT_SkillTrigger_nOverLay,
	EXCELFMT_SkillTrigger_eOperator,
	EXCELFMT_SkillTrigger_ParamValue,

	EXCELFMT_SkillTrigger_eEffectObjType,

	/// <summary>
	/// Each effect group is an ID followed by two values on consecutive numbers, so group k's ID is
	/// 3k+3. That gives dwEffectID1 6, dwEffectID2 9 and dwEffectID3 12, and
	/// EXCELFMT_SkillTrigger_NUMBER after the last group is 15.
	/// </summary>
	EXCELFMT_SkillTrigger_dwEffectID1,	
	EXCELFMT_SkillTrigger_dwEffectValue0, 
	EXCELFMT_SkillTrigger_dwEffectValue1,

	EXCELFMT_SkillTrigger_dwEffectID2,	
	EXCELFMT_SkillTrigger_dwEffectValue20, 
	EXCELFMT_SkillTrigger_dwEffectValue21,

	EXCELFMT_SkillTrigger_dwEffectID3,	
	EXCELFMT_SkillTrigger_dwEffectValue30, 
	EXCELFMT_SkillTrigger_dwEffectValue31,

	EXCELFMT_SkillTrigger_NUMBER
};

//SkillEffect
public enum ENUM_EXCELFMT_SkillEffect
{
	/// <summary>
	/// The entries run from dwID 0 to uEffectName 10, so EXCELFMT_SkillEffect_NUMBER is 11.
	/// </summary>
	EXCELFMT_SkillEffect_dwID,

	EXCELFMT_SkillEffect_Debug,

	EXCELFMT_SkillEffect_eType,

	EXCELFMT_SkillEffect_fLastsTime,	
	EXCELFMT_SkillEffect_eLastsType,

	EXCELFMT_SkillEffect_eOverlayCountAllowed,
	EXCELFMT_SkillEffect_eWorkObjectAllowed,
	EXCELFMT_SkillEffect_uTextID,
	EXCELFMT_SkillEffect_eShowStytle,
	EXCELFMT_SkillEffect_uPicID,
    EXCELFMT_SkillEffect_uEffectName,
	EXCELFMT_SkillEffect_NUMBER
};


//static variables
public enum ENUM_Skill_Type
{
	/// <summary>
	/// Passivity is 0 and Active is 1. The comma after Active is allowed and adds no entry.
	/// </summary>
	SKill_Type_Passivity ,
	SKill_Type_Active ,

};
/// <summary>
/// NotConnect is 0, Wifi is 1, the 2G, 3G and 4G entries are 2 to 4, and Unknown is 5.
/// </summary>
public enum ENetworkType//网络状态
{
	//无网络
	NetworkType_NotConnect,
	//wifi
	NetworkType_Wifi,
	//2g
	NetworkType_2G,
	//3g
	NetworkType_3G,
	//4g
	NetworkType_4G,
	//未知
	NetworkType_Unknown,
}

//EPVPSummary
public enum EPVP_Summary {
	/// <summary>
	/// Setting ulTableId to 1 makes each entry one higher than its position: eType is 2, prGroup is
	/// 13 and Max is 19. The value 0, which default(EPVP_Summary) yields, names no entry.
	/// </summary>
	ulTableId = 1,
	eType,
	Debug,
	iPlayerId,
	iMapGroup,
	iDestroyTime,
	iFrequency,
	iConsumeId,
	iReward,
	iOffLine,
	iRoomSelect,			//房间选择的 
	iRoomListing,			//房间挂牌的  
	prGroup,         //选房间属性2 pr group1获取
	prLimit,         //选房间属性2 pr down32里下限最高的作为上限 ,prgroup=0,prlimit=0 不限制
	roomScreen,      //创建房间筛选 
	pvpGroup,        //selectListing  界面分组使用 
	listChangePlayType,
	listChangeMap,
	Max,
}

//status
public enum ENetStatus
{
	//单机
	SingleGame = 0,

	//强网络
	StrongNetWorking,
}

// Notice DB KEY
public enum ENoticeDBKey
{	
	/// <summary>
	/// NoticeId through Text take 0 to 8 in the same order as ENUM_EXCELFMT_Notice, so
	/// EffectiveServer is 7 like EffectivServer there. State is 9, Position is 10 and Max is 11.
	/// </summary>
	NoticeId,
	Prior, 
	Sort ,
	StartTime ,
	EndTime ,
	Times,
	Interval, 
	EffectiveServer, 
	Text,

	State,

	Position,

	Max,
}
// Player HeadType 
// 
public enum EPlayerHeadType
{
	/// <summary>
	/// Normal is 0, so a default EPlayerHeadType is Normal.
	/// </summary>
	Normal,
	VIP
}



//Game Achievement enum
public enum ENUM_GameAchievementRet
{
	//成功
	success = 0,

	//失败
	Fail,	

	//成就有问题
	TplFail	
}

//Game Tasl enum
public enum ENUM_GameTaskRet
{
	//成功
	Success = 0,

	//任务不存在
	TaskNotExsit,

	//任务已经完成了
	EndTask,

	//任务对应的成就有问题
	TplError,

	//添加道道具失败
	AddItemFail,

	/// <summary>
	/// Other sits at 5, between AddItemFail at 4 and NewTask at 6, and Max ends the enum at 8.
	/// </summary>
	Other,

	//新任務
	NewTask,

	//領取獎勵
	Reward,

	Max	
}

//狀態
public enum ENUM_TaskStatus
{
	//進行中
	Process = 0,

	//完成
	Finish,	

	//已領取獎勵
	Received,

	//重置
	Reset
}

//Gift
public enum ENUM_GiftItem 
{
	/// <summary>
	/// The entries run from ID 0 to TriggerParam 5.
	/// </summary>
	ID,

	Debug,

	Type,

	ItemId,

	TriggerEvent,

	TriggerParam
}

//Game Statistics enum
public enum ENUM_GameStatisticsType
{
	/// <summary>
	/// Start is 0 and Max is 38. HangingTime and the commented entries after it run from 28 to
	/// LikeGameType at 37.
	/// </summary>
	Start = 0,	
	GameTime,	
	LikeBrand,	
	Schedule,	
	AllStrike,	
	SkyStrike,
	InterlayerStrike,
	DriftStrike,
	FallStrike,
	RaceVictory,
	EnduranceVictory,
	KockoutVictory,
	DriftVictory,
	DragRaceVictory,
	SpeedGhostVictory,
	BeCrashed,
	CrashObstruction,
	TrafficCrash,
	PerfectTravel,
	DriftDistance,
	EmptyDistance,
	SingleEmptyDistance,
	FastSpeed,
	PerfectNitrogen,
	SingleLongestNitrogenTime,
	EquipStrengthen,
	EquipLevelUp,
	GasConsume,
	HangingTime,		//挂机时间
	FriendNum,			//好友数量
	FreeBattle,			//自由对战局数
	SingleOccupyResTime,//单场跑图驻守时间
	SameLevelOccupyNum,	//同阶驻守数量
	FieldOccupyNum,		//野战占领数量
	TeamOccupyNum,		//组战占领数量
	JoinGame,			//参与局数
	MostHighRank,		//最高战力
	LikeGameType,		//喜爱玩法
	Max
}

//Game Statistics classfiy
public enum ENUM_GameStatisticsClassify
{
	/// <summary>
	/// None is 0, so default(ENUM_GameStatisticsClassify) is None. Global is 1, Interaction 2, Game
	/// 3 and Max 4.
	/// </summary>
	None = 0,		
	//全局
	Global,		
	Interaction,		
	Game,					
	Max
}

//operation mode
public enum EOperationMode
{
	AutoAcceNoUI,
	HandAcce,
	AutoAcce,
	Wheel,
	AutoAcceScreenTouch,
	Max,
	/// <summary>
	/// Gyroscope comes after Max, so Max is 5 and Gyroscope is 6. Any range that stops at Max
	/// leaves Gyroscope out.
	/// </summary>
	Gyroscope,
}

//player
public enum EPlayerInfoType
{
	/// <summary>
	/// Show_Self is 0 and Max is 3.
	/// </summary>
	Show_Self,
	Show_Friend, 
	Show_Other,
	Max
}

//player attribute index
public enum EPlayerAttributeIndex
{
	/// <summary>
	/// eAttribute_Invalid takes 0, so PlayerUniqueID is 1 and eAttribute_Max is 51. Entries without
	/// the eAttribute_ prefix, such as NotSayTimes at 32, are numbered in the same run.
	/// </summary>
	eAttribute_Invalid = 0,
	eAttribute_PlayerUniqueID,
	eAttribute_NiceName,
	eAttribute_Sex,
	eAttribute_Head,
	eAttribute_VipLevel,
	eAttribute_Grade,
	eAttribute_CurrentExp,
	eAttribute_StartNum,
	eAttribute_CurrentCarId,
	eAttribute_RecoverGasBeginTime,
	eAttribute_AllChongZhiValue,
	eAttribute_FirstChongZhi,
	eAttribute_BuyGasCount,
	eAttribute_BuyGameCoinCount,
	eAttribute_PVPSuccessCount,
	eAttribute_Diamond,
	eAttribute_GoldCoin,
	eAttribute_Medal,
	eAttribute_Gas,
	eAttribute_Ticket,
	eAttribute_TeamPoint,
	eAttribute_FacadePoint,
	eAttribute_GuideNo,
	eAttribute_monthCardTime,
	eAttribute_RecoverTicketBeginTime,
	eAttribute_HeadFrame,
	eAttribute_RandomName,
	eAttribute_VipGift,
	eAttribute_ModifyNameTimes,
	eAttribute_MainPVPJoinTimes,
	eAttribute_MainPVPGetFirst,
	NotSayTimes,
	isNewPlayer,
	isFirstPay,
	isHuiGuiAcuity,
	QuickRatio,
	PVPGetFirst,
	TomorrowActivity,
	eAttribute_GuideType,
	CupMatchNum,
	eAttribute_PvpCount,
	RankLevelId,
	RechargeNum,
	MigrationCode,
	MigrationPassword,
	EBaseInfoDBKey_DiamondCardIsFirst,
	RechargeNumToday,
	eAttribute_ExpRate,
	eAttribute_Accelerate,
	eAttribute_Bonus,
	eAttribute_Max
}

/// <summary>
/// None is 0, Ready is 1 and InGame is 2, so a default EPlayerStatus is None.
/// </summary>
public enum EPlayerStatus
{
	/// <summary>
	/// 初始状态
	/// </summary>
	None = 0,
	/// <summary>
	/// 准备状态
	/// </summary>
	Ready,
	/// <summary>
	/// 游戏中
	/// </summary>
	InGame
}
/// <summary>
/// NoHave is 0 and NotYetReached is 7, and no entry sets its own value, so
/// default(EPlayerCarStatus) is NoHave.
/// </summary>
public enum EPlayerCarStatus
{
	/// <summary>
	/// 没有车
	/// </summary>
	NoHave,
	/// <summary>
	/// 有组装材料
	/// </summary>
	HasMaterial,
	/// <summary>
	/// 可组装
	/// </summary>
	CanCombCar,
	/// <summary>
	/// 不可组装不可升级
	/// </summary>
	Normal,
	/// <summary>
	/// 配件可升级
	/// </summary>
	EquipUpgrade,
	/// <summary>
	/// 赛车可进阶
	/// </summary>
	CarAdvanced,
	/// <summary>
	/// 出战中
	/// </summary>
	Fighting,
	/// <summary>
	/// 尚未开放
	/// </summary>
	NotYetReached
}

//挂机表
public enum EPveConsume
{
	/// <summary>
	/// The two times and consume pairs hold 1 to 2 and 3 to 4, dicMaxConsume is 5 and Max is 6.
	/// </summary>
	iTableId,

	iTimes1,

	dicConsume1,	

	iTimes2,   

	dicConsume2,   

	dicMaxConsume,

	Max
};

//NPC属性枚举
enum ENUM_NPC
{
	iTableId,

	iLevel,

	sHeadIcon,

	iCarId,

	iCarStar,

	/// <summary>
	/// The ten equipment entries from iEquipEngine to iEquipVentSystem take 5 to 14. That puts
	/// iMoney at 15, ItemID1 to ItemID5 at 16 to 20 and PrefPoints at 21.
	/// </summary>
	iEquipEngine,

	iEquipType,

	iEquipChassis,

	iEquipElectronicDevices,

	iEquipN2O,

	iEquipTransmission,

	iEquipVGT,

	iEquipDrivertrain,

	iEquipFiringSystem,

	iEquipVentSystem,

	iMoney,

	ItemID1,

	ItemID2,

	ItemID3,

	ItemID4,

	ItemID5,

	PrefPoints
};

// Task Table
enum ENUM_EXCELFMT_Task
{
	/// <summary>
	/// The entries run from ID 0 to PromptCondition 24; for example, Reward is 10 and Money is 11.
	/// </summary>
	ID,

	Debug,

	Type,

	Name,

	Icon,

	Content,

	Condition,

	Level,

	Goal,

	FrontTask,

	Reward,

	Money,

	Exp,

	PlayerLevel,

	OpenAddress,

	Order,

	LogicId,

	Parameter1,

	Parameter2,

	Reach,

	ActivityPoint,

	IsShow,

	PadlockText,

	ClientShow,

	PromptCondition
};

//VIP Table
enum ENUM_VIP
{
	/// <summary>
	/// VIP_Id is 0 and VIP_TenBuy is 41; for example, VIP_Xilian is 24.
	/// </summary>
	VIP_Id,

	VIP_Diamond,

	VIP_Crusade,

	VIP_Gas,

	VIP_Money,

	VIP_Keymap,

	VIP_Bossmap,

	VIP_Ticket,

	VIP_Ticketcri,

	VIP_Hirecar,

	VIP_Motorcadepiont,

	VIP_Donate,

	VIP_Blackshop,

	VIP_Blackshoprefresh,

	VIP_Blackshoprefreshcount,

	VIP_Normalshoprefresh,

	VIP_Normalshoprefreshcount,

	VIP_VIPshoprefresh,

	VIP_VIPshoprefreshcount,

	VIP_Medalshoprefresh,

	VIP_Medalshoprefreshcount,

	VIP_Quickstrengthen,

	VIP_Quickupgrade,

	VIP_Daymap,

	VIP_Xilian,

	VIP_Guaji,

	VIP_Teammap,

	VIP_DescKey,

	VIP_GetGas,

	VIP_Friend,

	VIP_Item,

	VIP_GiftIcon,

	VIP_GiftPrice,

	VIP_GiftDisPrice,

	VIP_GiftId,

	VIP_GiftEffect,

	VIP_StarNum,

	VIP_SceneChallenge,

	VIP_GiftDes,

	VIP_GiveMoney,
	
	VIP_ContainerTime,

	VIP_TenBuy
};

// 房间成就表属性
enum ENUM_EXCEL_Statistics
{
	/// <summary>
	/// The entries run from ID 0 to Type 3, and the trailing comma adds no entry.
	/// </summary>
	ID,

	Name,

	Category,

	Type,
};

/// <summary>
/// The entries run from tableId 0 to funcType 9, so Max is 10.
/// </summary>
public enum EPvpEntrance { 
	tableId,
	model,
	name ,
	state,	
	stateText ,
	titl ,
	titleText ,
	imgPath, 
	isShow, 
	funcType ,
	Max
};

/// <summary>
/// UnOpen is 0, so default(ENUM_LevelStatus) is UnOpen. NotEnter is 5 and Finish is 6.
/// </summary>
public enum ENUM_LevelStatus
{
	/// <summary>
	/// 未解锁状态
	/// </summary>
	UnOpen,

	/// <summary>
	/// 解锁状态
	/// </summary>
	Open,

	/// <summary>
	/// 挂机状态
	/// </summary>
	HangUpState,

	/// <summary>
	/// 持有状态
	/// </summary>
	HoldState,

	/// <summary>
	/// 解除状态
	/// </summary>
	UnHoldState,

	/// <summary>
	/// 可进入但未通关 (the first win turns it Open)
	/// </summary>
	NotEnter,

	/// <summary>
	/// 已完成
	/// </summary>
	Finish
}

/// <summary>
/// LevelMap is 0, LearnMap is 1 and CupMatch is 2.
/// </summary>
public enum EProto
{
	LevelMap,

	LearnMap,

	CupMatch
}
