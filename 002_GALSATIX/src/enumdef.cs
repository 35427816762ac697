/*
 * Declares int-backed enumerations for game state and category codes (bags, matches, items,
 * guides, levels, module data), plus a family prefixed ENUM_EXCELFMT whose members are named after
 * fields of data table records. Nothing here holds state or runs logic. Each member's number comes
 * from its place in the list. Where no initializer is given, a member is the previous value plus
 * one, starting from zero. Adding, removing or reordering a member therefore shifts every later
 * value, including a trailing Max, MAX or NUMBER member that equals the count of members before
 * it. Some enums start at -1 or 1, skip a value or give two names the same value, so zero is not
 * always a named member.
 */
using UnityEngine;

/// <summary>
/// Categories run from EGameBag_All at 0 to EGameBag_Other at 6, and EGameBag_Max is 7, the count
/// of members before it, All included.
/// </summary>
public enum EGameBag_Category
{
	EGameBag_All,
	EGameBag_Car,
	EGameBag_Equipment,
	EGameBag_Material,
	EGameBag_Blueprint,
	EGameBag_Debris,
	EGameBag_Other,
	EGameBag_Max,
}
public enum EGameBag_Type
{
	EGameBagType_Warehouse,
	EGameBagType_Equip,
	EGameBagType_Max,
}
/// <summary>
/// TableId to Url take 0 to 8 and Max is 9, so the order of these lines fixes the number each field
/// name maps to.
/// </summary>
public enum EGameChannel
{
	TableId,
	AreaId,
	AreaName,
	ChannelId,
	ChannelName,
	ChannelState,
	Recommend,
	Address,
	Url,
	Max,
}
/// <summary>
/// GameEndState_NULL is 0, so a zero-initialized field reads as that member rather than as any real
/// ending.
/// </summary>
public enum EGameEndState
{
	GameEndState_NULL,
	SuccessEnd,
	FaileEnd,
	OverTimeEnd,
	ExitGame,
	NetError,
}
/// <summary>
/// GameLogicType_Begin and GameLogicType_Item_Use are both 0, because Item_Use is set to 0
/// explicitly. Forge continues at 1 and GameLogicType_MAX is 7, the number of distinct kinds from
/// Item_Use to Activity. A switch on this enum cannot carry case labels for both Begin and
/// Item_Use, since they share a value.
/// </summary>
public enum EGameLogicType
{
	GameLogicType_Begin,
	GameLogicType_Item_Use = 0,
	GameLogicType_Item_Forge,
	GameLogicType_Item_Builder,
	GameLogicType_Task,
	GameLogicType_Level,
	GameLogicType_Achievement,
	GameLogicType_Activity,
	GameLogicType_MAX,
}
/// <summary>
/// None is 0, so it is what an unassigned field holds; the match kinds follow from NormalPVE at 1
/// to RankedGame at 10.
/// </summary>
public enum EGameMatchType
{
	None,
	NormalPVE,
	TrackPVE,
	TorphyPVP,
	LearnPVP,
	LearnPVE,
	CustomPVP,
	Personal,
	LearnEPVP,
	LearnTPVP,
	RankedGame,
}
public enum EGameObject_Type
{
	GameObjectType_None,
	GameObjectType_Item,
	GameObjectType_SceneObject,
	GameObjectType_Achievement,
	GameObjectType_Task,
	GameObjectType_Cup,
	GameObjectType_Shop,
	GameObjectType_Max,
}
public enum EGarageBtnEffType
{
	SopBtnEff,
	PrefBtnEff,
	AdvanceBtnEff,
	Max,
}
public enum EGarageShowType
{
	EGarageShowType_NULL,
	EGarageShowType_EnterShow,
	EGarageShowType_EnterHide,
}
public enum EGiftShow
{
	_iId,
	_sDebug,
	_sTitle,
	_listItems,
	Max,
}
public enum EGuideError
{
	None,
	GuideText,
	GuideThrumb,
	GuideThrumbAndText,
	GuideThrumbTextTexture,
	GuidePanel,
	TimeOut_ClickCountMax,
}
/// <summary>
/// Numbering starts at Text = 1, so GuideAnim is 6 and Max is 7. Zero, which is default(EGuideType)
/// and the value of an unassigned field, matches no member.
/// </summary>
public enum EGuideType
{
	Text = 1,
	Operate,
	TextAndTexture,
	ThrumbTextAndTex,
	ThrumbAndText,
	GuideAnim,
	Max,
}
/// <summary>
/// objUrl1 to objUrl4 take 2 to 5, so objUrlN is N + 1, and MAX is 6.
/// </summary>
public enum EHandHint
{
	tableId,
	sDebug,
	objUrl1,
	objUrl2,
	objUrl3,
	objUrl4,
	MAX,
}
public enum EHistoryType
{
	GoldExchange,
	Max,
}
/// <summary>
/// None is 0, then the eight directions go round in order from Forward (1) through Right (3), Back
/// (5) and Left (7) to Forward_Left (8). Each single direction is odd and each diagonal is even.
/// </summary>
public enum EHitPart
{
	None,
	Forward,
	Forward_Right,
	Right,
	Right_Back,
	Back,
	Back_Left,
	Left,
	Forward_Left,
}
public enum EHostStatus
{
	NotFull,
	Full,
	Lock,
	Gaming,
	Start,
}
public enum EHostType
{
	FixedRoom,
	MapRandom,
	MatchRandom,
	AllRandom,
}
/// <summary>
/// None is set to -1, so Sell becomes 0, Used 1, Comb 2 and Busy 3. A zero-initialized EItemAction
/// therefore reads as Sell, not None.
/// </summary>
public enum EItemAction
{
	None = -1,
	Sell,
	Used,
	Comb,
	Busy,
}
/// <summary>
/// ItemDBKey_Begin and ItemDBKey_ID are both 0, since ID is set to 0 explicitly. The keys after it
/// run 1 (RelatedType) to 8 (ExtraData), and ItemDBKey_Max is 9, the number of keys from ID to
/// ExtraData.
/// </summary>
public enum EItemDBKey
{
	ItemDBKey_Begin,
	ItemDBKey_ID = 0,
	ItemDBKey_RelatedType,
	ItemDBKey_RelatedID,
	ItemDBKey_TableId,
	ItemDBKey_Amount,
	ItemDBKey_Bound,
	ItemDBKey_IsOutDate,
	ItemDBKey_EndTime,
	ItemDBKey_ExtraData,
	ItemDBKey_Max,
}
public enum EItemLookType
{
	None,
	WareHouse,
	EquipStrength,
}
/// <summary>
/// Names here overlap with EItem_Source but the values differ, since each enum scopes its own
/// members. EItemSource_Level is 7 here and 0 there, and EItemSource_Task is 6 here and 8 there.
/// </summary>
public enum EItemSource_Type
{
	EItemSource_Shop,
	EItemSource_Compound,
	EItemSource_Decompose,
	EItemSource_UseDebris,
	EItemSource_CarCreate,
	EItemSource_TestAdd,
	EItemSource_Task,
	EItemSource_Level,
	EItemSource_Max,
}
public enum EItem_CreateLog
{
	EItemCreateLog_AddItemToBag,
	EItemCreateLog_AddCarEquip,
	EItemCreateLog_AddItemListToBag,
	EItemCreateLog_PerviewCompound,
	EItemCreateLog_Recipe,
	EItemCreateLog_Max,
}
/// <summary>
/// T1 to T7 take 0 to 6 and Max is 7. Gold is an alias equal to T5 (4), so a quality at or above
/// Gold is T5, T6 or T7. Gold is declared after Max on purpose: placed before it, Max would follow
/// Gold and become 5.
/// </summary>
public enum EItem_Quality
{
	EItem_Quality_T1,
	EItem_Quality_T2,
	EItem_Quality_T3,
	EItem_Quality_T4,
	EItem_Quality_T5,
	EItem_Quality_T6,
	EItem_Quality_T7,
	EItem_Quality_Max,
	EItem_Quality_Gold = EItem_Quality_T5, //金色及以上有卡牌特效
}
/// <summary>
/// Invalid is -1 and Car is set to 1, so no member has the value 0. The rest count on, for example
/// Equip 2, Gold 15 and Container_Ten 19, up to Exp at 20 and EItem_Sort_Max at 21.
/// </summary>
public enum EItem_Sort
{
    EItem_Sort_Invalid = -1,
    EItem_Sort_Car = 1,
    EItem_Sort_Equip,
    EItem_Sort_EquipFacade,
    EItem_Sort_EquipmentDebris,
	EItem_Sort_EquipmentBlueprint,
	EItem_Sort_General,
	EItem_Sort_Recipe,
	EItem_Sort_CarColour,
	EItem_Sort_CarApplique,
	EItem_Sort_CarBlueprint,
    EItem_Sort_AtrriUseItem,
    EItem_Sort_Texture,
    EItem_Sort_PlayerHead,
	EItem_Sort_PlayerFrame,
	EItem_Sort_Gold,
    EItem_Sort_VipGift,
    EItem_Sort_Economic,
    EItem_Sort_Container,
    EItem_Sort_Container_Ten,
    EItem_Sort_Exp,
    EItem_Sort_Max,
}
/// <summary>
/// Level to TeamChouJiang take 0 to 5, then Activiy is set to 7, so 6 has no name. Task to
/// WharfExchange follow at 8 to 11, and EItemSource_Max is 12: one past the last value, not the
/// member count of 11.
/// </summary>
public enum EItem_Source
{
	EItemSource_Level,
	EItemSource_NormalShop,
	EItemSource_BlackShop,
	EItemSource_TeamShop,
	EItemSource_ChouJiang,
	EItemSource_TeamChouJiang,
    EItemSource_Activiy = 7,
    EItemSource_Task,
    EItemSource_VIPShop,
    EItemSource_WharfPoint,
    EItemSource_WharfExchange,
    EItemSource_Max
}
public enum EJingfenType
{
	NewGuide = 1,
	Pay = 2,
}
/// <summary>
/// Every value is set explicitly from 1 to 6, so moving lines keeps each member's number; 0 has no
/// name.
/// </summary>
public enum ELevelLimitType
{
	QulityLimit = 1,
	BrandLimit = 2,
	CountryLimit = 3,
    CarLimit = 4,
    GradeLimit = 5,//剧情副本等级要求
    GradeLimit2 = 6,//通用等级要求
}
public enum ELevelSortShow
{
    tableId,
    name,
    resPath,
    Max,
}
public enum ELevelTask
{
	tableId,
	debug,
	name,
	desc,
	type,
	param,
	reach,
	unit,
	DataType,
	MAX,
}
/// <summary>
/// Level_Normal to ELevelType_Storyline take 0 to 8 and Max is 9, so a new type inserted before Max
/// raises Max by one.
/// </summary>
public enum ELevelType
{
	Level_Normal,
	Level_Key,
	Level_Boss,
	Level_Asset,
	Level_PVP,
    Level_Day,
    Level_Guide,
    Level_Main,
    ELevelType_Storyline,
	Max,
}
/// <summary>
/// Its only member, Max, is 0.
/// </summary>
public enum ELevel_OpenCondition
{
	Max,
}
/// <summary>
/// None at -1 pushes Logo to 0, Loading to 1, EnterHall to 2 and Max to 3. Max counts the states
/// without None, and a zero-initialized field reads as Logo.
/// </summary>
public enum ELogoState
{
	None = -1,
	Logo,
	Loading,
	EnterHall,
	Max,
}
/// <summary>
/// Internal, so it can be named only inside its own assembly. ID to FRAMELEVEL take 0 to 3, and no
/// count member follows.
/// </summary>
internal enum EMOBILETYPEDATA
{
	ID,
	MOBILETYPE,
	GPUNAME,
	FRAMELEVEL,
}
/// <summary>
/// NormalLevel is set to 1, so AlamLevel is 2 and 0 has no name.
/// </summary>
public enum EMapType
{
	NormalLevel= 1,
	AlamLevel,
}
public enum EMatchState_Type
{
	MatchState_Waiting,
	MatchState_Prepare,
	MatchState_Playing,
	MatchState_Pause,
	MatchState_End,
	Quit,
}
public enum EMatchType
{
	Match_QuickStart,
	Match_Racing,
	Match_Elimination,
	Match_Drift,
	Match_Endurance,
	Match_LinearAcceleration,
	Match_SpeedSnapshot,
	Match_Quick,
	Match_Timer,
	Match_ToolBoxs,
	Max,
}
/// <summary>
/// Start is -1, so Item becomes 0 and each later module is one more, up to Enduro at 37.
/// EModuleTypeDB_Max is 38, the number of modules from Item to Enduro; Start lies outside that
/// range. A module inserted anywhere except just before the Max member renumbers every module after
/// it.
/// </summary>
public enum EModuleDB_Type
{
	Start = -1,
	Item,
	Money,
	PlayerAttribute,
	Task,
	InstanceDB,
	Statistics,
	Shop,
	Achievement,
	Email,
	Chat,
	CupMatch,
	Friend,
	CupRank,
	LevelHangUp,
	Rank,
	PVPSort,
	PVPPlayerInfo,
	LevelAsset,
	LevelPVP,
	PlayerLevel,
	Draw,
	SignIn,
	Activity,
	Chapter,
	SetParam,
	Head,
	OtherData,
	ActivityGroup,
	PersonalGroup,
	Personal,
	Container,
    SceneChallengeDB,
	Notice,
	RedDot,
	Track,
	GoldExchange,
	TaskActive,
    Enduro,
	EModuleTypeDB_Max,
}
public enum ENUM_AchievementStatus
{
	Process,
	Rearch,
	Finish,
}
internal enum ENUM_AiName
{
	TableId,
	FamilyName,
	Name,
}
internal enum ENUM_AtlasPath
{
	AtlasPath_Id,
	AtlasPath_Name,
	AtlasPath_Url,
	AtlasPath_Max,
}
/// <summary>
/// Default is 0 and LevelRank is 12, with no count member after it.
/// </summary>
public enum ENUM_AvatarUnLockConDition
{
    Default,
    Diamond,
    Gold,
    Medal,
    CupRank,
    VipLevel,
    PvELevel,
    TaskReward,
    Activity,
    IDKey,
    LadderRank,
    CarRank,
    LevelRank,
    
}
/// <summary>
/// DialogSound is 7 and DialogSoundEnglish 8. With no count member, a new entry placed anywhere but
/// the end would shift existing values.
/// </summary>
public enum ENUM_Dialog
{
	TableId,
	Debug,
	CharacterName,
	CharacterPic,
	CharacterPos,
	DialogGroup,
	DialogId,
	DialogSound,
    DialogSoundEnglish,
}
/// <summary>
/// Id and Debug take 0 and 1. The deceleration group (DecStratDistance to DecPossibility, 6 to 9)
/// and the acceleration group (AccStratDistance to AccPossibility, 10 to 13) mirror each other four
/// apart. ENUM_EXCELFMT_AIBrainLevelsDesc_Max is 17.
/// </summary>
internal enum ENUM_EXCELFMT_AIBrainLevelsDesc
{
	ENUM_EXCELFMT_AIBrainLevelsDesc_Id,
	ENUM_EXCELFMT_AIBrainLevelsDesc_Debug,
	ENUM_EXCELFMT_AIBrainLevelsDesc_UsingNitroMinValue,
	ENUM_EXCELFMT_AIBrainLevelsDesc_NitroCheckInterval,
	ENUM_EXCELFMT_AIBrainLevelsDesc_UsingNitroPossibility,
	ENUM_EXCELFMT_AIBrainLevelsDesc_MustUsingNitroBehindDistance,
	ENUM_EXCELFMT_AIBrainLevelsDesc_DecStratDistance,
    ENUM_EXCELFMT_AIBrainLevelsDesc_DecStopDistance,
	ENUM_EXCELFMT_AIBrainLevelsDesc_DecPercentage,
	ENUM_EXCELFMT_AIBrainLevelsDesc_DecPossibility,
	ENUM_EXCELFMT_AIBrainLevelsDesc_AccStratDistance,
	ENUM_EXCELFMT_AIBrainLevelsDesc_AccStopDistance,
	ENUM_EXCELFMT_AIBrainLevelsDesc_AccPercentage,
	ENUM_EXCELFMT_AIBrainLevelsDesc_AccPossibility,
	ENUM_EXCELFMT_AIBrainLevelsDesc_EvasionPossibility,
	ENUM_EXCELFMT_AIBrainLevelsDesc_GrabNitroPossibility,
	ENUM_EXCELFMT_AIBrainLevelsDesc_ScrapePossibility,
	ENUM_EXCELFMT_AIBrainLevelsDesc_Max,
}
/// <summary>
/// ShapeEquip1 to ShapeEquip5 take 6 to 10, and AttributeValue1 to AttributeValue10 take 17 to 26,
/// so AttributeValueN is N + 16. EXCELFMT_AILevels_Number is 27, while isBoss, AvatarFrame and
/// PRMax follow it at 28, 29 and 30.
/// </summary>
internal enum ENUM_EXCELFMT_AILevelsDesc
{
	EXCELFMT_AILevels_dwID,
	EXCELFMT_AILevels_DebugName,
	EXCELFMT_AILevels_AILevels,
	EXCELFMT_AILevels_AIName,
	EXCELFMT_AILevels_AIHead,
	EXCELFMT_AILevels_CarDataID,
	EXCELFMT_AILevels_ShapeEquip1,
	EXCELFMT_AILevels_ShapeEquip2,
	EXCELFMT_AILevels_ShapeEquip3,
	EXCELFMT_AILevels_ShapeEquip4,
	EXCELFMT_AILevels_ShapeEquip5,
	EXCELFMT_AILevels_RacingColours,
	EXCELFMT_AILevels_AppliqueCarBodyLeft,
	EXCELFMT_AILevels_AppliqueCarBodyRight,
	EXCELFMT_AILevels_AppliqueCarTop,
	EXCELFMT_AILevels_AppliqueHood,
	EXCELFMT_AILevels_AppliqueCarAll,
	EXCELFMT_AILevels_AttributeValue1,
	EXCELFMT_AILevels_AttributeValue2,
	EXCELFMT_AILevels_AttributeValue3,
	EXCELFMT_AILevels_AttributeValue4,
	EXCELFMT_AILevels_AttributeValue5,
	EXCELFMT_AILevels_AttributeValue6,
	EXCELFMT_AILevels_AttributeValue7,
	EXCELFMT_AILevels_AttributeValue8,
	EXCELFMT_AILevels_AttributeValue9,
	EXCELFMT_AILevels_AttributeValue10,
	EXCELFMT_AILevels_Number,
    isBoss,
    AvatarFrame,
    PRMax,
}
internal enum ENUM_EXCELFMT_AppliqueDesc
{
	EXCELFMT_Applique_dwID,
	EXCELFMT_Applique_DebugName,
	EXCELFMT_Applique_PartType,
	EXCELFMT_Applique_IconName,
	EXCELFMT_Applique_KeyName,
	EXCELFMT_Applique_Tex2DName,
	EXCELFMT_Applique_VipLimit,
}
internal enum ENUM_EXCELFMT_Avatar
{
	TableId,
	Debug,
	AvatarType,
	AvatarName,
	AvatarDesc,
	PicName,
	Condition,
	LastTime,
	Order,
}
internal enum ENUM_EXCELFMT_CAM_PATH
{
	ENUM_EXCELFMT_CAM_PATH_dwID,
	ENUM_EXCELFMT_CAM_PATH_DebugName,
	ENUM_EXCELFMT_CAM_PATH_PathName,
	ENUM_EXCELFMT_CAM_PATH_Max,
}
/// <summary>
/// EquipGrid1 to EquipGrid10 take 20 to 29, so EquipGridN is N + 19. The five Applique members sit
/// at 43 to 47 and the five facade parts (BodyKit to CarFrontPanel) at 48 to 52. Their Default
/// members come in the same order at 64 to 68, so each default is its part plus 16.
/// EXCELFMT_Car_NUMBER is 89, the count of members before it.
/// </summary>
internal enum ENUM_EXCELFMT_CarDataDesc
{
	EXCELFMT_Car_dwID,
	EXCELFMT_Car_DebugName,
	EXCELFMT_Car_HOM,
	EXCELFMT_Car_EngineSound,
	EXCELFMT_Car_MiddleMold,
	EXCELFMT_Car_LowMold,
	EXCELFMT_Car_CarCountry,
	EXCELFMT_Car_CarBrand,
	EXCELFMT_Car_CarModels,
	EXCELFMT_Car_Durability,
	EXCELFMT_Car_MaxSpeed,
	EXCELFMT_Car_ACC,
	EXCELFMT_Car_Controllability,
	EXCELFMT_Car_Braking,
	EXCELFMT_Car_ShiftingSpeed,
	EXCELFMT_Car_AirPower,
	EXCELFMT_Car_Weight,
	EXCELFMT_Car_N20,
	EXCELFMT_Car_ChassisHeight,
	EXCELFMT_Car_Stronger,
	EXCELFMT_Car_EquipGrid1,
	EXCELFMT_Car_EquipGrid2,
	EXCELFMT_Car_EquipGrid3,
	EXCELFMT_Car_EquipGrid4,
	EXCELFMT_Car_EquipGrid5,
	EXCELFMT_Car_EquipGrid6,
	EXCELFMT_Car_EquipGrid7,
	EXCELFMT_Car_EquipGrid8,
	EXCELFMT_Car_EquipGrid9,
	EXCELFMT_Car_EquipGrid10,
	EXCELFMT_Car_RacingColours, 	//(某一车的默认车漆ID)
	EXCELFMT_Car_CameraPathCtrlNameInHall, //(效果预览下的摄像机路径控制器的名字)
	EXCELFMT_Car_CamPathInitPositionInHall,
	EXCELFMT_Car_CameraPathCtrlNameInDecal,//(喷漆下的摄像机路径控制器的名字)
	EXCELFMT_Car_CamPathInitPositionInDecal,
	EXCELFMT_Car_CameraPathCtrlNameInComponent, //(改装件下的摄像机路径控制器的名字)
	EXCELFMT_Car_CamPathInitPositionInComponent,
	EXCELFMT_Car_GarageInitPosition, //(对应的车库位置)
	EXCELFMT_Car_GarageInitEularAngle,
	EXCELFMT_Car_Map3DInitPosition, //(对应预览新车时候的三维地图位置)
	EXCELFMT_Car_Map3DInitEularAngle,
	EXCELFMT_Car_Map3DInitScale,
	EXCELFMT_Car_DecalPrefabName, //(用于车库界面喷漆UV预览)
	EXCELFMT_Car_AppliqueCarBodyLeft, 	//(车身左侧的贴花ID)
	EXCELFMT_Car_AppliqueCarBodyRight, 	//(车身右侧的贴花ID)
	EXCELFMT_Car_AppliqueCarTop, 	//(车顶的贴花ID)
	EXCELFMT_Car_AppliqueCarHood, 	//(引擎盖的贴花ID)
	EXCELFMT_Car_AppliqueCarAll, 	//(整车贴花贴花ID)
	EXCELFMT_Car_BodyKit, //(裙边)
	EXCELFMT_Car_AirInlet, //(进气口)
	EXCELFMT_Car_Empennage, //(尾翼)
	EXCELFMT_Car_WheelHub, //(轮毂)
	EXCELFMT_Car_CarFrontPanel, //(车额)
	EXCELFMT_Car_WheelScale,
	EXCELFMT_Car_N2OCost,
	EXCELFMT_Car_ShiftSpeed,
	EXCELFMT_Car_MaxRPM,
	EXCELFMT_Car_RegularRPM,
	EXCELFMT_Car_ShiftTime,
	EXCELFMT_Car_DebirsId,
	EXCELFMT_Car_DebrisNum,
	EXCELFMT_Car_FxCarCrash,
	EXCELFMT_Car_Order,
    EXCELFMT_Car_BackFireEffect,
    EXCELFMT_Car_BodyKitDefault,
    EXCELFMT_Car_AirInletDefault,
    EXCELFMT_Car_EmpennageDefault,
    EXCELFMT_Car_WheelHubDefault,
    EXCELFMT_Car_CarFrontPanelDefault,
	EXCELFMT_Car_PrefPoint,
	EXCELFMT_Car_SKILLS,
	ShowPR,
    EXCELFMT_Car_SimpleSwiftShadowMatName, //简易变速着色器中shader参数名字
    EXCELFMT_Car_RealTimeSwiftShadowMatName, //实时变速着色器中shader参数名字
	EXCELFMT_Car_GasBackGroundPic,
	EXCELFMT_Car_GasPointerPic,
	EXCELFMT_Car_GasFillerPic,
	EXCELFMT_Car_GasFillNormalStart,
	EXCELFMT_Car_GasFillNormalEnd,
	EXCELFMT_Car_GasFillPerfectStart, 
	EXCELFMT_Car_GasFillPerfectEnd,
	EXCELFMT_Car_GasMoveSpeed,
	EXCELFMT_Car_GasBackSpeed,
	EXCELFMT_Car_GasN2OTime,
	/// <summary>
	/// These last members carry no EXCELFMT_Car_ prefix but are numbered like the rest: CarGrop is
	/// 84 and steer_Ratio 88.
	/// </summary>
	CarGrop,
	maxN2O,
	addN2O_drift,
	addN2O_Fly,
	steer_Ratio,
	EXCELFMT_Car_NUMBER,
}
internal enum ENUM_EXCELFMT_CarFirmDataDesc
{
	EXCELFMT_CarFirm_dwID,
	EXCELFMT_CarFirm_DebugName,
	EXCELFMT_CarFirm_FirmName,
	EXCELFMT_CarFirm_FirmDes,
	EXCELFMT_CarFirm_FirmIcon,
}
internal enum ENUM_EXCELFMT_Car_UV
{
	ENUM_EXCELFMT_Car_UV_dwID,
	ENUM_EXCELFMT_Car_UV_DebugName,
	ENUM_EXCELFMT_Car_UV_Slot,
	ENUM_EXCELFMT_Car_UV_FilePrefix,
	ENUM_EXCELFMT_Car_UV_BoxRect,
	ENUM_EXCELFMT_Car_UV_SourceTexNormalizedOffset,
	ENUM_EXCELFMT_Car_UV_DestTexNormalizedRect,
	ENUM_EXCELFMT_Car_UV_RenderQueue,
	ENUM_EXCELFMT_Car_UV_RenderRect,
	ENUM_EXCELFMT_Car_UV_Max,
}
/// <summary>
/// EXCELFMT_ID to EXCELFMT_SOUNDEFFECT take 0 to 10 and EXCELFMT_Max is 11.
/// </summary>
internal enum ENUM_EXCELFMT_Cinematic
{
	EXCELFMT_ID,
	EXCELFMT_DebugInfoe,
	EXCELFMT_TriggerPosition,
	EXCELFMT_ControllerName,
	EXCELFMT_AIID,
	EXCELFMT_ClipGroups,
	EXCELFMT_KeyFrameGroup,
	EXCELFMT_ParentAnchorPoint,
	EXCELFMT_FXGroup,
	EXCELFMT_PXPrefabName,
	EXCELFMT_SOUNDEFFECT,
	EXCELFMT_Max,
}
/// <summary>
/// dwID to ConfigInfo take 0 to 3 and EXCELFMT_ColourConfig_Number is 4.
/// </summary>
internal enum ENUM_EXCELFMT_ColourConfigDesc
{
	EXCELFMT_ColourConfig_dwID,
	EXCELFMT_ColourConfig_nameText, 	//(配置方案的名字)
	EXCELFMT_ColourConfig_ShaderName, 	//(要改变所用的Shader的名字)
	EXCELFMT_ColourConfig_ConfigInfo, 	//(配置的参数列表，格式如下:QColourConfig::s_szConfig:FloatName1:Value1:FloatName2:Value2.FloatNameN:ValueN:中间的[]中是分类的关键字)
	EXCELFMT_ColourConfig_Number,
}
internal enum ENUM_EXCELFMT_ColourDesc
{
	EXCELFMT_Colour_dwID,
	EXCELFMT_Colour_DebugName, 	//(颜色在编辑器中显示的名字)
	EXCELFMT_Colour_nameText, 	//(这一种颜色的名字)
	EXCELFMT_Colour_RGBA, 	//(颜色，RGBA分量，每个分量在0.f到255.f之间取,缺省值是255)
	EXCELFMT_Colour_ConfigInfo, 	//(对应的ColourConfig方案里对应参数)
	EXCELFMT_Colour_Number, 	//(贴花特效中的颜色参照打表)
}
internal enum ENUM_EXCELFMT_ConstantDataDesc
{
	EXCELFMT_Constant_dwID,
	EXCELFMT_Constant_DebugName,
	EXCELFMT_Constant_DataType, 	//(1：Exp 2：Gold 3：Debris1 4：Debris2 5：Debris3 6：Debris4 7：Debris5)
	EXCELFMT_Constant_ConstantValue,
	EXCELFMT_Constant_Number, 	
}
internal enum ENUM_EXCELFMT_ConsumeItemDesc
{
	EXCELFMT_ConsumeItem_dwID,
	EXCELFMT_ConsumeItem_DebugName,
	EXCELFMT_ConsumeItem_ExtraType, 	//[1 金币 2 钻石 3 经验 4 国土 5 等级 6 荣誉 搜索“EExtraType_Gold”]
	EXCELFMT_ConsumeItem_ExtraValue, 	//[需求到的数值]
	EXCELFMT_ConsumeItem_Count, //(个数)
	EXCELFMT_ConsumeItem_Number,
}
/// <summary>
/// Parameter1 is the third member, so its value is 2; the digit in its name is not its number.
/// </summary>
internal enum ENUM_EXCELFMT_ContaineRcountDown
{
	ENUM_EXCELFMT_ContaineRcountDown_Id,
	ENUM_EXCELFMT_ContaineRcountDown_Condition,
	ENUM_EXCELFMT_ContaineRcountDown_Parameter1,
}
/// <summary>
/// CompoundItem is 2 and NeedNum 3, so EXCELFMT_Debris_NUMBER is 4.
/// </summary>
internal enum ENUM_EXCELFMT_DebrisDesc
{
	EXCELFMT_Debris_dwTableId,
	EXCELFMT_Debris_DebugName, //(碎片掉落debug名字)
	EXCELFMT_Debris_CompoundItem, 	//(碎片的tableId)
	EXCELFMT_Debris_NeedNum, //(合成（装备、车辆）所需碎片数量)
	EXCELFMT_Debris_NUMBER,
}
/// <summary>
/// Public, unlike most ENUM_EXCELFMT enums, so other assemblies can name it. dwID to dwRate take 0
/// to 5, then the six lists come as weight/ID pairs: list N's weight is 4 + 2N and its ID 5 + 2N.
/// List 1 uses 6 and 7, list 6 uses 16 and 17, and NUMBER is 18.
/// </summary>
public enum ENUM_EXCELFMT_DropGroup
{
	EXCELFMT_DropGroup_dwID,
	EXCELFMT_DropGroup_dwDebug, //(Debug中文信息)
	EXCELFMT_DropGroup_dwGroupId, //(掉落组ID)
	EXCELFMT_DropGroup_dwDropCount, //(掉落个数)
	EXCELFMT_DropGroup_dwDropType, //(掉落类型,参考EDropType)
	EXCELFMT_DropGroup_dwRate, //(是否开启[0是不开启 1是开启],控制当前掉落组是否开启掉落表)
	EXCELFMT_DropGroup_dwDropList1Rate, //(掉落表1的加权)
	EXCELFMT_DropGroup_dwDropList1, //(掉落表1ID)
	EXCELFMT_DropGroup_dwDropList2Rate, //(掉落表2的加权)
	EXCELFMT_DropGroup_dwDropList2, //(掉落表2ID)
	EXCELFMT_DropGroup_dwDropList3Rate, //(掉落表3的加权)
	EXCELFMT_DropGroup_dwDropList3, //(掉落表3ID)
	EXCELFMT_DropGroup_dwDropList4Rate, //(掉落表4的加权)
	EXCELFMT_DropGroup_dwDropList4, //(掉落表4ID)
	EXCELFMT_DropGroup_dwDropList5Rate, //(掉落表5的加权)
	EXCELFMT_DropGroup_dwDropList5, //(掉落表5ID)
	EXCELFMT_DropGroup_dwDropList6Rate, //(掉落表6的加权)
	EXCELFMT_DropGroup_dwDropList6, //(掉落表6ID)
	EXCELFMT_DropGroup_NUMBER, //(掉落组)
}
/// <summary>
/// dwID, dwDebug and RateSum take 0 to 2. Each slot k from 0 to 9 then takes five consecutive
/// values, ItemId, Count, Rate, Name, Totalize, starting at 3 + 5k. Slot 0 spans 3 to 7, slot 9
/// spans 48 to 52, and NUMBER is 53.
/// </summary>
public enum ENUM_EXCELFMT_DropList
{
	EXCELFMT_DropList_dwID,
	EXCELFMT_DropList_dwDebug, //(掉落表中文描述)
	EXCELFMT_DropList_RateSum, //(掉落表的总概率)
	EXCELFMT_DropList_ItemId0, //(物品Id0)
	EXCELFMT_DropList_Count0, //(物品Id0数量)
	EXCELFMT_DropList_Rate0, //(物品Id0概率)
	EXCELFMT_DropList_Name0, //(物品Id0名称)
	EXCELFMT_DropList_Totalize0, //(物品Id0总概率)
	EXCELFMT_DropList_ItemId1, //(物品Id1)
	EXCELFMT_DropList_Count1, //(物品Id1数量)
	EXCELFMT_DropList_Rate1, //(物品Id1概率)
	EXCELFMT_DropList_Name1, //(物品Id1名称)
	EXCELFMT_DropList_Totalize1, //(物品Id1总概率)
	EXCELFMT_DropList_ItemId2, //(物品Id2)
	EXCELFMT_DropList_Count2, //(物品Id2数量)
	EXCELFMT_DropList_Rate2, //(物品Id2概率)
	EXCELFMT_DropList_Name2, //(物品Id2名称)
	EXCELFMT_DropList_Totalize2, //(物品Id2总概率)
	EXCELFMT_DropList_ItemId3, //(物品Id3)
	EXCELFMT_DropList_Count3, //(物品Id3数量)
	EXCELFMT_DropList_Rate3, //(物品Id3概率)
	EXCELFMT_DropList_Name3, //(物品Id3名称)
	EXCELFMT_DropList_Totalize3, //(物品Id3总概率)
	EXCELFMT_DropList_ItemId4, //(物品Id4)
	EXCELFMT_DropList_Count4, //(物品Id4数量)
	EXCELFMT_DropList_Rate4, //(物品Id4概率)
	EXCELFMT_DropList_Name4, //(物品Id4名称)
	EXCELFMT_DropList_Totalize4, //(物品Id4总概率)
	EXCELFMT_DropList_ItemId5, //(物品Id5)
	EXCELFMT_DropList_Count5, //(物品Id5数量)
	EXCELFMT_DropList_Rate5, //(物品Id5概率)
	EXCELFMT_DropList_Name5, //(物品Id5名称)
	EXCELFMT_DropList_Totalize5, //(物品Id5总概率)
	EXCELFMT_DropList_ItemId6, //(物品Id6)
	EXCELFMT_DropList_Count6, //(物品Id6数量)
	EXCELFMT_DropList_Rate6, //(物品Id6概率)
	EXCELFMT_DropList_Name6, //(物品Id6名称)
	EXCELFMT_DropList_Totalize6, //(物品Id6总概率)
	EXCELFMT_DropList_ItemId7, //(物品Id7)
	EXCELFMT_DropList_Count7, //(物品Id7数量)
	EXCELFMT_DropList_Rate7, //(物品Id7概率)
	EXCELFMT_DropList_Name7, //(物品Id7名称)
	EXCELFMT_DropList_Totalize7, //(物品Id7总概率)
	EXCELFMT_DropList_ItemId8, //(物品Id8)
	EXCELFMT_DropList_Count8, //(物品Id8数量)
	EXCELFMT_DropList_Rate8, //(物品Id8概率)
	EXCELFMT_DropList_Name8, //(物品Id8名称)
	EXCELFMT_DropList_Totalize8, //(物品Id8总概率)
	EXCELFMT_DropList_ItemId9, //(物品Id9)
	EXCELFMT_DropList_Count9, //(物品Id9数量)
	EXCELFMT_DropList_Rate9, //(物品Id9概率)
	EXCELFMT_DropList_Name9, //(物品Id9名称)
	EXCELFMT_DropList_Totalize9, //(物品Id9总概率)
	EXCELFMT_DropList_NUMBER, //(掉落队列)
}
/// <summary>
/// Property k, its ChangeValue and its Desc take 6 + 3k to 8 + 3k, so property 2 spans 12 to 14.
/// OriPR and StrengthPR follow at 15 and 16, and NUMBER is 17.
/// </summary>
internal enum ENUM_EXCELFMT_EquipmentDesc 
{
	EXCELFMT_Equipment_dwID,
	EXCELFMT_Equipment_DebugName,	//(调试信息)
	EXCELFMT_Equipment_Model,	//(装备模型ID)
	EXCELFMT_Equipment_Quality,	//(装备品质 EQualityColor_XXXX)
	EXCELFMT_Equipment_Slot,	//(默认展示槽口)
	EXCELFMT_Equipment_PropertyNum,	//(属性条数)
	EXCELFMT_Equipment_Property0,	//(属性0类型 EEquipPropertyType)
	EXCELFMT_Equipment_ChangeValue0,	//(属性0数值)
	EXCELFMT_Equipment_Property0Desc,	//(属性0描述)
	EXCELFMT_Equipment_Property1,	//(属性1类型 EEquipPropertyType)
	EXCELFMT_Equipment_ChangeValue1,	//(属性1数值)
	EXCELFMT_Equipment_Property1Desc,	//(属性1描述)
    EXCELFMT_Equipment_Property2,	//(属性2类型 EEquipPropertyType)
	EXCELFMT_Equipment_ChangeValue2,	//(属性2数值)
    EXCELFMT_Equipment_Property2Desc,	//(属性2描述)
    EXCELFMT_Equipment_OriPR,
    EXCELFMT_Equipment_StrengthPR,
	EXCELFMT_Equipment_NUMBER,
}
/// <summary>
/// EXCELFMT_FacadeEquipment_Number is 11, the count of the members before it. NewAttr and NewPr
/// follow at 12 and 13, and AttriMax at 14 is the count including them.
/// </summary>
internal enum ENUM_EXCELFMT_FacadeEquipmentDesc
{
	EXCELFMT_FacadeEquipment_dwID,
	EXCELFMT_FacadeEquipment_DebugName,
	EXCELFMT_FacadeEquipment_Model,
	EXCELFMT_FacadeEquipment_Slot,
	EXCELFMT_FacadeEquipment_TexResLoadType,
	EXCELFMT_FacadeEquipment_UVTexName,
	EXCELFMT_FacadeEquipment_NameKey,	//(name 备用)
	EXCELFMT_FacadeEquipment_IconID,
	EXCELFMT_FacadeEquipment_EquipID, //(可用于换装的装备ID)
	EXCELFMT_FacadeEquipment_MainAttri,
	EXCELFMT_FacadeEquipment_PrefPoint,
	EXCELFMT_FacadeEquipment_Number,
    EXCELFMT_FacadeEquipment_NewAttr,
    EXCELFMT_FacadeEquipment_NewPr,
    EXCELFMT_FacadeEquipment_AttriMax,
}
