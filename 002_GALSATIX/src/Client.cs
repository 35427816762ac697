/*
 * Holds client-wide static state (device details, channel, login and network flags) and the
 * startup entry point. StartEngine keeps the host MonoBehaviour, builds every control object and
 * then every model object in a fixed order, makes the host and any object named "Camera" persist,
 * and finally initializes scenes. Other helpers register the hour-0 and hour-6 tasks, free unused
 * assets outside a game when ClearMem is raised, check the device against hardware thresholds, and
 * hand local notification data to the platform layer.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 暴露游戏引擎接口
/// </summary>
public class Client
{
    /// <summary>
    /// Backing field for NetWorkState; it stays false until something assigns the property.
    /// </summary>
    private static bool _bNetworkIsWork = false;

    //登录成功，防止登录前部分监听触发
    public static bool _isLoginSucceed = false;

    /*
     * 记录
     */
    public static string DeviceId = string.Empty;
    public static string DeviceDetailInfo = string.Empty;

    public static string CpuName = string.Empty;
    public static string GPUName = string.Empty;
    public static string DeviceName = string.Empty;
    public static string AvailMemory = string.Empty;
    /// <summary>
    /// IsCheckBelow compares this against 262144000 (250 × 1024 × 1024), so it must be filled in
    /// before that check means anything.
    /// </summary>
    public static long AvailMemoryL = 0L;
    public static long AvailStorageSpacesL = 0L;
    public static string totalMemory = string.Empty;
    /// <summary>
    /// IsCheckBelow compares this against 1073741824 (1024 × 1024 × 1024); at its default of 0 the
    /// check always reports a low-end device.
    /// </summary>
    public static long totalMemoryL = 0L;

    public static string Channel = "100";

    public static DateTime frame_current_server_datetime;

    /// <summary>
    /// 登录请求即将开始
    /// </summary>
    public enum eLoginBefore 
    {
        /// <summary>
        /// Members have no explicit values, so each one's value is its position in the list. The
        /// numeric suffixes in the names are not those values: elveRix_Start_Uniity_1 is 0, and
        /// elveRix_Start_ResCheck_Begin sits between the _6 and _7 members. Inserting a member
        /// shifts the value of every member after it.
        /// </summary>
        elveRix_Start_Uniity_1,   //unity开始
        elveRix_Start_Uniity_2,   //mono.start
        elveRix_Start_ShowLogoBeforLoadConfig_3,//播放logo之前
        elveRix_Start_ShowLogoFinishStartCheckConfig_4,//检查版本开始
        elveRix_Start_ShowNoticePanel_5,//打开公告面板
        elveRix_Start_CheckFinishStatrGame_6,//检查版本结束 登录游戏

        elveRix_Start_ResCheck_Begin,//检查版本开始
        elveRix_Start_DownloadAddress_Start_7, //开始下载下载列表
        elveRix_Start_DownloadAddress_End_8, //下载资源列表结束
        elveRix_Start_DownloadAddress_Error_9,//下载资源列表失败
        elveRix_Start_CopyLocalVersion_Start_10, //拷贝本地版本文件开始
        elveRix_Start_CopyLocalVersion_End_11, //拷贝本地班本文件完成
        elveRix_Start_CopyLocalVersion_Error_12, //拷贝本地班本文件失败
        elveRix_Start_DownloadServerVersionStart_13, //下载服务器版本文件开始
        elveRix_Start_DownloadServerVersionEnd_14, //下载服务器版本文件完成
        elveRix_Start_DownloadServerVersionError_15,// 下载服务器版本文件失败

        elveRix_Start_Version_Low, //太低

        elveRix_Start_DownloadNoticeStart_16, //下载公告配置表开始
        elveRix_Start_DownloadNoticeEnd_17,//下载公告配置表结束
        elveRix_Start_DownloadNoticeError_18,//下载公告配置表失败

        elveRix_Start_CopyLocalPictureStart_19,//拷贝本地图文件开始
        elveRix_Start_CopyLocalPictureEnd_20,//拷贝本地图文件结束
        elveRix_Start_CopyLoaclPictureError_21,//拷贝本地图文件失败

        elveRix_Start_DownloadUIListStart,//下载ui列表开始
        elveRix_Start_DownloadUIListEnd,//下载ui列表结束
        elveRix_Start_DownloadUIListError,//下载ui列表失败

        elveRix_Start_DownloadPictureListStart_22,//下载图片列表开始
        elveRix_Start_DownloadPictureListEnd_23,//下载图片列表结束
        elveRix_Start_DownloadPictureListError_24,//下载图片列表失败

        elveRix_Start_DownloadxracingListStart,//下载xracing列表开始
        elveRix_Start_DownloadxracingListEnd,//下载xracing列表结束
        elveRix_Start_DownloadxracingListError,//下载xracing列表失败

        elveRix_Start_CopyLocalConfigStart_25,//拷贝本地config文件开始
        elveRix_Start_CopyLocalConfigEnd_26,//拷贝本地config文件结束
        elveRix_Start_CopyLocalConfigError_27,//拷贝本地config文件失败

        elveRix_Start_DownloadConfigListStart_28,//下载config文件列表开始
        elveRix_Start_DownloadConfigListEnd_29,//下载config文件列表结束
        elveRix_Start_DownloadConfigListError_30,//下载config文件列表失败

        elveRix_Start_DownloadZipBinStart,
        elveRix_Start_DownloadZipBinEnd,
        elveRix_Start_DownloadZipBinError,

        elveRix_Start_DownloadXracingZipStart,//下载xracingzip开始
        elveRix_Start_DownloadXracingZipEnd,//下载xracingzip结束
        elveRix_Start_DownloadXracingZipError,//下载xracingzip错误

        elveRix_Start_DecompressionXracingZipStart,//解压xracingzip开始
        elveRix_Start_DecompressionXracingZipEnd,//解压xracingzip结束

        elveRix_Start_DownloadPictureZipStart, //下载pictureszip开始
        elveRix_Start_DownloadPictureZipEnd, //下载pictureszip结束
        elveRix_Start_DownloadPictureZipError,//下载pictureszip 失败

        elveRix_Start_DecompressionPictureZipStart, //解压pictureszip开始
        elveRix_Start_DecompressionPictureZipEnd, //解压pictureszip结束

        elveRix_Start_DownloadUIZipStart,//下载UIzip开始
        elveRix_Start_DownloadUIZipEnd,//下载UIzip结束
        elveRix_Start_DownloadUIZipError,//下载UIzip失败

        elveRix_Start_DecompressionUIZipStart,//解压UIzip开始
        elveRix_Start_DecompressionUIZipEnd,//解压UIzip结束

        elveRix_Start_CopyLocal7zbinStart,//拷贝7zbin开始
        elveRix_Start_CopyLocal7zbinEnd,//拷贝7zbin结束

        elveRix_Start_CopyLocal7zFile,//拷贝7z文件结束

        elveRix_Start_DownloadZipListStart_31, //下载ziplist开始
        elveRix_Start_DownloadZipListEnd_32, //下载ziplist结束
        elveRix_Start_DownloadZipListError_33, //下载ziplist失败

        elveRix_Start_DownloadStart_34, //下载zipbin开始
        elveRix_Start_DownloadEnd_35,  //下载zipbin结束
        elveRix_Start_DownloadError_36,// 下载zipbin失败

        elveRix_Start_DecompressionStart_37,  //解压开始
        elveRix_Start_DecompressionEnd_38,// 解压结束
        elveRix_Start_DecompressionError_39,//解压失败

        elveRix_Start_LoadConfigStart_40,//开始加载配置表
        elveRix_Start_LoadConfigEnd_41,//开始机油配置表完成

        elveRix_Start_SDKLoginStart_42,//设置登陆I按钮为可以操作

        elveRix_Start_SDKLoginEnd_43,//拿sdk的用户Id，初始化安全模块，
        elveRix_Start_SDKLoginError_44,//手机网络问题导致的登陆失败

        elveRix_Start_CloseAdvert_45,//关闭广告
        elveRix_Start_CloseAcquiesceNotice_46,//关闭公告界面
        elveRix_Start_OpenGameChannelPanel_47,//打开渠道界面
        elveRix_Start_OpenNotice_48,//打开有公告的界面
        elveRix_Start_CloseNotice_49,//关闭公告界面
        elveRix_Start_GameStart_50,//跳转主城界面 开始加载资源

        elveRix_Start_LoginGameSuccess_51,//取得服务器回应 登陆成功
        elveRix_Start_LoadTime_52,//加载的总时间
        elveRix_Start_LoginGameTime_53,//登陆总时间

//新增加的
        elveRix_Start_CheckZipBinStart_54, //校验文件开始
        elveRix_Start_CheckZipBinEnd_55,  //校验文件结束
        elveRix_Start_CheckZipBinError_56,// 解校验文件失败

        elveRix_Start_OpenAcquiesceNotice_57,

        elveRix_Start_SwitchSceneStart_58,//切换场景开始
        elveRix_Start_SwitchSceneLoadResourceStart_59,//切换场景资源开始
        elveRix_Start_SwitchSceneLoadResourceEnd_60,//切换场景资源结束
        elveRix_Start_SwitchSceneLoadSceneStart_61,//切换场景切换资源开始
        elveRix_Start_SwitchSceneLoadSceneEnd_62,//切换场景切换资源结束
        elveRix_Start_SwitchSceneEnd_63,//切换场景结束

        elveRix_Start_EnterBalanceScene_64,//进入天梯结算场景

        /// <summary>
        /// As the last member, its value equals the number of members declared before it, so it can
        /// serve as a count or an upper bound.
        /// </summary>
        elveRix_Start_Max,//打点相关
    }

    /// <summary>
    /// volatile applies only to reads and writes of the list reference, not to Add or Remove calls
    /// on the list itself.
    /// </summary>
    public static volatile List<string> _deleteLogFileList = new List<string>();

    public static float LogBeginTime = 0f;

    /// <summary>
    /// Set by StartEngine and null until then.
    /// </summary>
    public static MonoBehaviour main;

    public static bool bFristGame = true;

    // IOS空间不足标记
    public static bool IOSSpaceCallback = false;

    /// <summary>
    /// 供外部调用，引擎开始启动接口暴露
    /// </summary>
    public static bool StartEngine(MonoBehaviour main)
    {
        // The host is stored first so that code run during initialization can reach it through
        // Client.main.
        Client.main = main;
        Initialization();

        //游戏永远不删除的物体
        if (null == main.gameObject.GetComponent<DontDestoryGameObject>()){
            main.gameObject.AddComponent<DontDestoryGameObject>();
        }

        // GameObject.Find returns only an active object with this exact name; if none exists, the
        // camera setup is skipped.
        GameObject camObj = GameObject.Find("Camera");
        if (null != camObj)
        {
            if (null == camObj.GetComponent<DontDestoryGameObject>())
            {
                camObj.AddComponent<DontDestoryGameObject>();
            }

            if (null == camObj.GetComponent<CameraSpecialEffectsManager>())
            {
                camObj.AddComponent<CameraSpecialEffectsManager>();
            }
        }

        // Scene setup runs last, after every module and the persistent components exist.
        Singleton<SceneManager>.Instance.InitScene();
        return true;
    }

    public static bool NetWorkState
    {
        get{return _bNetworkIsWork;}
        set{_bNetworkIsWork = value;}
    }

    /// <summary>
    ///按照逻辑顺序初始化模块
    /// </summary>
    private static bool Initialization()
    {
        /****顺序加载游戏UI模块****/
        if (InitGameModules())
        {
        }

        // Returns true whatever InitGameModules reports.
        return true;
    }

    private static bool InitGameModules()
    {
        // The logic manager is initialized before any control or model object is constructed.
        Singleton<GameLogicManager>.Instance.Init();
        CAppLogPrint.InfoFormat("--------------------------InitGameModules");
        // These objects are not stored here. All controls are built before any model, and the two
        // PostInit calls run only after both groups exist.
        new Control();
        new LoginControl();
        new NetStatusControl();

        new GameBagManagerControl();
        new LevelManagerControl();
        new AchievementControl();
        new InGamingControl();
        new GameEmailControl();
        new GameChatControl();
        new GameFriendControl();
        new TrackControl();
        new CupMatchControl();
        new ShopManagerControl();
        new PlayerAttriControl();
        new RankManagerControl();
        new HistoryManagerControl();
        new ChouJiangControl();
        new SignInControl();
        new ActivityControl();
        new TaskManagerControl();
        new AvatarManagerControl();
        new PVPManagerControl();
        new CommonControl();
        new RoomManagerControl();
        new ContainerControl();
        new JingfenControl();
        new NoticeControl();
        new RankedGameControl();
        new MiChatControl();
        new StaminaControl();

        new Model();
        new CommonModel();
        new PlayerAttriModel();
        new GameBagManagerModel();
        new SceneObjManagerModel();
        new LevelManagerModel();
        new AchievementModel();
        new GameEmailModel();
        new GameChatModel();
        new GameFriendModel();
        new TrackModel();
        new CupMatchModel();
        new ShopManagerModel();
        new RankManagerModel();
        new HistoryManagerModel();
        new ChouJiangModel();
        new SignInModel();
        new ActivityModel();
        new TaskManagerModel();
        new AvatarManagerModel();
        new OtherDataModel();
        new RoomManagerModel();
        new ContainerModel();
        new NoticeModel();
        new RankedGameModel();
        new StaminaModel();

        // ViewManager is post-initialized before ControlManager.
        ViewManager.PostInit();
        ControlManager.PostInit();

        return true;
    }

    public static void ShowInfo(string strInfo)
    {
        // The text is wrapped in a StringParam and posted as a tip-info event; showing it is up to
        // whoever handles that event.
        StringParam info = new StringParam(strInfo);
        EventManager.PostEvent(eEventDefine.EventType_TipInfo,info);
    }

    /// <summary>
    /// The pattern is read by GameTaskManager. The callbacks it is paired with in retask tie this
    /// pattern to hour 0, and SystemTastAt6Hour to hour 6.
    /// </summary>
    static string SystemTastAt0Hour = "0 0 * *";

    static string SystemTastAt6Hour = "0 6 * *";

    public static void retask()
    {
       // Both schedules are registered under the same name, "SpecialTimeTask".
       Singleton<GameTaskManager>.Instance.AddGameTask(SystemTastAt0Hour, "SpecialTimeTask", new TaskCallback(TaskAt0Hour));
       Singleton<GameTaskManager>.Instance.AddGameTask(SystemTastAt6Hour, "SpecialTimeTask", new TaskCallback(TaskAt6Hour));
    }

    public static void TaskAt0Hour()
    {
        CAppLogPrint.InfoFormat("0点 {0}................", Utils.ConvertTime(Utils.GetNowTime().ToString()));
        // Only the hour-0 task resets model timers; the hour-6 task just logs.
        ModelManager.Reset_Time(0);
    }

    public static void TaskAt6Hour()
    {
        CAppLogPrint.InfoFormat("6点 {0}................", Utils.ConvertTime(Utils.GetNowTime().ToString()));
    }

    /// <summary>
    /// Request flag that ClearMem_impl consumes.
    /// </summary>
    public static bool ClearMem;

    public static void ClearMem_impl()
    {
        if(ClearMem)
        {
            // The flag is cleared before the in-game check, so a request raised during a game is
            // dropped rather than kept until the game ends.
            ClearMem = false;
            CAppLogPrint.InfoFormat(" ClearMem_impl Not Not ");
            if (!Singleton<SceneManager>.Instance.InGame)
            {
                CAppLogPrint.InfoFormat("ClearMem_implClearMem_implClearMem_implClearMem_implClearMem_implClearMem_implClearMem_impl");
                // Unused assets are unloaded first, then a full managed garbage collection runs.
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
        }
    }

    /// <summary>
    /// 退出程序
    /// </summary>
    public static void QuitGame()
    {
        Application.Quit();
    }

    public static bool IsCheckBelow()
    {
        // Any one failing condition makes the result true.
        bool bResult = false;

        // 无法同时做到理想内存可变，手机已有内存过低
        if(AvailMemoryL <= 262144000L)
        {
            bResult = true;
        }
        // Example: 2 processors at 2000 gives true because 2000 < 2300. With 4 processors at 1500
        // and 2147483648 total memory, this check is false, and the result is false if
        // AvailMemoryL is above 262144000. Because the counts default to 0, the result is true
        // until they are assigned.
        if(_iProcessorCount < 2 || _iProcessorFrequency < 1050 || totalMemoryL <= 1073741824L || (_iProcessorCount == 2 && _iProcessorFrequency < 2300))
        {
            bResult = true;
        }

        return bResult;
    }

    public static void InitNetPackage()
    {
        // Creates the packet tagged "LoginControl" that targets the record URL path from
        // CUrlManager.
        m_package = new NetPacket("LoginControl", CUrlManager.HttpRecordPath);
    }

    private static NetPacket m_package = null;
    /// <summary>
    /// Processor count and frequency are compared in IsCheckBelow; both default to 0.
    /// </summary>
    public static int _iProcessorCount;
    public static int _iProcessorFrequency;

    /// <summary>
    /// Does nothing once login has succeeded. Before that, an empty dictionary gets a placeholder
    /// entry; a null dictionary throws a NullReferenceException.
    /// </summary>
    public static void RecordInfo(eLoginBefore eId, Dictionary<string,string> dicInfo, float time = 0f)
    {
        // 如果已经登录成功，则不再发送打点;因为打点要成功登陆以后才会打
        if(_isLoginSucceed)
        {
            return;
        }
        // The caller's dictionary is changed in place.
        if (dicInfo.Count == 0)
        {
            dicInfo.Add("unknow", "unknow ");
        }
    }

    // DC打点
    public static void DCRecordInfo(eLoginBefore recordType, string methodName, float times = 0f)
    {
    }

    public static void OnLocalPushInfo(string title, string context, int iDelay)
    {
        // One-shot local notification: the title, text and delay are copied into a PushInfoBase
        // and passed to the current platform.
        AltaRix.PushInfoBase _pushInfo = new AltaRix.PushInfoBase();

        CAppLogPrint.InfoFormat("Local  Push Info: {0}  {1}  {2}", title, context, iDelay);

        _pushInfo.title = title;
        _pushInfo.context = context;
        _pushInfo.time = iDelay;

        Singleton<PlatformManager>.Instance.platform.LocalPushInfo(_pushInfo);
    }
    /// <summary>
    /// Repeating notification. Table data, when given, adds an id, type, time of day, title, text
    /// and per-platform target ids. Unlike OnLocalPushInfo, it is not forwarded while
    /// ConfigData.IOS_ShenHe is true.
    /// </summary>
    public static void OnLocalPushInfo_Repeat(string title, string context, int iDelay,string action,int iIntervalDay,Table_PushInfo _TpushInfo=null)
    {
        AltaRix.PushInfoBase _pushInfo = new AltaRix.PushInfoBase();

        _pushInfo.title = title;
        _pushInfo.context = context;
        _pushInfo.time = iDelay;
        _pushInfo.action = action;
        _pushInfo.IntervalDay = iIntervalDay;
        if (_TpushInfo != null)
        {
            _pushInfo.pushId = _TpushInfo._iTableId.ToString();
            _pushInfo.pushType = _TpushInfo._iTimeType.ToString();
            string hourText = string.Empty;
            string minuteText = string.Empty;
            // Only zero is padded. Hour 0 with minute 30 gives "00:30", while hour 7 with minute 5
            // gives "7:5".
            if (_TpushInfo._iHour == 0)
            {
                hourText = "00";
            }
            else
            {
                hourText = _TpushInfo._iHour.ToString();
            }
            if (_TpushInfo._iMin == 0)
            {
                minuteText = "00";
            }
            else
            {
                minuteText = _TpushInfo._iMin.ToString();
            }

            _pushInfo.pushTime = hourText + ":" + minuteText;
            CAppLogPrint.InfoFormat("push info repeat :{0}", _pushInfo.pushTime);
            _pushInfo.pushTitle = _TpushInfo._sTitle;
            _pushInfo.pushContext = _TpushInfo._sContext;
            _pushInfo.pushAndToId = _TpushInfo._sAndtoid_int;
            _pushInfo.pushIosToId = _TpushInfo._sIos_int;
        }

        if (!ConfigData.IOS_ShenHe)
        {
            Singleton<PlatformManager>.Instance.platform.LocalPushInfo_Repeat(_pushInfo);
        }
    }
    
    /// <summary>
    /// Shared upload module, created when the Client type is first initialized.
    /// </summary>
    public static UploadModule upload = new UploadModule();
}
