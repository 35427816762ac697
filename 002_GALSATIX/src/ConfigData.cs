/*
 * Holds the game's global settings: fixed constants for camera, map, garage and feature flags,
 * static values loaded from appConfig.txt, and switches read from the constant table.
 * InitConfigData must run first. It fills the private-set properties from the file by reflection,
 * then derives logging, resource-update, backup URL and push settings from them. Getters such as
 * dataeyeId, ResWebName and isOpenPlatformFlow are computed from bAddressType and eACSType, so
 * they reflect whatever the file set. The table switches query TableInit.ConstantData on every
 * access, so that table must be loaded before they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class ConfigData
{
    public ConfigData()
    { }

    #region 常量参数

    //摄象机仰角极限值
    public const float vMinimumTilt = -5f;
    public const float VMaximumTilt = 60f;
    //地图摄象机自动调整的速度
    public const float MapCarAutoRotationSpeed = 10f;
    /// <summary>
    /// 半长(x轴)
    /// </summary>
    public const float MapSemiMajorAxisLength = 3.2f;
    /// <summary>
    /// 半长(y轴)
    /// </summary>
    public const float MapSemiMinorAxisLength = 2.5f;
    //地图触摸惯性增益
    public const float hTouchingDamp = 10f;
    public const float vTouchingDamp = 10f;


    //昼夜天空盒切换
    public const int NightBeginHour = 18;
    public const int DayHour = 12; //中午12点
    public const int NighHour = 21;

    //游戏结算黑屏时间
    public const float EndingBlackScreenTime = 1f;

    //起点赛车出生距离右边屏幕坐标系的距离
    public const float CarBirthDisToRightScreenPoint = 15f;

    //是否使用原先的assetbundle加载机制
    public const bool IsOldABLoad = false;

    //赛跑主游戏速度调整
    public const float MainSpeedFactor = 15;

    //车库不操作时启用第二套相机运镜的时间
    public const float GarageStaticMaxTime = 3000000f;
    //车库切换相机的时间间隔
    public const float GarageBlackBlinkTime = 1.2f;
    //车库相机切换的时间间隔
    public const float GarageCameraLerpingTime = 1.2f;
    //车库理赔界面相机运镜时间
    public const float DecalCamMoveTime = 1f;
    //车库改装界面相机运镜时间
    public const float PartCamMoveTime = 0.75f;
    public const float CamLerpSpeed = 5f;
    public const float CamMainSpeed = 5f;
    // 从改装到主界面的速度
    public const float CamModify2MainSpeed = 5f;
    public const float Other2ModifySpeed = 5f;

    public const int MaxCameraPathCount = 3;
    #endregion

    /// <summary>
    /// True for every channel source except None, so it depends on eACSType as loaded by
    /// InitConfigData.
    /// </summary>
    public static bool isOpenPlatformFlow
    {
        get
        {
            return (eACSType != AltaRix.eAppChannelSourceType.None );
        }
    }

    public static eAddressType urlLocal
    {
        get
        {
            return bAddressType;
        }
    }

    public const bool GamingSet = false;
    //设置值 外网测试界面需要
    public const bool bShowTestBtn = false;

    public const bool bShowUnOpenCar = false;

    // 追尾AI 出现事件
    public const float PVPFallBehandDistance = 100f;
    // 进行游戏中的技能
    public const bool TestInGameSkill = false;
    // 是否允许上传
    public const bool bUploadFile = false;
    //关闭DC
    public const bool bCloseDC = false;
    // DC+ 或者 umeng
    public const bool DC_OR_UMeng = false;
    // 关闭上报
    public const bool bCloseServerRecord = true;
    //使用android 插件接口
    public const bool bUseAndroidInterface = true;
    //调用android 中的内存消息
    public const bool bCallAndroidMemInfo = false;
    // ios 中的最高画质是否开启动态加载
    public const bool IOSQualityDynamicload = false;
    // 打开特效开关
    public const bool biscccccc = true;

#region 动态参数
    //小米推送appid
    public static string MiPushAppId = "MIPUSH_APP_ID";

    //小米推送appKey
    public static string MiPushAppKey = "MIPUSH_APP_KEY";

    //googleplay用小米账号登陆所需AppId
    public static string MiLinkAppId = "MILINK_APP_ID";

    //通过ip获取地址的加密key
    public static string securitySecretKey = "SECURITY_SECRET_KEY";
    public static string CurrentVersion = "0.0.8448";
    public static string NewVersion = "0.1.8987";
    /// <summary>
    /// These properties have private setters and are written only inside InitConfigData, through
    /// reflection when appConfig.txt names them. Until then, or when the file omits them, they keep
    /// default values such as false, null or the enum's zero member.
    /// </summary>
    public static bool bMiPush { get; private set; }
    public static bool gameLog { get; private set; }
    public static eAddressType bAddressType { get; private set; }
    public static AltaRix.eAppChannelSourceType eACSType { get; private set; }
    public static bool isMilink { get; private set; }
    public static bool closeGuide { get; private set; }
    public static EResSource eResSource { get; private set; }

    public static string umengAppKey { get; private set; }//友盟 AppKey

    public static string HttpDataDownLoadPath { get; private set; }//数据表格的下载地址

    public static string HttpApplicationDownLoadPath { get; set; }//点击更新时下载的地址 暂时没有使用

    public static string HttpCachePicturePath { get; private set; }//缓存资源的下载地址

    public static string HttpDataDownLoadPathBak { get; private set; }//数据表格的下载地址

    public static string HttpApplicationDownLoadPathBak { get; private set; }//点击更新时下载的地址 暂时没有使用

    public static string HttpCachePicturePathBak { get; private set; }//缓存资源的下载地址
    public static bool bCompressCarTexture = true;	//是否压缩car贴图
    public static bool bMySelfIsOB = false;	//主玩家是否是OB - 暂时测试需求
    #region ------------ARENA VIP 光效------------
    public static Color32 OpenMainColor = new Color32(48, 255, 5, 255);
    public static Color32 OpenLightingColor = new Color32(48, 255, 5, 255);
    public static Color32 CloseMainColor = new Color32(15, 83, 0, 255);
    public static Color32 CloseLightingColor = new Color32(15, 83, 0, 255);
    #endregion
    public static float MapStopVerticalDis = 140;
    public static float MapStopHorizontalDis = 40;
    public static ENetStatus NetStatus = ENetStatus.StrongNetWorking;

    /// <summary>
    /// 是否是快速登陆
    /// </summary>
    public static bool bisQuik = false;

    /// <summary>
    /// Seven LOD split values falling from 1.0 to 0.03; both arrays start identical but are
    /// separate public arrays, so either can be changed on its own.
    /// </summary>
    public static float[] LODGroupSplitFirstSetting = new float[] { 1.0f, 0.5f, 0.3f, 0.2f, 0.1f, 0.05f, 0.03f };
    public static float[] LODGroupSplitSecondSetting = new float[] { 1.0f, 0.5f, 0.3f, 0.2f, 0.1f, 0.05f, 0.03f };

    /// <summary>
    /// Reads key/value pairs from appConfig.txt and assigns each one to the ConfigData property of
    /// the same name, then applies the settings that depend on the loaded values. Call it before
    /// reading any loaded property or the getters derived from them.
    /// </summary>
    public static void InitConfigData()
    {
        //文件中的属性
        Dictionary<string, string> SingleXml = Utils.LoadSingleXml("appConfig.txt");
        // A missing or empty file logs an error and returns before any derived setting is applied,
        // so logging flags, update flags and URLs keep their defaults.
        if (SingleXml == null || SingleXml.Count <= 0)
        {
            CAppLogPrint.ErrorFormat("配置表加载失败");
            return;
        }

        System.Reflection.PropertyInfo property = null;
        Type type = typeof(ConfigData);

        // The instance serves only as the target argument of SetValue; for static properties that
        // target is ignored.
        ConfigData CD = new ConfigData();
        foreach (var item in SingleXml)
        {
            CAppLogPrint.InfoFormat("解析配置 {0} = {1}", item.Key, item.Value);

            // Keys are trimmed and matched to properties by exact name; unknown keys, and names of
            // fields such as showFPS, find no property and are skipped.
            property = type.GetProperty(item.Key.Trim());
            if (property == null)
                continue;
            // Utils.Parse converts the trimmed text to the property's type; a null result leaves
            // the property unchanged.
            object parsedValue = Utils.Parse(item.Value.Trim(), property.PropertyType);
            if (parsedValue == null)
                continue;
            property.SetValue(CD, parsedValue, null);
        }
        // Logging flags are set after the loop so the gameLog value from the file takes effect;
        // the parse messages above are logged under the earlier settings.
        CAppLogPrint.m_EnableDebugLog = gameLog;
        CAppLogPrint.m_EnableMessageLog = gameLog;
        CAppLogPrint.m_EnableWarningLog = gameLog;
        CAppLogPrint.m_EnableErrorLog = gameLog;

        // Asset bundle resources switch on dynamic loading and the config, picture and network
        // update checks.
        if (eResSource == EResSource.Res_Ab)
        {
            ConfigData.dynamicLoad = true;
            ConfigData.configUpdate = true;
            ConfigData.pictureUpdate = true;
            ConfigData.isNetUpdate = true;
        }
        //当服务器无响应 或 重试达到上限 后 更新资源文件 

        if (CUrlManager.ChangeBackupUrlTimes <= 0)
        {
            // When CUrlManager.ChangeBackupUrlTimes is zero or below, the data and picture
            // download paths are replaced by their backup values from the file.
            HttpDataDownLoadPath = HttpDataDownLoadPathBak;
            HttpCachePicturePath = HttpCachePicturePathBak;
        }
        // Xiao_Mi turns MiPush on and Xiao_Mi_IOS turns it off; any other channel leaves bMiPush
        // as the file set it.
        if (eACSType == AltaRix.eAppChannelSourceType.Xiao_Mi)
        {
            bMiPush = true;
        }
        else if (eACSType == AltaRix.eAppChannelSourceType.Xiao_Mi_IOS)
        {
            bMiPush = false;
        }
    }

    /// <summary>
    /// Chooses the DataEye app id from bAddressType: Week and Online return the current id (Online
    /// does so for every channel), MITest the test id, MIOnline and its TiYan variant the release
    /// id, MI_TestBird the bird id, and any other type the current id.
    /// </summary>
    public static string dataeyeId
    {
        get
        {
            if (bAddressType == eAddressType.eAddress_Res_Week)
            {
                return "DATAEYE_APPID_CURRENT";
            }

            if (bAddressType == eAddressType.eAddress_Res_Online)
            {
                switch (eACSType)
                {
                    case AltaRix.eAppChannelSourceType.Xiao_Mi:
                        return "DATAEYE_APPID_CURRENT";
                    case AltaRix.eAppChannelSourceType.XSDK:
                        return "DATAEYE_APPID_CURRENT";
                    default:
                        return "DATAEYE_APPID_CURRENT";
                }

            }
            else if (bAddressType == eAddressType.eAddress_Res_MITest)
            {
                return "DATAEYE_APPID_TEST"; 
            }
            else if (bAddressType == eAddressType.eAddress_Res_MIOnline)
            {
                return "DATAEYE_APPID_RELEASE"; 
            }
            else if (bAddressType == eAddressType.eAddress_Res_MIOnline_TiYan)
            {
                return "DATAEYE_APPID_RELEASE"; 
            }
            else if (bAddressType == eAddressType.eAddress_Res_MI_TestBird)
            {
                return "DATAEYE_APPID_BIRD"; 
            }
            else
            {
                return "DATAEYE_APPID_CURRENT"; 
            }
        }
    }
    /// <summary>
    /// NeiWang is the zero member, so bAddressType holds it until the file sets another type.
    /// </summary>
    public enum eAddressType
    {
        eAddress_Res_NeiWang, //内网
        eAddress_Res_Self,
        eAddress_Res_Week,
        eAddress_Res_Online, //正式服,
        eAddress_Res_MITest, //小米测试服
        eAddress_Res_MIOnline, //小米正式服
        eAddress_Res_MIOnline_TiYan, //小米体验服
        eAddress_Res_MI_TestBird, //小米体验测试服        
    }
    /// <summary>
    /// Builds a short server label from bAddressType. For example, Week with channel None gives
    /// "DEF_W ". Each non-empty base label ends in a space, and an unknown type gives just "DEF_"
    /// or an empty string.
    /// </summary>
    public static string ResWebName
    {
        get
        {
            string serverLabel = string.Empty;
            switch (bAddressType)
            {
                case eAddressType.eAddress_Res_NeiWang:
                    serverLabel = "NW ";
                    break;
                case eAddressType.eAddress_Res_Self:
                    serverLabel = "S ";
                    break;
                case eAddressType.eAddress_Res_Week:
                    serverLabel = "W ";
                    break;
                case eAddressType.eAddress_Res_Online:
                    serverLabel = "O ";
                    break;
                case eAddressType.eAddress_Res_MITest:
                    serverLabel = "MT ";
                    break;
                case eAddressType.eAddress_Res_MIOnline:
                    serverLabel = "MO ";
                    break;
                case eAddressType.eAddress_Res_MIOnline_TiYan:
                    serverLabel = "MO_TY ";
                    break;
                case eAddressType.eAddress_Res_MI_TestBird:
                    serverLabel = "MO_TB ";
                    break;
                default:
                    serverLabel = string.Empty;
                    break;
            }
            if (eACSType == AltaRix.eAppChannelSourceType.None)
            {
                serverLabel = "DEF_" + serverLabel;
            }
            return serverLabel;
        }
    }











    //图形界面显示参数
    public static bool showFPS = false;

    //启用动态资源加载Sceen
    public static bool dynamicLoad = false;

    //抽取本地文件
    public static bool copyLocal7z = false;

    //检测表格最新
    public static bool configUpdate = false;

    //检测图片资源最新
    public static bool pictureUpdate = false;

    //默认语言1D
    public static SystemLanguage defaultLan = SystemLanguage.Unknown;

    //true为网站 false为服务器(强制改为服务器)
    public static bool selfDen = true;

    public static bool isNetUpdate = false; //是否是网络更新

    public static bool isLoadFxInLoading = false;  //是否下载要显示的fx

    public static bool isOpenAsyncLoad = false; //是否开始异步加载

    public static string AddressFileName = "address.txt"; //地址文件名


    public static bool res7z = true;//资源包是否为7z格式


    public static bool isOpenObserver = false;  //开启观察线

    /// <summary>
    /// Names of the four config tables that are listed as required downloads.
    /// </summary>
    public static string[] loadConfig = new string[]
    {
        "T_ResConfig",
        "T_AtlasPath",
        "T_Constant",
        "T_SelectLogIn"
    };//必须要下载的config文件

    /// <summary>
    /// closeGuide from the file forces the guide off; otherwise the Guide_OnOff constant must equal
    /// 1.
    /// </summary>
    public static bool bGuideOpen
    {
        get
        {
            if (closeGuide)
            {
                return false;
            }

            int res = TableInit.ConstantData.GetIntConstantById(EConstant_ID.Guide_OnOff);
            return res == 1;
        }
    }

    public static Dictionary<string, string> dicNotice = new Dictionary<string, string>();

    /// <summary>
    /// Reads MyCryptIsOpen and logs it on each access; only a value of 1 means on.
    /// </summary>
    public static bool bMyCryptOpen
    {
        get
        {
            int nResult = TableInit.ConstantData.GetIntConstantById(EConstant_ID.MyCryptIsOpen);
            CAppLogPrint.InfoFormat("加密开关：{0}", nResult);
            return nResult == 1;
        }
    }

    /// <summary>
    /// Fixed values that do not depend on any loaded setting: IOS_ShenHe is false and IOS_Online is
    /// true.
    /// </summary>
    public static bool IOS_ShenHe
    {
        get
        {
            return false;
        }
    }

    public static bool IOS_Online
    {
        get
        {
            return true;
        }
    }

    //裸泳按钮开施、
    public static bool NakedSwitch
    {
        // This switch and the ones after it read the constant table on each access, so table
        // changes show up at once; any value other than 1 means off.
        get
        {
            int nResult = TableInit.ConstantData.GetIntConstantById(EConstant_ID.NakedSwitch);
            return nResult == 1;
        }
    }

    //论坛按钮开关
    public static bool CommunitySwitch
    {
        get
        {
            int nResult = TableInit.ConstantData.GetIntConstantById(EConstant_ID.CommunitySwitch);
            return nResult == 1;
        }
    }

    //设置按钮开关
    public static bool SetButton
    {
        get
        {
            int nResult = TableInit.ConstantData.GetIntConstantById(EConstant_ID.SetButton);
            return nResult == 1;
        }
    }
    //是否开启天梯赛
    public static bool RankedGame
    {
        get
        {
            int nResult = TableInit.ConstantData.GetIntConstantById(EConstant_ID.RankedGame);
            return nResult == 1;
        }
    }
    //是否开启facebook分享
    public static bool FaceBookShare
    {
        get
        {
            int nResult = TableInit.ConstantData.GetIntConstantById(EConstant_ID.FaceBookShare);
            return nResult == 1;
        }
    }
    //是否开礼包赠送
    public static bool GiftSwitch
    {
        get
        {
            int nResult = TableInit.ConstantData.GetIntConstantById(EConstant_ID.GiftSwitch);
            return nResult == 1;
        }
    }
    #endregion
}
