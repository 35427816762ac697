/*
 * Shared constants for the project: float tolerances, string separators, file suffixes, resource
 * and config paths, and gameplay, inventory and network limits.
 */
using UnityEngine;

public static class Macros
{
    /// <summary>
    /// 标准DPI
    /// </summary>
    public const float StandardDPI = 96.0f;

    /// <summary>
    /// 默认一般浮点数精度
    /// </summary>
    public const float FloatPrecisionMillionth = 0.000001f;                                         //百万分之一

    /// <summary>
    /// Comparison tolerances from 1e-6 up to 1, for callers to pick by needed precision.
    /// </summary>
    public const float FloatPrecisionThousandth = 0.001f;                                           //千分之一

    public const float FloatPrecisionTenThousandth = 0.0001f;                                           //万分之一

    public const float FloatPrecisionHundredth = 0.01f;                                             //百分之一
    
    public const float FloatPrecisionOne = 1.0f;                                                    //一

    /// <summary>
    /// Separator between a key and its value.
    /// </summary>
    public const string SplitStringFirst = "=";

    //资源路径
    public static string AssetBundle_Suffix = ".assetbundle";
    /// <summary>
    /// Unlike the const members, these suffixes are plain static fields, so code can reassign them
    /// at run time.
    /// </summary>
    public static string Prefab_Suffix = ".prefab";
    public static string Scene_Suffix = ".unity";
    public static string Asset_Suffix = ".asset";
    public static string Png_Suffix = ".png";
    /// <summary>
    /// The same ".cfg" used by HttpDownload's state files. The two are separate values, so changing
    /// one does not change the other.
    /// </summary>
    public static string BreakPointVersion_Suffix = ".cfg";
    public static string BreakPointExtension_Suffix = ".temp";
    public static string Manifest_Suffix = ".manifest";
    public static string FBX_Suffix = ".FBX";
    public static string TGA_Suffix = ".tga";
    public static string Cubemap_Suffix = ".cubemap";
    public static string Txt_Suffix = ".txt";
    public static string Controller_Suffix = ".controller";
    public static string JPG_Suffix = ".jpg";
    public static string Anim_Suffix = ".anim";
    public static string PhyMaterial_Suffix = ".physicMaterial";
    public static string Material_Suffix = ".mat";

    //===============Secret key 加密解密密钥
    public static byte[] PBKDF1_Key = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
    //===============Salt key 加密解密Salt值
    public static byte[] PBKDF1_SALT = { 0x00, 0x00, 0x00, 0x00 };
    
    /// <summary>
    /// 文件夹分隔符
    /// </summary>
    public const string FolderSplitString = "/";
    /// <summary>
    /// 点分隔符
    /// </summary>
    public const string DotSplitString = ".";
    /// <summary>
    /// 空格分隔符
    /// </summary>
    public const string SpaceSplitString = " ";

    /// <summary>
    /// Const values are compiled into every caller, so changing this needs those callers rebuilt.
    /// </summary>
    public const bool IsDebugMode = true;

    /// <summary>
    /// The same value IndexOf returns when nothing matches.
    /// </summary>
    public const int IndexNotFound = -1;

    public const int NETWORK_RECONNECT_MAX_NUM = 3;

    public const int NETWORK_MAX_CONNECT_TIME = 5;

    /// <summary>
    /// assets root path
    /// </summary>
    public const string AssetsRootPath = "Assets";
    public const string LocalABRootPath = "/AssetBundles/";

    public const string AssetBundleManifestName = "AssetBundleManifest";
    /// <summary>
    /// AssetBundle
    /// </summary>
    public const string NoVariantRootPath = "public/";
    public const string VariantRootPath = "variants/";

    public const string CarCamPathRootPath = "CarData/Common/CarCameraPaths/";

    public const string TestSportCarPath = "Prefabs/Racing/car_lamborghini_veneno";

    public const string OperatingParameterPath = "Prefabs/Racing/OperatingParameter";

    public const string UpdateFilePath = "Config/UpdateInfo/update";

    public const string ShaderConfigsPath = "ShaderConifs/";

    public const string UtilityCarRootPath = "CarData/Common/UtilityCars/";

    public const string RouteConfigPath = "Config/RouteConfig/";

    public const string NitroConfigPath = "Config/NitroConfig/";

    public const int FirstNitroLevel = 1;

    public const float FirstNitroDelayTime = 1f;

    public const int PerfectNitroLevel = 4;

    /// <summary>
    /// 读取存档的步长
    /// </summary>
    public const int FileReadingStepSize = 256000;
    /// <summary>
    /// save data default file name
    /// </summary>
    public const string SaveDataFileDefaultName = "xr.dat";
    
    //所有是漆配置表的文件
    public const string AllCarPaintDataFileName = "T_ColourConfig";

    /// <summary>
    /// UI界面滑动动画
    /// </summary>
    public const float UISlidingAnimationTime = 0.2f;
    /// <summary>
    /// static readonly, not const, so the values are read at run time instead of being copied into
    /// callers. A bag starts with 20 active of at most 100 slots.
    /// </summary>
    public static readonly int GAMEBAG_MAXNUM = 100;
    public static readonly int GAMEBAG_INIT_ACTIVENUM = 20;
    public static readonly int INVALID_ITEM_ID = -1;

    public const int MaxCarLoadCount = 1;

    public const float Max_Sound_Value = 1.0f;
    public const int Max_RateValue = 10000;

    public const float CommonMass = 1500.0f;

    public const string WordAtlasName = "wordAtlas";


}
