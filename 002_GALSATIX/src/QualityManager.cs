/*
 * Chooses and applies the game's render quality. Init reads threshold constants and a saved frames
 * level, then either applies that level through SetFramesLevel or, when none matches, picks one
 * from a GPU lookup table. SetFramesLevel maps a frames level to a pixel level, an effect level
 * and a QualityChanger preset. Assigning PixelLevel checks the device, refills the per-type
 * integer table read by GetInt, resizes the screen and posts a quality event, while assigning
 * EffectLevel only posts an event. The static _bPixeLevelFirst flag makes the GPU-based
 * auto-selection run at most once, which also stops PixelLevel, SetPixelLevel and
 * AutoSelectPixelLevel_Android from recursing into each other.
 */
using UnityEngine;
using CodeStage.AdvancedFPSCounter;
using System.Collections.Generic;
using net.krej.AutoQualityChooser;

/// <summary>
/// Keys of dicIntParam; GetInt returns the integer stored for each, and InitQulity_01 and
/// InitQulity_03 fill them with different values.
/// </summary>
public enum QulityType
{
    //////////////////////
    //车
    /// <summary>
    /// 车的主纹理
    /// </summary>
    Car_My_MainTex,
    /// <summary>
    /// 车的遮罩
    /// </summary>
    Car_My_MaskTex,

    /// <summary>
    /// 车的主纹理
    /// </summary>
    Car_Other_MainTex,
    /// <summary>
    /// 车的遮罩
    /// </summary>
    Car_Other_MaskTex
}



public static class QualityManager
{
    /// <summary>
    /// Thresholds with built-in defaults that Init overwrites from the constant table; within this
    /// class they are only written and logged.
    /// </summary>
    private static int _EffectprocessorFrequency = 2000;
    private static int _EffectprocessorCount = 4;
    private static long _EffectTotalMem = 2147483648;

    private static int _PixeprocessorFrequency = 2000;
    private static int _PixeprocessorCount = 4;
    private static long _PixeAvailMemory = 300 * 1024 * 1024;


    /// <summary>
    /// Screen size captured by Init from Screen.width and Screen.height; these defaults hold until
    /// Init runs.
    /// </summary>
    private static int _nativeWidth = 1280;
    private static int _nativeHeight = 720;
    /// <summary>
    /// True until AutoSelectPixelLevel_Android first runs, which clears it before any other check,
    /// so the GPU auto-selection happens at most once; SetFramesLevel logs the FPS state only once
    /// it is false.
    /// </summary>
    private static bool _bPixeLevelFirst = true;
    public static int NativeWidth
    {
        get
        {
            return _nativeWidth;
        }
    }
    public static int NativeHeight
    {
        get
        {
            return _nativeHeight;
        }
    }

    /// <summary>
    /// Set on every PixelLevel assignment from Client.IsCheckBelow(); when true, the requested
    /// pixel level is replaced by 360p.
    /// </summary>
    public static bool bIsLow { get; private set; }
    // 画质相关

    private static readonly QualityChanger qualityChanger = new QualityChanger();

    private static ePixelLevel _pixelLevel = ePixelLevel.For_720p;
    public static ePixelLevel PixelLevel
    {
        get
        {
            return _pixelLevel;
        }
        // The device check runs after the assignment and can override it: on a low device the
        // level becomes For_360p and the doubled values of InitQulity_03 are loaded, otherwise
        // InitQulity_01. Listeners therefore receive the final level, not necessarily the one
        // assigned.
        set
        {
            _pixelLevel = value;

            bIsLow = Client.IsCheckBelow();

            if (bIsLow)
            {
                _pixelLevel = ePixelLevel.For_360p;
                InitQulity_03();
            }
            else
            {
                InitQulity_01();
            }

            CAppLogPrint.InfoFormat("_pixelLevel ProcessorCount = {0} ProcessorFrequency = {1} AvailMemory = {2}--{3} totalMem = {4}--{5} AvailStorageSpaces = {6}--{7}",
                Client._iProcessorCount, Client._iProcessorFrequency, Client.AvailMemoryL, Client.AvailMemory, Client.totalMemoryL, Client.totalMemory, Client.AvailStorageSpacesL, Utils.GetHumanReadSize(Client.AvailStorageSpacesL));
            CAppLogPrint.InfoFormat("_pixelLevel:{0}  bisLow:{1}",_pixelLevel.ToString(),bIsLow);
            // SetPixelLevel calls AutoSelectPixelLevel_Android, which may assign PixelLevel again;
            // this ends only because that method clears _bPixeLevelFirst before it assigns.
            SetPixelLevel(0);
            QualityEvent data = new QualityEvent(eQualityEventType.PixelLevelSetting);
            data.PixelLvl = _pixelLevel;
            EventManager.PostEvent(eEventDefine.EventType_QualitySetting, data);
        }
    }

    private static eEffectLevel _effectLevel = eEffectLevel.High;
    public static eEffectLevel EffectLevel
    {
        get
        {
            return _effectLevel;
        }
        // Unlike PixelLevel, there is no device check or resolution change; it only stores the
        // value and posts an EffectLevelSetting event.
        set
        {
            _effectLevel = value;
            QualityEvent data = new QualityEvent(eQualityEventType.EffectLevelSetting);
            data.EffectLvl = _effectLevel;
            EventManager.PostEvent(eEventDefine.EventType_QualitySetting, data);
        }
    }
    public static void Init()
    {
        // The memory thresholds are stored as floats in the table and cast to long, dropping any
        // fraction.
        _EffectprocessorFrequency = TableInit.ConstantData.GetIntConstantById(EConstant_ID.Effect_CPU_ProcessorFrequency);
        _EffectprocessorCount = TableInit.ConstantData.GetIntConstantById(EConstant_ID.Effect_CPU_ProcessorCount);
        _EffectTotalMem = (long)TableInit.ConstantData.GetFloatConstantById(EConstant_ID.Effect_TotalMem);

        _PixeprocessorFrequency = TableInit.ConstantData.GetIntConstantById(EConstant_ID.Pixe_CPU_ProcessorFrequency);
        _PixeprocessorCount = TableInit.ConstantData.GetIntConstantById(EConstant_ID.Pixe_CPU_ProcessorCount);
        _PixeAvailMemory = (long)TableInit.ConstantData.GetFloatConstantById(EConstant_ID.Pixe_AvailMemory);

        CAppLogPrint.InfoFormat("EffectProcessorFrequency = {0} EffectProcessorCount = {1} EffectTotalMem = {2}--{3} PixeProcessorFrequency = {4} PixeProcessorCount = {5} PixeAvailMemory = {6}--{7}",
             _EffectprocessorFrequency, _EffectprocessorCount, _EffectTotalMem, Utils.GetHumanReadSize(_EffectTotalMem),_PixeprocessorFrequency, _PixeprocessorCount, _PixeAvailMemory, Utils.GetHumanReadSize(_PixeAvailMemory));

        string defaultQualityName = QualityChanger.GetCurrentQualityName();
        string currentQualityName = QualityChanger.GetCurrentQualityName();
        // Read before the frames level below is applied, so it reflects the size before this
        // call's own resolution change.
        _nativeWidth = Screen.width;
        _nativeHeight = Screen.height;

        // A stored value matching none of the three cases falls to AutoSelectQualityForAndroid,
        // which saves a GPU-derived level so that a later Init can take an explicit case.
        int frameLevel = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.FramesLevel, 0);
        switch (frameLevel)
        {
            case (int)eFramesLevel.High:
                SetFramesLevel(eFramesLevel.High);
                break;
            case (int)eFramesLevel.Medium:
                SetFramesLevel(eFramesLevel.Medium);
                break;
            case (int)eFramesLevel.Low:
                SetFramesLevel(eFramesLevel.Low);
                break;
            default:
                AutoSelectQualityForAndroid();//新注册用户检查手机参数决定
                break;
        }

    }

    //auto Select Quality for IOS
    public static void AutoSelectQualityForIOS()
    {
        // Both auto-select calls here have empty bodies, so the outcome rests only on the saved
        // frames level passed to SetFramesLevel.
        AutoSelectPixelLevel();
        AutoSelectEffectLevel();
        int frameLevel = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.FramesLevel, 0);
        SetFramesLevel((eFramesLevel)frameLevel);
    }

    // auto Select  Quality for Android
    //Android机型根据手机硬件型号指定对应机型
    public static void AutoSelectQualityForAndroid()
    {
        // SetFramesLevel then overrides the pixel and effect levels chosen by the two calls above,
        // using the frames level they may have just saved.
        AutoSelectPixelLevel_Android();
        AutoSelectEffectLevel_Android();
        int frameLevel = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.FramesLevel, 0);
        SetFramesLevel((eFramesLevel)frameLevel);
    }

    public static void AutoSelectPixelLevel()
    {
    }

    public static void AutoSelectPixelLevel_Android()
    {
        // PixelLevel's setter reaches here through SetPixelLevel; the flag cleared below turns
        // those nested calls into no-ops.
        if(!_bPixeLevelFirst)
        {
            return;
        }
        _bPixeLevelFirst = false;
        // A nonzero saved frames level counts as an earlier choice, so the GPU lookup is skipped,
        // but the flag is still consumed.
        if (Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.FramesLevel, 0) != 0)
        {
            return;
        }

        // A listed GPU whose level is High gets 1080p, and any other listed level gets 720p;
        // either way, the listed level is saved as is. An unlisted GPU gets 720p, and Low is
        // saved.
        if (TableInit.mobileType.ExistGpuName(Client.GPUName))
        {
            int gpulevel = TableInit.mobileType.GetFrameLevel(Client.GPUName);
            switch (gpulevel)
            {
                case (int)eFramesLevel.High:
                    {
                        PixelLevel = ePixelLevel.For_1080p;
                    }
                    break;
                default:
                    {
                        PixelLevel = ePixelLevel.For_720p;
                    }
                    break;
            }
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.FramesLevel, gpulevel);
        }
        else
        {
            PixelLevel = ePixelLevel.For_720p;
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.FramesLevel, (int)eFramesLevel.Low);

        }
    }

    static int scaleWidth = 0;
    static int scaleHeight = 0;
    /// <summary>
    /// Cached screen aspect ratio; 0 means not yet measured.
    /// </summary>
    static float originalScale = 0f;
    /// <summary>
    /// The next setDesignContentScale call consumes this flag and resets it after showing the black
    /// camera.
    /// </summary>
    public static bool isShowBlack = false; // 是否需要显示黑块
    /// <summary>
    /// Keeps one side of the design size and recomputes the other so the result matches the cached
    /// aspect ratio, then switches to that size in fullscreen. Example: a 2400x1080 screen (ratio
    /// about 2.22) with a 1280x720 design (about 1.78) gives width floor(720 x 2.22) = 1600, so
    /// 1600x720. A 2048x1536 screen (1.33) with a 1920x1080 design gives height floor(1920 / 1.33)
    /// = 1440.
    /// </summary>
    private static void setDesignContentScale(int designWidth, int designHeight)
    {
        // The ratio is measured once and reused, so each later call is fitted to that first
        // reading rather than to a resolution this method set.
        if (originalScale <= 0f)
        {
            int originalWidth = Screen.currentResolution.width;
            int originalHeight = Screen.currentResolution.height;
            originalScale = (float)originalWidth / (float)originalHeight;
            CAppLogPrint.InfoFormat("first width:{0}, height:{1}, originalScale:{2}", originalWidth, originalHeight, originalScale);
        }
        float curScale = (float)designWidth / (float)designHeight;
        if (curScale < originalScale)
        {
            designWidth = Mathf.FloorToInt(designHeight * originalScale);
        }
        else if (curScale > originalScale)
        {
            designHeight = Mathf.FloorToInt(designWidth / originalScale);
        }
        CAppLogPrint.InfoFormat("setDesignContentScale:finalWidth:{0}, finalHeight;{1}, originalScale:{2}", designWidth, designHeight, originalScale);
        Screen.SetResolution(designWidth, designHeight, true);

        if (isShowBlack)
        {
            // Cleared before the call so the black camera is shown for one resize only.
            isShowBlack = false;
            CAppLogPrint.InfoFormat("高画质切换到低画质的时候，解决UI错乱问题,designWidth:{0}, designHeight;{1}", designWidth, designHeight);
            // UI层的问题，重新显示下UI层先
            UIPublicManager.ShowBlackCam(designWidth, designHeight);
        }

    }
    public static void AutoSelectEffectLevel()
    {
    }
    /// <summary>
    /// Writes the field directly, so unlike the EffectLevel setter, no event is posted. GPU levels
    /// 1, 2 and 3 give Low, High and Fantastic; any other listed level leaves the effect level
    /// unchanged, and an unlisted GPU gets Low. The frames-level pref is written even when
    /// AutoSelectPixelLevel_Android skipped its lookup.
    /// </summary>
    public static void AutoSelectEffectLevel_Android()
    {
        if (TableInit.mobileType.ExistGpuName(Client.GPUName))
        {
            int gpulevel = TableInit.mobileType.GetFrameLevel(Client.GPUName);
            switch (gpulevel)
            {
                case 1:
                    _effectLevel = eEffectLevel.Low;
                    break;
                case 2:
                    _effectLevel = eEffectLevel.High;
                    break;
                case 3:
                    _effectLevel = eEffectLevel.Fantastic;
                    break;
                default:
                    break;
            }
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.FramesLevel, gpulevel);
        }
        else
        {
            _effectLevel = eEffectLevel.Low;
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.FramesLevel, (int)eFramesLevel.Low);

        }
    }
    /// <summary>
    /// iFrom is only logged. After the first run, the auto-select call at the top is a no-op; on
    /// that first run it may assign PixelLevel, whose setter calls this method again before this
    /// call continues.
    /// </summary>
    public static void SetPixelLevel(int iFrom)
    {
        AutoSelectPixelLevel_Android();

        int iCurWidth = 0;
        int iCurHeight = 0;
        int iDesignWidth = 1280;
        int iDesignHeight = 720;

        // Levels 320p, 480p and 960p change only the height and keep width 1280, while 360p, 720p
        // and 1080p set both sides; an unmatched level keeps 1280x720. setDesignContentScale then
        // adjusts one side to the screen ratio.
        switch (_pixelLevel)
        {
            case ePixelLevel.For_320p:
                iDesignHeight = 320;
                break;
            case ePixelLevel.For_360p:
                iDesignWidth = 640;
                iDesignHeight = 360;
                break;
            case ePixelLevel.For_480p:
                iDesignHeight = 480;
                break;
            case ePixelLevel.For_720p:
                iDesignHeight = 720;
                iDesignWidth = 1280;
                break;
            case ePixelLevel.For_960p:
                iDesignHeight = 960;
                break;
            case ePixelLevel.For_1080p:
                iDesignHeight = 1080;
                iDesignWidth = 1920;
                break;
        }

        // Read before the resize and used only in the log line.
        iCurWidth = Screen.currentResolution.width;
        iCurHeight = Screen.currentResolution.height;

        setDesignContentScale(iDesignWidth, iDesignHeight);
        string strPixel = "before---wid=" + iCurWidth.ToString() + ",hgt=" + iCurHeight.ToString() + "After---wid = " + iDesignWidth.ToString() + ",hgt=" + iDesignHeight.ToString();

        CAppLogPrint.InfoFormat("ePixelLevel---{0}, Pixel setting: {1}, From：{2}", _pixelLevel.ToString(), strPixel, iFrom);
    }

    public static bool OpenSpecialEffect()
    {
        // Returns true whatever the effect level.
        return true;
    }

    /// <summary>
    /// 天空盒反射
    /// </summary>
    public static bool OpenRenderDp()
    {
        // Compares the enum's integer values, so only levels whose value is at or above Fantastic
        // qualify; the methods below use the same test.
        return (int)EffectLevel >= (int)eEffectLevel.Fantastic;
    }

    public static bool OpenAmplifyColor()
    {
        return (int)EffectLevel >= (int)eEffectLevel.Fantastic;
    }

    /// <summary>
    /// 玻璃碎裂效果
    /// </summary>
    public static bool OpenBrokenGlassEffect()
    {
        return (int)EffectLevel >= (int)eEffectLevel.Fantastic;
    }

    /// <summary>
    /// 车速达到一定程度后开启运动模糊效果
    /// </summary>
    public static bool OpenMotionBlurEffect()
    {
        return (int)EffectLevel >= (int)eEffectLevel.Fantastic;
    }

    public static bool OpenRealtimeShadow()
    {
        return (int)EffectLevel >= (int)eEffectLevel.Fantastic;
    }

    public static string GetSysQuality()
    {
        string effectLevelStr = QualityChanger.GetCurrentQualityName();

        string effectLevel = EffectLevel.ToString();
        string pixelLevel = PixelLevel.ToString();

        // Keeps the text from the last space to the end, space included, which is why each case
        // label starts with a space. The name must contain a space, because otherwise LastIndexOf
        // returns -1 and Substring throws. Example: a name ending in " Good" becomes 高.
        effectLevelStr = effectLevelStr.Substring(effectLevelStr.LastIndexOf(' '), effectLevelStr.Length - effectLevelStr.LastIndexOf(' '));
        switch (effectLevelStr)
        {
            case " Fastest": effectLevelStr = "最低"; break;
            case " Fast": effectLevelStr = "低"; break;
            case " Simple": effectLevelStr = "普通"; break;
            case " Good": effectLevelStr = "高"; break;
            case " Beautiful": effectLevelStr = "很高"; break;
            case " Fantastic": effectLevelStr = "最高"; break;
        }
        switch (effectLevel)
        {
            case "Unknown": effectLevel = "不知道"; break;
            case "Low": effectLevel = "低"; break;
            case "Medium": effectLevel = "中"; break;
            case "High": effectLevel = "高"; break;
            case "Fantastic": effectLevel = "最高"; break;
        }
        switch (pixelLevel)
        {
            case "Unknown": pixelLevel = "0"; break;
            case "For_320p": pixelLevel = "320"; break;
            case "For_360p": pixelLevel = "360"; break;
            case "For_480p": pixelLevel = "480"; break;
            case "For_720p": pixelLevel = "720"; break;
            case "For_960p": pixelLevel = "960"; break;
            case "For_1080p": pixelLevel = "1080"; break;
        }

        // Strings matching no case pass through unchanged. Example: a quality name ending in "
        // Fantastic", effect level Fantastic and pixel level For_1080p give "最高|最高|1080".
        return effectLevelStr + "|" + effectLevel + "|" + pixelLevel;
    }

    public static void SetFramesLevel(eFramesLevel framesLevel)
    {
        CAppLogPrint.InfoFormat("------------> 设置帧率：{0}", framesLevel);
        // The FPS check only writes log lines and never changes the chosen level; it is skipped
        // until auto-selection has consumed the flag.
        if (!_bPixeLevelFirst)
        {
            if (framesLevel == eFramesLevel.Medium || framesLevel == eFramesLevel.High)
            {
                if (AFPSCounter.Instance.fpsCounter.CurrentFpsLevel == FPSLevel.Critical)
                {
                    CAppLogPrint.InfoFormat("------------------> 帧率过低");
                }
                else if (AFPSCounter.Instance.fpsCounter.CurrentFpsLevel == FPSLevel.Warning)
                {
                    CAppLogPrint.InfoFormat("------------------> 帧率偏低");
                }
                else
                {
                    CAppLogPrint.InfoFormat("------------------> 帧率正常");
                }
            }
        }

        CAppLogPrint.InfoFormat("quality manager : set frames level:{0}", framesLevel.ToString());
        // Each PixelLevel assignment runs the full setter and each EffectLevel assignment posts an
        // event, so one call here posts two quality events. Low and unmatched values give 720p,
        // Low effects and the Fastest preset; Medium gives 720p, High effects and the Fantastic
        // preset; High gives 1080p with Fantastic effects and preset.
        switch (framesLevel)
        {
            case eFramesLevel.Low:
                {
                    PixelLevel = ePixelLevel.For_720p;
                    EffectLevel = eEffectLevel.Low;
                    
                    qualityChanger.SetQuality((int)QualityLevel.Fastest);
                }
                break;
            case eFramesLevel.Medium:
                {
                    PixelLevel = ePixelLevel.For_720p;
                    EffectLevel = eEffectLevel.High;
                    qualityChanger.SetQuality((int)QualityLevel.Fantastic);
                }
                break;
            case eFramesLevel.High:
                {
                    PixelLevel = ePixelLevel.For_1080p;
                    EffectLevel = eEffectLevel.Fantastic;
                    qualityChanger.SetQuality((int)QualityLevel.Fantastic);
                }
                break;
            default:
                {
                    PixelLevel = ePixelLevel.For_720p;
                    EffectLevel = eEffectLevel.Low;
                    qualityChanger.SetQuality((int)QualityLevel.Fastest);
                }
                break;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    /// 性能相关
    //////////////////////////////////////////////////////////////////////////
    /// 
    private static void InitQulity_01()
    {
        // Values for normal devices. The table is cleared first on every PixelLevel assignment, so
        // Add never meets an existing key.
        dicIntParam.Clear();
        dicIntParam.Add(QulityType.Car_My_MainTex, 1);
        dicIntParam.Add(QulityType.Car_My_MaskTex, 2);
        dicIntParam.Add(QulityType.Car_Other_MainTex, 4);
        dicIntParam.Add(QulityType.Car_Other_MaskTex, 8);
    }

    /// <summary>
    /// Values for low devices are double those of InitQulity_01 for every key.
    /// </summary>
    private static void InitQulity_03()
    {
        CAppLogPrint.InfoFormat("低端配置");
        dicIntParam.Clear();
        dicIntParam.Add(QulityType.Car_My_MainTex, 2);
        dicIntParam.Add(QulityType.Car_My_MaskTex, 4);
        dicIntParam.Add(QulityType.Car_Other_MainTex, 8);
        dicIntParam.Add(QulityType.Car_Other_MaskTex, 16);

        // A limit of 2 makes Unity skip the two largest mipmap levels of each texture, so textures
        // render at a quarter of their width and height.
        QualitySettings.masterTextureLimit = 2;
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
    }

    /// <summary>
    /// Empty until the first PixelLevel assignment fills it.
    /// </summary>
    private static Dictionary<QulityType, int> dicIntParam = new Dictionary<QulityType, int>();


    /// <summary>
    /// A missing key logs an error and returns 0 rather than throwing; before any PixelLevel
    /// assignment, every key returns 0.
    /// </summary>
    public static int GetInt(QulityType eType)
    {
        if (dicIntParam.ContainsKey(eType))
        {
            return dicIntParam[eType];
        }
        else
        {
            CAppLogPrint.ErrorFormat("该品质选项不存在 " + eType.ToString());
            return 0;
        }
    }

}
