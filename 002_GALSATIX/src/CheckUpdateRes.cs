/*
 * Runs the startup resource check as a state machine in which each step starts a download, copy or
 * unpack whose completion callback starts the next step. The state property reports every change
 * to the change callback, and update(), called each frame by UpdateComponentManager, turns the
 * state and shared counters into progress and text for the progress callback. Steps run from the
 * address file through version, notice and list checks to downloading, unpacking, saving lists and
 * reloading tables, ending at LOAD_OVER. Failures switch to DOWNLOAD_FAIL and open a dialog whose
 * retry restarts that step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Diagnostics;
using UnityEngine;
using RacingCar.Game;

/// <summary>
/// One instance holds every list, queue and counter of a single check run. It registers with
/// UpdateComponentManager when constructed and keeps receiving update calls until Clear or the
/// finalizer removes it. The many Start and On...Finished methods are steps of one run that read
/// and overwrite these shared fields, so they are written to run one after another rather than side
/// by side.
/// </summary>
public class CheckUpdateRes : UpdateComponent
{
    /// <summary>
    /// Sent by update() every frame with the current state, a progress value that is usually 0..1
    /// (the fallback LOAD_CONFIG progress can pass 1), the step text, and an error text that is
    /// non-empty only while the state is DOWNLOAD_FAIL.
    /// </summary>
    public delegate void ProgressCallback(Enum_CheckState eState, float fProgress, string strDes, string strError);

    /// <summary>
    /// Called from the state setter on every assignment, including a repeat of the same value,
    /// before the default text and progress for the new state are set.
    /// </summary>
    public delegate void ProgressChangeCallback(Enum_CheckState eState);

    /// <summary>
    /// The numeric order matters: update() starts its timing events once the state reaches
    /// DOWNLOAD_ADDRESS and counts time only below LOAD_OVER, and GetTotalProgress divides a
    /// state's number by LOAD_OVER's. DOWNLOAD_FAIL sits after LOAD_OVER and is also excluded from
    /// the timing by an explicit test.
    /// </summary>
    public enum Enum_CheckState
    {
        NONE = 0,                               // 无
        DOWNLOAD_ADDRESS = 1,                   // 下载地址
        DOWNLOAD_VERSION = 2,                   // 下载版本号
        DOWNLOAD_DLL = 3,                       // 下载DLL
        DOWNLOAD_APP = 4,                       // 下载APP

        DOWNLOAD_NOTICE = 5,                    // 下载公告

        LOAD_LOCALPICTURE = 6,                  // 加载本地图片
        DOWNLOAD_PictureFileList = 7,           // 下载图片列表
        DOWNLOAD_UIFileList = 8,                // 下载UI列表
        DOWNLOAD_xracingFileList = 9,           // 下载xracing列表
        DOWNLOAD_ZipBin = 10,                   // 下载压缩包bin
        DOWNLOAD_XracingZip = 11,               // 下载Zip配置文件包
        DOWNLOAD_PictureZip = 12,               // 下载图片包
        DOWNLOAD_UIZip = 13,                    // 下载UI图片包
        LOAD_LOCALCONFIG = 14,                  // 先加载本地配置文件
        DOWNLOAD_ConfigFileList = 15,           // 再下载配置文件
        WaitUntilIOSCallback = 16,              // 等待IOS回调
        LOAD_LOCALZIP = 17,                     // 拷贝本地压缩包
        DOWNLOAD_ZipFileList = 18,              // 下载fileListZip
        CHECK_ZipFileList = 19,                 // 检测资源文件列表
        DOWNLOAD_CHECKFINISH = 20,              // 检测完成下载新的
        DOWNLOAD_RESOURCE_ZIP = 21,             // 下载新的zip资源
        DOWNLOAD_RESOURCE = 22,                 // 下载新的压缩分包资源
        INSTALL_UNZIP = 23,                     // 解压
        DYNAMIC_OVER = 24,                      // 动态加载完成
        LOAD_CONFIG = 25,                       // 加载配置

        LOAD_OVER = 26,                         // 加载完成
        DOWNLOAD_FAIL = 27,
    }

    /// <summary>
    /// 下载进度
    /// </summary>
    private float loadProgress = 0;

    /// <summary>
    /// 每一帧回调
    /// </summary>
    private ProgressCallback callBack = null;

    /// <summary>
    /// 状态改变回调
    /// </summary>
    private ProgressChangeCallback changeCallBack = null;

    /// <summary>
    /// 下载地址的ok后的回调
    /// </summary>
    private Action addressDownloadedCallBack = null;


    /// <summary>
    /// 假进度
    /// </summary>
    static float _fFakeProgress = 0;

    /// <summary>
    /// 下载的状态
    /// </summary>
    private Enum_CheckState _state = Enum_CheckState.NONE;

    /// <summary>
    /// 下载地址
    /// </summary>
    private DownloadFile addressDownload = null;

    /// <summary>
    /// 下载公告
    /// </summary>
    private DownloadFile noticeDownload = null;

    /// <summary>
    /// 下载版本
    /// </summary>
    private DownloadFile versionDownload = null;

    /// <summary>
    /// 下载图片列表bin
    /// </summary>
    private DownloadFile pictureListDownload = null;

    /// <summary>
    /// 下载Bin的文件列表
    /// </summary>
    private DownloadFile xracingListDownload = null;

    /// <summary>
    /// 下载UI列表
    /// </summary>
    private DownloadFile uiListDownload = null;

    /// <summary>
    /// 下载configBin
    /// </summary>
    private DownloadFile configListDownload = null;

    /// <summary>
    /// 下载配置
    /// </summary>
    private DownloadFile fileListDownload = null;

    /// <summary>
    /// 下载APP
    /// </summary>
    private DownloadFile appDownload = null;


    /// <summary>
    /// Handles for the zip-bin list download and the three fixed archive downloads; update() reads
    /// their Percent or Current while the matching state is active, and Clean destroys them.
    /// </summary>
    private DownloadFile zipBinDownload = null;
    private DownloadFile xracingZipDownload = null;
    private DownloadFile pictureZipDownload = null;
    private DownloadFile uiZipDownload = null;

    /// <summary>
    /// 加载的字符串描述
    /// </summary>
    private StringBuilder loadFilesDesc = new StringBuilder(string.Empty);

	/// <summary>
	/// 加载错误信息描述
	/// </summary>
	private string loadError = string.Empty;


    /// <summary>
    /// 下载的文件列表
    /// </summary>
    private volatile Dictionary<string, DownloadFile> downloadList = new Dictionary<string, DownloadFile>();

    /// <summary>
    /// 当前下载文件的编号
    /// </summary>
    private int _iCurrent = 0;

    /// <summary>
    /// 将要下载的文件列表
    /// </summary>
    private List<string> loadFileVerList = new List<string>();

    /// <summary>
    /// 当前下载文件的长度
    /// </summary>
    private long _lCurrentLength = 0;

    /// <summary>
    /// 上一次下载长度
    /// 计算下载速度
    /// </summary>
    private long _lLastLength = 0;

    /// <summary>
    /// Bytes moved during the last full second, sampled by LoadFilesDescription and
    /// LoadZipDescription from the growth of the byte total.
    /// </summary>
    private long _lSpeed = 0;
    /// <summary>
    /// Seconds of frame time since the last speed sample; reset when it passes one second and
    /// before every new batch of downloads.
    /// </summary>
    private float _fLastTime = 0.0f;

    /// <summary>
    /// 需要下载的大小
    /// </summary>
    private long _AllCountLength = 0;

    /// <summary>
    /// 解压进度
    /// </summary>
    private float totalUnzipProgress = 0.0f;

    /// <summary>
    /// 版本文件是否是新拷贝的
    /// </summary>
    public bool _bVersionFileIsNew = false;

    /// <summary>
    /// update the new version which is download success
    /// </summary>
    public string _strNewVersion = string.Empty;

    /// <summary>
    /// 公告信息
    /// </summary>
    Dictionary<string, string> _dicNotice = new Dictionary<string, string>();

    /// <summary>
    /// 版本文件信息-pictures
    /// </summary>
    FileVerInfoList _LocalFileVerList = new FileVerInfoList();

    /// <summary>
    /// pictures下的版本信息
    /// </summary>
    FileVerInfoList _LocalPictureFileVerList = new FileVerInfoList();

    /// <summary>
    /// pictures需要更新的Info列表
    /// </summary>
    FileVerInfoList _PictureNeedUpdateVerList = new FileVerInfoList();



    /// <summary>
    /// config下的版本信息
    /// </summary>
    FileVerInfoList _LocalConfigFileVerList = new FileVerInfoList();

    /// <summary>
    /// config需要更新的Info列表
    /// </summary>
    FileVerInfoList _ConfigNeedUpdateVerList = new FileVerInfoList();

    /// <summary>
    /// zip下的版本信息
    /// </summary>
    FileVerInfoList _zipBinFileVerList = new FileVerInfoList();


    /// <summary>
    /// 服务器下的版本信息
    /// </summary>
    FileVerInfoList _ServerFileVerList = new FileVerInfoList();

    /// <summary>
    /// 服务器下的zip文件信息
    /// </summary>
    FileVerInfoList _binVersionList = new FileVerInfoList();

    /// <summary>
    /// 服务器下的zip文件信息
    /// </summary>
    FileVerInfoList _ServerBinVersionList = new FileVerInfoList();

    /// <summary>
    /// ui下的版本信息
    /// </summary>
    FileVerInfoList _LocalUIFileVerList = new FileVerInfoList();

    /// <summary>
    /// 服务器下的ui文件信息
    /// </summary>
    FileVerInfoList _UINeedUpdateVerList = new FileVerInfoList();


    /// <summary>
    /// xracing下的版本信息
    /// </summary>
    FileVerInfoList _LocalxracingFileVerList = new FileVerInfoList();

    /// <summary>
    /// 服务器下的xracing文件信息
    /// </summary>
    FileVerInfoList _xracingNeedUpdateVerList = new FileVerInfoList();


    /// <summary>
    /// 外部app 的Bin 压缩文件的保存List
    /// </summary>
    Dictionary<string, FileVerInfoList> _carBinFileVerLstDic = new Dictionary<string, FileVerInfoList>();

    /// <summary>
    /// 差异文件列表
    /// </summary>
    List<string> differenceFileList = new List<string>();
    /// <summary>
    /// CheckFile verifier for the cached per-archive list being checked; kept only so it can be
    /// destroyed once its callback has run.
    /// </summary>
    CheckFile _filecc;
    /// <summary>
    /// Number of entries in the current package copy pass, the list file included; update() derives
    /// copy progress from this and curDiffCount.
    /// </summary>
    int differenceCount = 0;
    /// <summary>
    /// Entries still waiting to be copied; it starts equal to differenceCount and counts down, so
    /// copied entries are differenceCount minus curDiffCount.
    /// </summary>
    int curDiffCount = 0;

    /// <summary>
    /// Game-running time at which Finshed started the unpack chain, used for the elapsed-time log
    /// when the chain ends.
    /// </summary>
    float fun7begin = 0;
    /// <summary>
    /// The archive being unpacked; update() locks it to read progress[0] and iallcount as one
    /// consistent pair.
    /// </summary>
    Un7zFile file_7z;

    /// <summary>
    /// 直接从网络下载的所有压缩文件的名字
    /// </summary>
    string _wangFileList = string.Empty;

    /// <summary>
    /// Relative paths of per-archive file lists still to check; an entry is removed once its list
    /// is compared, and its count against totalNeedCheckZipCount gives the CHECK_ZipFileList
    /// progress. ZipFinshed clears it.
    /// </summary>
    List<string> dicZipList = new List<string>();

    
    #region 测试解压减少校验

    /// <summary>
    /// Names of per-archive lists in the older flow whose comparison found files to fetch;
    /// CheckDown7zRes turns each into the archive path to download.
    /// </summary>
    List<string> listneedDownZip = new List<string>();
    /// <summary>
    /// Archive paths queued for unpacking, relative to LocalDataDir. Every unpack chain takes index
    /// 0 and removes the finished name, so a chain ends when this list is empty; several steps only
    /// add a path when it is not yet present.
    /// </summary>
    List<string> listneedUnzipres = new List<string>();
    
    /// <summary>
    /// Fixed byte margin added on top of the computed need in both free-space checks,
    /// Check7zCopySpace and Check7zDecoppressSpace.
    /// </summary>
    long _moreSpace = 52428800;
    /// <summary>
    /// Base names of files touched by a list comparison; DoDecompression passes false as the last
    /// Un7zFile argument for an archive whose base name is present. deleteAndSave clears it.
    /// </summary>
    Dictionary<string, bool> _smallFile = new Dictionary<string, bool>();

    /// <summary>
    /// Zip-bin list loaded from the cache copy in CompareLocalAndCacheZipBinFile and compared with
    /// the packaged list to find changed archives.
    /// </summary>
    FileVerInfoList _cacheZipBinFileVerList = new FileVerInfoList();
    #endregion


    /// <summary>
    /// Number of per-archive lists when the check begins, set once so progress can be computed as
    /// dicZipList shrinks.
    /// </summary>
    int totalNeedCheckZipCount = 0;
    float totalCheckPro = 0.0f;
    /// <summary>
    /// Total and current table counts reported by TableInitCallbackProgress; update() divides them
    /// while LOAD_CONFIG is active and configUpdate is set.
    /// </summary>
    int totalConfigCount = 0;
    int currentConfigCount = 0;
    /// <summary>
    /// Start and stop marks taken from Utils.GetRealTimeSceneStartup by RecordStartTime and
    /// RecordCostTime around timed steps.
    /// </summary>
    float startTime = 0;
    float endTime = 0;

    /// <summary>
    /// Seconds since the check began, advanced by update() until the state reaches LOAD_OVER or
    /// DOWNLOAD_FAIL.
    /// </summary>
    float totalTime = 0.0f;
    bool isStartStatistics = false;
    /// <summary>
    /// Number of load-time events sent through Client.DCRecordInfo; the first goes out when the
    /// state reaches DOWNLOAD_ADDRESS, another each time totalTime passes loadSigns times three
    /// seconds.
    /// </summary>
    int loadSigns = 0;

    /// <summary>
    /// Active WWW for a packaged archive copy or the DLL download; update() reads its progress and
    /// stops as soon as the owner disposes it and sets it back to null.
    /// </summary>
    private WWW wwwProgress = null;
    /// <summary>
    /// Times the whole unpack chain; created when unpacking starts and stopped, logged and dropped
    /// when the last archive is done.
    /// </summary>
    private System.Diagnostics.Stopwatch stopWatch = null;
    /// <summary>
    /// Real time at which ZipFinshed began unpacking, compared with the end time in
    /// AfterDownloadUnzipZipFiles for the log.
    /// </summary>
    private float __fStart = 0;
    private const bool AssetBundleFile2Zip = false;

    /// <summary>
    /// Registration happens inside Initialize, so update() begins running right after construction
    /// while the state is still NONE, and then only sends NONE with zero progress to the progress
    /// callback.
    /// </summary>
    public CheckUpdateRes(ProgressChangeCallback changeCallback, ProgressCallback progressCallback)
    {
        Initialize(changeCallback, progressCallback);
    }
    /// <summary>
    /// Finalizer; removes the instance from UpdateComponentManager in case Clear was never called.
    /// </summary>
    ~CheckUpdateRes()
    {
        Singleton<UpdateComponentManager>.Instance.DelUpdateComponent(this);
    }

    /// <summary>
    /// Stops update() from being driven; downloads, unpacks and coroutines already started by this
    /// instance are not cancelled here.
    /// </summary>
    public void Clear()
    {
        Singleton<UpdateComponentManager>.Instance.DelUpdateComponent(this);
    }



    /// <summary>
    /// Both callbacks are stored without a null check, and the state setter and update() invoke
    /// them directly, so both must be non-null. This is a different method from Initialize(string),
    /// which begins checking one per-archive list in the older flow.
    /// </summary>
    private void Initialize(ProgressChangeCallback changeCallback, ProgressCallback progressCallback)
    {
        Singleton<UpdateComponentManager>.Instance.AddUpdateComponent(this, eUpdateSpace.UpdateTime_None);

        changeCallBack = changeCallback;
        callBack = progressCallback;
    }

    /// <summary>
    /// The action runs once the address file has been parsed and the URL tables filled, before the
    /// version-file copy starts.
    /// </summary>
    public void SetAddressDownloadedAction(Action action)
    {
        this.addressDownloadedCallBack = action;
    }

    /// <summary>
    /// Runs once per frame: the first block sends timing events, the long branch chain sets
    /// loadProgress and loadFilesDesc from the state and the shared counters, and the progress
    /// callback fires at the end. DOWNLOAD_FAIL instead reports the stored error text and returns
    /// early. Two states also start work from here: WaitUntilIOSCallback and DYNAMIC_OVER.
    /// </summary>
    public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime)
    {
        // Timing begins on the first frame whose state is DOWNLOAD_ADDRESS or later, sending event
        // number 1.
        if (!isStartStatistics)
        {
            if (state >= Enum_CheckState.DOWNLOAD_ADDRESS)
            {
                totalTime = 0;
                isStartStatistics = true;
                loadSigns ++;
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_LoadTime_52, loadSigns.ToString());
            }
        }
        else
        {
            if (state != Enum_CheckState.DOWNLOAD_FAIL && state < Enum_CheckState.LOAD_OVER)
            {
                totalTime += deltaTime;
                // Example: after event 1 the next one goes out when totalTime exceeds 3 seconds
                // and loadSigns becomes 2, the one after when it exceeds 6 seconds, and so on
                // every three seconds.
                if (totalTime > loadSigns * 3)
                {
                    loadSigns++;
                    Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_LoadTime_52, loadSigns.ToString());
                }
            }
        }


		// While a list or address download still reports 0 percent, progress creeps toward 0.78
		// instead; at deltaTime 0.0167 each frame closes about 0.03 percent of the remaining gap,
		// so the bar moves slowly without stalling. _fFakeProgress carries the value between
		// frames and every state change resets it to 0.
		if ( state == Enum_CheckState.DOWNLOAD_ADDRESS )
        {
            if (addressDownload != null)
            {
                
                loadProgress = addressDownload.Percent;
                if (addressDownload.Percent == 0)
                {
                    loadProgress =  Mathf.Lerp(_fFakeProgress, 0.78f, Time.deltaTime * 0.02f);
                    _fFakeProgress = loadProgress;
                }
            }
        }
        else if (state == Enum_CheckState.DOWNLOAD_NOTICE)
        {
            if (noticeDownload != null)
            {
                
                loadProgress = noticeDownload.Percent;
                if (noticeDownload.Percent == 0)
                {
                    loadProgress = Mathf.Lerp(_fFakeProgress, 0.78f, Time.deltaTime * 0.02f);
                    _fFakeProgress = loadProgress;
                }
            }
        }
        else if (state == Enum_CheckState.DOWNLOAD_VERSION)
        {
            if (versionDownload != null)
            {

                loadProgress = versionDownload.Percent;
                if (versionDownload.Percent == 0)
                {
                    loadProgress = Mathf.Lerp(_fFakeProgress, 0.78f, Time.deltaTime * 0.02f);
                    _fFakeProgress = loadProgress;
                }
            }
        }
        else if (state == Enum_CheckState.DOWNLOAD_PictureFileList)
        {
            if(pictureListDownload != null)
            {
                loadProgress = pictureListDownload.Percent;
                if (pictureListDownload.Percent == 0)
                {
                    loadProgress = Mathf.Lerp(_fFakeProgress, 0.78f, Time.deltaTime * 0.02f);
                    _fFakeProgress = loadProgress;
                }
            }
        }
        else if (state == Enum_CheckState.DOWNLOAD_UIFileList)
        {
            if (uiListDownload != null)
            {
                loadProgress = uiListDownload.Percent;
                if (uiListDownload.Percent == 0)
                {
                    loadProgress = Mathf.Lerp(_fFakeProgress, 0.78f, Time.deltaTime * 0.02f);
                    _fFakeProgress = loadProgress;
                }
            }
        }
        else if (state == Enum_CheckState.DOWNLOAD_xracingFileList)
        {
            if (xracingListDownload != null)
            {
                loadProgress = xracingListDownload.Percent;
                if (xracingListDownload.Percent == 0)
                {
                    loadProgress = Mathf.Lerp(_fFakeProgress, 0.78f, Time.deltaTime * 0.02f);
                    _fFakeProgress = loadProgress;
                }
            }
        }
        else if (state == Enum_CheckState.DOWNLOAD_ZipBin)
        {
            if (zipBinDownload != null)
            {
                loadProgress = zipBinDownload.Percent;
                if (zipBinDownload.Percent == 0)
                {
                    loadProgress = Mathf.Lerp(_fFakeProgress, 0.78f, Time.deltaTime * 0.02f);
                    _fFakeProgress = loadProgress;
                }
            }
        }
        else if (state == Enum_CheckState.DOWNLOAD_XracingZip)
        {
            // The fixed archives report bytes through LoadZipDescription, which adds the handle's
            // in-flight Current to the bytes already counted.
            if (xracingZipDownload != null)
            {
                LoadZipDescription(Language.ValueForKey("download_configTable"), xracingZipDownload);
            }
        }
        else if (state == Enum_CheckState.DOWNLOAD_PictureZip)
        {
            if (pictureZipDownload != null)
            {
                LoadZipDescription(Language.ValueForKey("download_activityIMGzip"), pictureZipDownload);
            }
        }
        else if (state == Enum_CheckState.DOWNLOAD_UIZip)
        {
            if (uiZipDownload != null)
            {
                LoadZipDescription(Language.ValueForKey("download_UIIMGzip"), uiZipDownload);
            }
        }
        else if (state == Enum_CheckState.DOWNLOAD_ConfigFileList)
        {
            if(configListDownload != null)
            {
                loadProgress = configListDownload.Percent;
                if (configListDownload.Percent == 0)
                {
                    loadProgress = Mathf.Lerp(_fFakeProgress, 0.78f, Time.deltaTime * 0.02f);
                    _fFakeProgress = loadProgress;
                }
            }
        }
        else if(state == Enum_CheckState.DOWNLOAD_ZipFileList)
        {
            if (fileListDownload != null)
            {
                loadProgress = fileListDownload.Percent;
                if (fileListDownload.Percent == 0)
                {
                    loadProgress = Mathf.Lerp(_fFakeProgress, 0.78f, Time.deltaTime * 0.02f);
                    _fFakeProgress = loadProgress;
                }
            }
        }
        else if (state == Enum_CheckState.LOAD_LOCALPICTURE)
        {
            // Package copy progress counts finished entries: with differenceCount 10 and
            // curDiffCount 7 progress is 0.3 and the text shows 3/10. The text and value are only
            // refreshed while some entries remain.
            if (differenceCount > curDiffCount && curDiffCount > 0)
            {
                loadProgress = (float)(differenceCount - curDiffCount)/(float)differenceCount;

                loadFilesDesc.Length = 0;
                loadFilesDesc.AppendFormat(Language.ValueForKey("download_tip_copyIMG"),
                            (differenceCount - curDiffCount), differenceCount);

            }
        }
        else if (state == Enum_CheckState.LOAD_LOCALCONFIG)
        {
            // Same as the picture copy, except curDiffCount may reach 0, so the last frame can
            // show 1.0 and the full count.
            if (differenceCount > curDiffCount && curDiffCount >= 0)
            {
                loadProgress = (float)(differenceCount - curDiffCount) / (float)differenceCount;

                loadFilesDesc.Length = 0;
                loadFilesDesc.AppendFormat(Language.ValueForKey("download_tip_copyConfig"),
                            (differenceCount - curDiffCount), differenceCount);
            }
        }
        else if (state == Enum_CheckState.LOAD_LOCALZIP)
        {
            // Adds the fraction of the entry in flight: with 4 entries, 3 still to copy and WWW at
            // 0.5, progress is (1 + 0.5) / 4 = 0.375. Between files, with no WWW active, the
            // previous value stays.
            if (differenceCount > curDiffCount && curDiffCount >= 0)
            {
                if (wwwProgress != null)
                {
                    loadProgress = (float)(differenceCount - curDiffCount + wwwProgress.progress) / (float)differenceCount;
                }

                loadFilesDesc.Length = 0;
                loadFilesDesc.AppendFormat(Language.ValueForKey("download_tip_copyRes"),
                            (differenceCount - curDiffCount), differenceCount);
            }
        }
        else if (state == Enum_CheckState.WaitUntilIOSCallback)
        {
            // Polled each frame until the platform sets IOSSpaceCallback; StartCopyABZipFiles then
            // takes the copy path instead of entering the wait again.
            if (Client.IOSSpaceCallback)
            {
                StartCopyABZipFiles();
            }
        }
        else if (state == Enum_CheckState.CHECK_ZipFileList)
        {
            // Progress counts lists already compared: with 5 lists and 3 still in dicZipList, pro
            // is 2, progress is 0.4 and the text shows 3/5, the list now being checked; once all
            // are done the text shows the plain count.
            int pro = totalNeedCheckZipCount - dicZipList.Count;
            totalCheckPro = pro / (float)totalNeedCheckZipCount;
            loadProgress = totalCheckPro;

            loadFilesDesc.Length = 0;
            if (loadProgress >= 1)
            {
                loadFilesDesc.AppendFormat(Language.ValueForKey("download_tip_checkIntegrality"),
                                pro, totalNeedCheckZipCount);

            }
            else
            {
                loadFilesDesc.AppendFormat(Language.ValueForKey("download_tip_checkIntegrality"),
                            (pro + 1), totalNeedCheckZipCount);
            }

        }
        else if (state == Enum_CheckState.DOWNLOAD_RESOURCE || state == Enum_CheckState.DOWNLOAD_RESOURCE_ZIP)
        {
            // One byte progress for both the file queue and the archive queue, from completed
            // bytes plus bytes in flight.
            LoadFilesDescription(Language.ValueForKey("download_tip_DB"));
        }
        else if (state == Enum_CheckState.INSTALL_UNZIP)
        {
            // Unpack progress is per archive: units done over units total as reported by the
            // active Un7zFile, read under its lock so both numbers come from the same moment.
            // Before an archive exists both stay 0 and progress shows 0.
            long unzipCurrent = 0;
            long unzipTotal = 0;
            if (file_7z != null)
            {
                lock (file_7z)
                {
                    unzipCurrent = file_7z.progress[0];
                    unzipTotal = file_7z.iallcount;
                }
            }
            
            // _lCurrentLength counts finished archives and _AllCountLength queued ones, so with 3
            // archives and 1 done the text reads 2/3; the clamp keeps the frame after the last
            // archive at 3/3 instead of 4/3.
            long currentFileIndex = _lCurrentLength;
            if (unzipTotal == 0)
            {
                loadProgress = 0;
            }
            else
            {
                totalUnzipProgress = (float)unzipCurrent / (float)unzipTotal;
                loadProgress = totalUnzipProgress;
                // While the archive reports zero units done, the fake creep toward 0.78 is shown
                // instead.
                if (unzipCurrent == 0)
                {
                    loadProgress = Mathf.Lerp(_fFakeProgress, 0.78f, Time.deltaTime * 0.02f);
                    _fFakeProgress = loadProgress;
                }
            }

            currentFileIndex++;

            if (currentFileIndex > _AllCountLength)
                currentFileIndex = _AllCountLength;
            

            loadFilesDesc.Length = 0;
            loadFilesDesc.AppendFormat(Language.ValueForKey("download_tip_compressDBTip"), currentFileIndex, _AllCountLength);
        }
        else if (state == Enum_CheckState.DYNAMIC_OVER)
        {
            // Runs on every frame the state is still DYNAMIC_OVER; LoadConfig moves the state to
            // LOAD_CONFIG before its first yield. SaveVersion records the server version as
            // current here, after all files are in place.
            SaveVersion(ConfigData.NewVersion);
            CoroutineManager.StartCoroutine(LoadConfig());
        }
        else if (state == Enum_CheckState.LOAD_CONFIG)
        {
            // With configUpdate, progress is tables loaded over tables total from
            // TableInitCallbackProgress; LoadConfig waits for this to reach 1.
            if (ConfigData.configUpdate)
            {
                loadProgress = ((float)currentConfigCount / (float)totalConfigCount);

                loadFilesDesc.Length = 0;

                loadFilesDesc.AppendFormat(Language.ValueForKey("download_tip_loadConfigTip"),
                                           currentConfigCount,
                                           totalConfigCount);

            }
            else
            {
                // Without a table count, progress eases toward 2 so it passes 1 and releases
                // LoadConfig's wait: at 60 frames a second the gap to 2 shrinks by about 3.3
                // percent per frame, so progress crosses 1 after roughly 21 frames.
                loadProgress = Mathf.Lerp(_fFakeProgress, 2, Time.deltaTime * 2);
                _fFakeProgress = loadProgress;
                loadFilesDesc.Length = 0;

                loadFilesDesc.AppendFormat(Language.ValueForKey("download_tip_loadLocalConfig"));
            }
        }
        else if (state == Enum_CheckState.DOWNLOAD_FAIL)
        {
            // Reports the stored error on every frame while failed; the return skips the general
            // callback, which would otherwise send an empty error text in the same frame.
            callBack(state, loadProgress, loadFilesDesc.ToString(), loadError);
            return;
        }


        // Checked outside the chain above; DLL progress comes from the WWW and is shown as bytes
        // using the size fetched before the download started.
        if (state == Enum_CheckState.DOWNLOAD_DLL)
        {
            if (wwwProgress != null)
            {
                loadProgress = wwwProgress.progress;
                string size = Language.ValueForKey("NewVersion_DownProgress",
                                          Utils.GetHumanReadSize((long)(_AllCountLength * loadProgress)),
                                          Utils.GetHumanReadSize(_AllCountLength));
                loadFilesDesc.Length = 0;
                loadFilesDesc.Append(size);
            }
        }
  
        // Every frame that is not a failure ends here with an empty error text.
        callBack(state, loadProgress, loadFilesDesc.ToString(), string.Empty);
    }

    /// <summary>
    /// 加载的时候 占用量大的时候
    /// 不再每一帧都调用 减少开销
    /// </summary>
    /// <param name="description"></param>
    private void LoadFilesDescription(string description)
    {
        // Adds the Current of every active DownloadFile to the bytes already finished, under the
        // same lock UpdateDownloadFiles and the completion handlers use. Example: 3 MB finished
        // plus 1.5 MB in flight out of 10 MB gives 0.45.
        long cur = _lCurrentLength;
        lock (downloadList)
        {
            foreach (KeyValuePair<string, DownloadFile> pair in downloadList)
            {
                cur += pair.Value.Current;
            }
        }

        // Speed is sampled once per second of frame time as the byte growth since the previous
        // sample.
        _fLastTime += Time.deltaTime;
        if (_fLastTime > 1.0f)
        {
            _lSpeed = cur - _lLastLength;
            _lLastLength = cur;
            _fLastTime = 0.0f;
        }

        // With nothing to download, progress and text keep their previous values instead of
        // dividing by zero.
        if (_AllCountLength <= 0)
            return;

        loadProgress = (float)cur / (float)_AllCountLength;

        loadFilesDesc.Length = 0;
        loadFilesDesc.AppendFormat(description + "：{0}/{1}",
                Utils.GetHumanReadSize(cur),
                Utils.GetHumanReadSize(_AllCountLength));
    }

    /// <summary>
    /// Single-download variant for the fixed archives; it locks the handle itself and has no
    /// zero-size test, so it relies on StartDownloadNetZip having set _AllCountLength from the
    /// zip-bin entry first.
    /// </summary>
    private void LoadZipDescription(string description, DownloadFile download)
    {
        long cur = _lCurrentLength;
        lock (download)
        {
            cur += download.Current;
        }

        _fLastTime += Time.deltaTime;
        if (_fLastTime > 1.0f)
        {
            _lSpeed = cur - _lLastLength;
            _lLastLength = cur;
            _fLastTime = 0.0f;
        }

        loadProgress = (float)cur / (float)_AllCountLength;

        loadFilesDesc.Length = 0;
        loadFilesDesc.AppendFormat(description + "：{0}/{1}",
                Utils.GetHumanReadSize(cur),
                Utils.GetHumanReadSize(_AllCountLength));
    }

    /// <summary>
    /// Total for the current phase: bytes to download before unpacking, the number of archives
    /// while unpacking, or the DLL size before a DLL download.
    /// </summary>
    public long AllCountLength
    {
        get
        {
            return _AllCountLength;
        }
    }

    /// <summary>
    /// 下载状态
    /// </summary>
    private Enum_CheckState state
    {
        get
        {
           
            return _state;
        }
        // Every assignment resets the fake progress, notifies changeCallBack, logs, and then sets
        // the default text and progress for the new state; DOWNLOAD_CHECKFINISH, LOAD_OVER and
        // DOWNLOAD_APP start at 1, the rest at 0. Assigning the same state again repeats all of
        // this.
        set
        {
            _fFakeProgress = 0;
            _state = value;
            changeCallBack(_state);
            CAppLogPrint.InfoFormat("-----------------------Enum_CheckState_________ {0} ", _state);
            if (state == Enum_CheckState.DOWNLOAD_ADDRESS)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_updateDownloadUrl"), 0);

            }
            else if (state == Enum_CheckState.DOWNLOAD_VERSION)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_checkVersion"), 0);

            }
            else if (state == Enum_CheckState.DOWNLOAD_NOTICE)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_loadNotice"), 0);

            }
            else if (state == Enum_CheckState.LOAD_LOCALCONFIG)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_loadLocalConfig"), 0);

            }
            else if (state == Enum_CheckState.LOAD_LOCALPICTURE)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_loadLocalIMG"), 0);

            }
            else if (state == Enum_CheckState.WaitUntilIOSCallback)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_checkStorage"), 0);
            }
            else if (state == Enum_CheckState.LOAD_LOCALZIP)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_loadLocalRes"), 0);

            }
            else if (state == Enum_CheckState.DOWNLOAD_PictureFileList)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_IMGlist"), 0);

            }
            else if (state == Enum_CheckState.DOWNLOAD_UIFileList)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_UIConfigList"), 0);

            }
            else if (state == Enum_CheckState.DOWNLOAD_xracingFileList)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_ResDependencyList"), 0);

            }
            else if (state == Enum_CheckState.DOWNLOAD_ZipBin)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_ResZipTable"), 0);

            }
            else if (state == Enum_CheckState.DOWNLOAD_XracingZip)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_ResDependencyZip"), 0);

            }
            else if(state == Enum_CheckState.DOWNLOAD_PictureZip)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_NoticeIMG"), 0);

            }
            else if (state == Enum_CheckState.DOWNLOAD_UIZip)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_UIIMGzip"), 0);

            }
            else if (state == Enum_CheckState.DOWNLOAD_ConfigFileList)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_configList"), 0);

            }
            else if (state == Enum_CheckState.DOWNLOAD_ZipFileList)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_ResList"), 0);

            }
            else if (state == Enum_CheckState.CHECK_ZipFileList)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_CheckResList"), 0);

            }
            else if (state == Enum_CheckState.DOWNLOAD_CHECKFINISH)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_CheckResComplete"), 1);

            }
            else if (state == Enum_CheckState.DOWNLOAD_RESOURCE || state == Enum_CheckState.DOWNLOAD_RESOURCE_ZIP)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_ResUpdate"), 0);


            }
            else if (state == Enum_CheckState.LOAD_CONFIG)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_loadconfig"), 0);

            }
            else if (state == Enum_CheckState.DOWNLOAD_FAIL)
            {

                UpdateDownLoadProgress(Language.ValueForKey("download_tip_downloadFailed"), 0);
            }
            else if (state == Enum_CheckState.LOAD_OVER)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_ResLoadComplete"), 1);
            }
            else if (state == Enum_CheckState.INSTALL_UNZIP)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_ResUnZip"), 0);
            }
            else if (state == Enum_CheckState.DOWNLOAD_APP)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_UpdateTip"), 1);
            }
            else if (state == Enum_CheckState.DOWNLOAD_DLL)
            {
                UpdateDownLoadProgress(Language.ValueForKey("download_tip_Updating"), 0);
            }
        }
    }

    /// <summary>
    /// 获取一个状态下的100%下载进度
    /// 都是最大为1
    /// </summary>
    /// <param name="curState"></param>
    /// <returns></returns>
    private float GetTotalProgress(Enum_CheckState curState)
    {

        float progress = 0;

       
        // Maps a state to its place in the enum order: DOWNLOAD_ZipBin (10) gives 10/26, about
        // 0.38, LOAD_OVER gives exactly 1, and DOWNLOAD_FAIL (27) gives slightly more than 1.
        progress = (int)curState / (float)Enum_CheckState.LOAD_OVER;


        return progress;
    }


    /// <summary>
    /// 更新的结果
    /// </summary>
    /// <param name="eRetCode"></param>
    /// <param name="strInfo"></param>
    private void UpdateResult(EUpdateType eRetCode, string strInfo)
    {
        // Posts the result on EventManager as EventType_CheckUpdate; LoadConfig uses it to
        // announce success before the final state change.
        UpdateParam param = new UpdateParam();
        param._eRetCode = eRetCode;
        param.strDes = strInfo;
        EventManager.PostEvent(eEventDefine.EventType_CheckUpdate, param);
    }

    public void UpdateDownLoadProgress(string des, float progress)
    {
        // Replaces the step text and sets progress directly; for states update() tracks, both are
        // overwritten on the next frame.
        loadFilesDesc.Length = 0;
        loadFilesDesc.Append(des);
        loadProgress = progress;
    }

    /// <summary>
    /// 保存版本
    /// </summary>
    private void SaveVersion(string version)
    {
        // A null or empty version writes nothing and leaves CurrentVersion unchanged.
        if (string.IsNullOrEmpty(version))
            return;

        //保存到本地资源目录
        ConfigData.CurrentVersion = version;
        // The version is written to the cache file first and SetVersionInfo reads it back, so the
        // logo shows what is actually on disk.
        FileUtils.CreateFile(FileUtils.LocalDataDir + CUrlManager.VersionFileName, Encoding.UTF8.GetBytes(version));

        SetVersionInfo();
    }

    public Dictionary<string, string> getNoticeInfo()
    {
        return _dicNotice;
    }

    /// <summary>
    /// 设置版本信息
    /// </summary>
    void SetVersionInfo()
    {
        // The cache file wins over any value already in CurrentVersion; with neither a file nor a
        // value the fallback 0.0.0 makes any server version look newer.
        if (FileUtils.IsFileExist(FileUtils.LocalDataDir + CUrlManager.VersionFileName))
        {
            ConfigData.CurrentVersion = FileUtils.GetStringByFile(FileUtils.LocalDataDir + CUrlManager.VersionFileName);
        }
        
        //如果没有读取到 使用默认版本号
        if (string.IsNullOrEmpty(ConfigData.CurrentVersion))
        {
            ConfigData.CurrentVersion = "0.0.0";
        }

        // Shows the resource web name followed by the version on the logo panel.
        UILogoPanel.Instance.SetVersion(ConfigData.ResWebName + ConfigData.CurrentVersion);//显示版本
    }

    /// <summary>
    /// 开始热更新资源
    /// </summary>
    public IEnumerator CheckResBegin()
    {
        // Coroutine entry of the whole check: removes a stale cache version file, starts the
        // address download and yields once; every later step is started from a completion callback
        // or from update().
        CAppLogPrint.InfoFormat("CheckResBegin!!!!");
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_ResCheck_Begin, "检测资源开始");

        // 检测本地文件版本
        // 例如：先安装了0.8.9 版本 然后要将 版本降低
        // 此时会出现问题 然进行版本检测
        CompareLocalVersion();

        StartDownloadAddress();
        //下一帧执行其它函数
        yield return true;
    }





    /// <summary>
    /// Deletes the cached version file when it is older than the installed app, so
    /// StartCopyConfig_impl copies the packaged one again. Note that appV, appM and appS hold the
    /// cache version while localV, localM and localS hold the app version.
    /// </summary>
    void CompareLocalVersion()
    {
        // 缓存目录下的version.txt版本低于包内版本时 要先删除掉 缓存目录下的文件

        string streamingVersionPath = Resource.ResourceManager.GetStreamingAssetsRoot() + CUrlManager.VersionFileName;
        string cacheVersionPath = FileUtils.LocalDataDir + CUrlManager.VersionFileName;

        bool willDeleteCacheVersionFile = false;
        CAppLogPrint.InfoFormat("是否存在文件 cache version :{0}, 是否存在文件 stream version :{1}",
                                 FileUtils.IsFileExist(cacheVersionPath),
                                 FileUtils.IsFileExist(streamingVersionPath));

        if (FileUtils.IsFileExist(cacheVersionPath))
        {
            string appVersion = CUrlManager.GetAPPVersion();
            string cachectVersion = FileUtils.GetStringByFile(cacheVersionPath);

            int appV, appM, appS;
            Utils.GetVersion(cachectVersion, out appV, out appM, out appS);

            int localV, localM, localS;
            Utils.GetVersion(appVersion, out localV, out localM, out localS);
            CAppLogPrint.InfoFormat("本地版本号： {0}.{1}.{2}------ 流文件下版本号: {3}.{4}.{5},", appV, appM, appS, localV, localM, localS);
            // On iOS, macOS and the Windows editor the cache file is removed when its major or its
            // minor number is smaller than the app's; example: cache 1.3.0 with app 1.4.0 is
            // removed.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor
                || Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (appV < localV || appM < localM)//若缓存版本小于包下版本，先删除缓存中的version.txt
                {
                    willDeleteCacheVersionFile = true;
                }
            }

            //Android比较主版本号
            if (Application.platform == RuntimePlatform.Android)
            {
                // Android compares only the major number, so cache 1.3.0 with app 1.4.0 is kept.
                if (appV < localV)
                {
                    willDeleteCacheVersionFile = true;
                }
            }
        }

        if (willDeleteCacheVersionFile)
        {
            FileUtils.DeleteFile(cacheVersionPath);
            CAppLogPrint.InfoFormat("删除后， cache version 文件是否还存在:{0}", FileUtils.IsFileExist(cacheVersionPath));
        }
    }


    #region 更新地址相关
    /// <summary>
    /// 开始下载地址文件：address.json
    /// </summary>
    public void StartDownloadAddress()
    {
        // Setting DOWNLOAD_ADDRESS also starts the timing events in update(), which wait for this
        // state.
        state = Enum_CheckState.DOWNLOAD_ADDRESS;
        RecordStartTime();
        StatisticsAnalysisManager.getInstance().DownloadAddress();

        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadAddress_Start_7, "开始下载地址");

        // The address file is fetched from the platform folder under the data download root.
        string url = ConfigData.HttpDataDownLoadPath + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + FileUtils.DirectorySeparatorString + FileUtils.DirectorySeparatorString + ConfigData.AddressFileName;
        addressDownload = new DownloadFile(url, OnDownloadAddressFinshed);
    }



    /// <summary>
    /// 下载地址完成
    /// </summary>
    public void OnDownloadAddressFinshed(bool succeed, string fileName, byte[] buffer, string error)
    {
        CAppLogPrint.InfoFormat("下载文件完成 {0}  状态：{1} error-- {2},", fileName, succeed.ToString(), error);
        if (succeed == false)
        {
            // Each failure spends one backup-URL attempt; with ChangeBackupUrlTimes at 2 the
            // download is retried twice and the third failure opens the error dialog.
            CUrlManager.ChangeBackupUrlTimes--;

            if (CUrlManager.ChangeBackupUrlTimes >= 0)
            {
                RerChongShi_Address();
            }
            else
            {
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadAddress_Error_9, "下载地址文件_失败");

                DownLoadError(Enum_CheckState.DOWNLOAD_ADDRESS, fileName, error);
            }
        }
        else
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadAddress_End_8, "下载地址文件完成");

            // The file is read as a key/value table; the section selected by ServerStr becomes the
            // full server URL set.
            ByteReader byteReader = new ByteReader(buffer);

            CUrlManager.SetAllServerUrl(byteReader.ReadDictionaryBySeparatorKey(CUrlManager.ServerStr));


            // The channel saved in player prefs picks which address set is used; with no table row
            // for it the empty key is used.
            int defultGameChanel = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel);
            Table_GameChannel gameChannel = TableInit.GameChannel[defultGameChanel];
            if (gameChannel == null)
            {
                CUrlManager._dicUrl = CUrlManager.GetServerUrl(string.Empty);
             }
             else
             {
                CUrlManager._dicUrl = CUrlManager.GetServerUrl(gameChannel.sAddress);
             }
            
            // Up to three resource URLs are registered, each only when its key is present.
            if (CUrlManager._dicUrl.ContainsKey(CUrlManager.res_url1))
            {
                CUrlManager.AddUrl_res(CUrlManager._dicUrl[CUrlManager.res_url1]);
            }
            if (CUrlManager._dicUrl.ContainsKey(CUrlManager.res_url2))
            {
                CUrlManager.AddUrl_res(CUrlManager._dicUrl[CUrlManager.res_url2]);
            }
            if (CUrlManager._dicUrl.ContainsKey(CUrlManager.res_url3))
            {
                CUrlManager.AddUrl_res(CUrlManager._dicUrl[CUrlManager.res_url3]);
            }

            // 取地址列表中的version
            ConfigData.NewVersion = CUrlManager._dicUrl["version"];

            // The selected table must contain version and serverid; both are read with the
            // indexer, which throws on a missing key.
            CAppLogPrint.InfoFormat("默认选择的服务器id  {0}", CUrlManager._dicUrl["serverid"]);
            CAppLogPrint.InfoFormat("数据下载地址  {0}", ConfigData.HttpDataDownLoadPath);
            // The app download URL is replaced only when appDown is present and non-empty.
            if (CUrlManager._dicUrl.ContainsKey("appDown") && !string.IsNullOrEmpty(CUrlManager._dicUrl["appDown"]))
            {
                ConfigData.HttpApplicationDownLoadPath = CUrlManager._dicUrl["appDown"];
                CAppLogPrint.InfoFormat("程序下载地址  {0}", ConfigData.HttpApplicationDownLoadPath);
            }

            if (addressDownloadedCallBack != null)
            {
                addressDownloadedCallBack();
            }

            RecordCostTime("地址更新花费时间");

            // Applies the online flag from the loaded config before the version-file check begins.
            MISDK_IOSOnLine();

			// 开始拷贝资源
            CoroutineManager.StartCoroutine(StartCopyConfig_impl(CUrlManager.VersionFileName));


        }
    }

    /// <summary>
    /// IOS上线状态判断
    /// </summary>
    public void MISDK_IOSOnLine()
    {
        CAppLogPrint.InfoFormat("---> 上线状态:{0}", ConfigData.IOS_Online);
        if (ConfigData.IOS_Online == true)//必须先初始化Config
        {
            CAppLogPrint.InfoFormat("---> IOS_Online SetGoOnline");
            Singleton<PlatformManager>.Instance.platform.SetGoOnline();
        }
    }

    /// <summary>
    /// True until SetFirst_IOS has stored 1 under a key made of IOS_SHENHE and the app version, so
    /// every new app version starts as first again.
    /// </summary>
    public bool isFirst_IOS()
    {
        string appversion = CUrlManager.GetAPPVersion();
        int shenhe = PlayerPrefs.GetInt("IOS_SHENHE"+ appversion);
        if (shenhe <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Marks the current app version so isFirst_IOS returns false from then on.
    /// </summary>
    public void SetFirst_IOS()
    {
        string appversion = CUrlManager.GetAPPVersion();
        PlayerPrefs.SetInt("IOS_SHENHE" + appversion, 1);
    }

    #endregion

    #region 版本下载相关
    /// <summary>
    /// 开始检查版本
    /// </summary>
    public void StartDownloadVersion()
    {
        // No request is made here: the server version came with the address file, so this
        // refreshes CurrentVersion from the cache and compares at once.
        SetVersionInfo();
        OnDownloadVersionFinshed();
    }

    /// <summary>
    /// 本地版本比较优先级最高
    /// </summary>
    private void OnDownloadVersionFinshed()
    {
        // CurrentVersion goes into the app variables and the server's NewVersion into the local
        // ones.
        int appV, appM, appS;
        Utils.GetVersion(ConfigData.CurrentVersion, out appV, out appM, out appS);

        int localV, localM, localS;
        Utils.GetVersion(ConfigData.NewVersion, out localV, out localM, out localS);

        CAppLogPrint.InfoFormat("本地版本号： {0}.{1}.{2}------ 服务器版本号: {3}.{4}.{5},", appV, appM, appS, localV, localM, localS);
        bool isCorrect = true;
        int network = RacingCar.Game.Utils.getNetworkType();
        // iOS, macOS and the Windows editor need a new app when either the major or the minor
        // number is behind.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (appV < localV || appM < localM)
            {
                this.state = Enum_CheckState.DOWNLOAD_APP;
                isCorrect = false;
            }
        }

        //Android比较主版本号
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android a lower major number needs a new app and a lower minor number a new DLL,
            // whose size is fetched first for the progress text. When both are lower, the later
            // assignment leaves the state at DOWNLOAD_DLL.
            if (appV < localV)
            {
                this.state = Enum_CheckState.DOWNLOAD_APP;
                isCorrect = false;
            }
            if (appM < localM)
            {
                // 需要下载的大小
                _AllCountLength = Utils.GetCalculateSize(CheckUpdateRes.GetDLLUrl());
                // Setting DOWNLOAD_DLL makes update() show the DLL WWW progress as bytes against
                // this size.
                this.state = Enum_CheckState.DOWNLOAD_DLL;
                isCorrect = false;
            }
        }

        // Removing the cache version file makes the next launch copy the packaged version again.
        // Nothing in this class continues from here; OnStartDownload and OnStartDownloadDLL are
        // the public methods for the two outcomes.
        if (!isCorrect)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_Version_Low, "程序版本过低，需要更新");

            //删除本地的version文件 否则出现进度条之后就直接进游戏啦
            string filePath = FileUtils.LocalDataDir + CUrlManager.VersionFileName;
            if (FileUtils.IsFileExist(filePath))
            {
                FileUtils.DeleteFile( filePath );
                CAppLogPrint.InfoFormat("--------> 删除本地的version文件。。。");
            }

            return;
        }

        // 版本检查合格了 
        // 然后检查公告
        StartDownloadNotice();
    }

    #endregion

    #region 下载公告相关

    public void StartDownloadNotice()
    {
        RecordStartTime();

        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadNoticeStart_16, "下载公告通知");

        // The notice state is set before branching, so update() shows notice progress even on the
        // local path.
        state = Enum_CheckState.DOWNLOAD_NOTICE;
        // With IOS_ShenHe the notice is read from a packaged file and the config step starts at
        // once without a request.
        if(ConfigData.IOS_ShenHe)
        {
            CAppLogPrint.ErrorFormat("读取本地公告!!!!");
            string noticePath = Resource.ResourceManager.GetStreamingAssetsRoot() + "/notice_ios_shenhe.txt";
            byte[] bytes = Resource.ResourceManager.GetStreamingAssets_FileBytes(noticePath);
            ByteReader byteReader = new ByteReader(bytes);
            _dicNotice = byteReader.ReadDictionary();
            ConfigData.dicNotice = _dicNotice;
            
            StartCopyConfig();
        }
        else if (CUrlManager._dicUrl.ContainsKey("noticeurl"))
        {
            // The notice URL from the address table is preferred.
            noticeDownload = new DownloadFile(CUrlManager._dicUrl["noticeurl"], OnDownloadNoticeFinshed);
        }
        else
        {
            CAppLogPrint.ErrorFormat("下载公告的地址 不对了 不应该走资源服啦 !!!");
            // Without noticeurl the notice file is fetched through the resource download path
            // instead.
            noticeDownload = new DownloadFile(CUrlManager.NoticeFileName, string.Empty, OnDownloadNoticeFinshed, false);
        }
    }

    /// <summary>
    /// 下载公告完成
    /// </summary>
    public void OnDownloadNoticeFinshed(bool succeed, string fileName, byte[] buffer, string error)
    {
        CAppLogPrint.InfoFormat("下载文件完成 {0}  状态：{1} error-- {2},", fileName, succeed.ToString(), error);
        if (succeed == false)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadNoticeError_18, "下载公告通知_失败");

            DownLoadError(Enum_CheckState.DOWNLOAD_NOTICE, fileName, error);
        }
        else
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadNoticeEnd_17, "下载公告通知成功");

            RecordCostTime("下载公告花费时间");

            // The parsed notice is kept here for getNoticeInfo and also stored in ConfigData.
            ByteReader byteReader = new ByteReader(buffer);
            _dicNotice = byteReader.ReadDictionary();
            ConfigData.dicNotice = _dicNotice;

            // 下载公告完了 拷贝配置文件
            StartCopyConfig();
        }
    }
    #endregion

    #region 压缩分包表

    #region 图片
    /// <summary>
    /// No picture list is requested here: with isNetUpdate the zip-bin list is fetched next,
    /// otherwise the queued differing files start downloading.
    /// </summary>
    public void StartDownloadPictureList()
    {
        if (ConfigData.isNetUpdate)
        {
            StartDownloadZipBinList();
        }
        else
        {
            StartDownloadUnityFile();//选择全部更新时
        }
    }

    /// <summary>
    /// 下载图片bin完成
    /// </summary>
    public void OnDownloadPictureListFinished(bool succeed, string fileName, byte[] buffer, string error)
    {
        // Handles a downloaded picture list: the local list is trimmed to files still on disk,
        // compared with the server list, and each difference deletes the old file. Added or
        // changed entries go to _PictureNeedUpdateVerList and their bytes to _AllCountLength;
        // removed ones leave the local list.
        CAppLogPrint.InfoFormat("下载文件完成 {0}  状态：{1} error-- {2},", fileName, succeed.ToString(), error);
        if (succeed == false)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadPictureListError_24, "下载图片资源列表_失败");

            DownLoadError(Enum_CheckState.DOWNLOAD_PictureFileList, fileName, error);
        }
        else
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadPictureListEnd_23, "下载图片资源列表成功");

            // 比较本地列表和服务器的列表
            _LocalPictureFileVerList.Clear();
            _PictureNeedUpdateVerList.Clear();
            _LocalPictureFileVerList.Load(FileUtils.LocalPicturesDir + CUrlManager.PictureFileName);

            //根据目录 比较
            _LocalPictureFileVerList.RemoveAll((inf) =>
            {
                // Entries whose file is gone are dropped so the comparison treats them as new and
                // they are downloaded again.
                string entirePath = string.Empty;
                entirePath = FileUtils.LocalDataDir + inf._path;

                if (FileUtils.IsFileExist(entirePath) == false)
                    return true;
                return false;
            });

            MemoryStream ms = new MemoryStream(buffer);
            StreamReader sr = new StreamReader(ms);

            // _ServerFileVerList is shared by every list step and cleared before each parse.
            _ServerFileVerList.Clear();
            _ServerFileVerList.Load(sr);

            sr.Close();

            /// 下载完成
            /// 比较一下 下载下来的列表
            FileVerChangeList changeList = _LocalPictureFileVerList.CompareTo(_ServerFileVerList);
            // Every change deletes the cached file and marks its base name in _smallFile; ADD
            // covers new and changed entries, anything else is a removal.
            foreach (FileVerChange change in changeList)
            {
                change.DeleteFile();
                _smallFile[Path.GetFileNameWithoutExtension(change.path)] = true;
                if (change.state == FileVerChange.eFileVerChgState.ADD)
                {
                    FileVerInfo fi = _ServerFileVerList.Query(change.path);

                    //如果是修改或者新增 就添加
                    _LocalPictureFileVerList.Update(fi);
                    _PictureNeedUpdateVerList.Update(fi);
                    _AllCountLength += fi._length;
                }
                else
                {
                    _LocalPictureFileVerList.RemoveAsset(change.path);
                }
            }


            // The merged list is saved to the cache before the queued files have been downloaded.
            _LocalPictureFileVerList.Save(FileUtils.LocalPicturesDir + CUrlManager.PictureFileName);
            CAppLogPrint.InfoFormat("PICTURE 本地列表长度：{0},服务器列表长度：{1},差异：{2}", _LocalPictureFileVerList.Count, _ServerFileVerList.Count, changeList.Count);
            
            //下次下载ui文件 判断是否3d
            if (ConfigData.eResSource == EResSource.Res_Ab && ConfigData.dynamicLoad)
            {
                // The UI list is checked next only for asset-bundle resources with dynamic
                // loading; otherwise downloading starts.
                StartDownloadUIList();
            }
            else
            {
                StartDownloadUnityFile();
            }
        }
    }
    #endregion

    #region UI
    /// <summary>
    /// Requests the UI list from the platform UI folder; its handler then moves on to the xracing
    /// list.
    /// </summary>
    public void StartDownloadUIList()
    {
        RecordStartTime();
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadUIListStart, "下载UI资源列表");

        state = Enum_CheckState.DOWNLOAD_UIFileList;

        uiListDownload = new DownloadFile(CUrlManager.UIFileName, ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + FileUtils.DirectorySeparatorString + FileUtils._UIDir, OnDownloadUIListFinished, false);
    }


    /// <summary>
    /// 下载UIbin完成
    /// </summary>
    public void OnDownloadUIListFinished(bool succeed, string fileName, byte[] buffer, string error)
    {
        // Same trim, compare, delete and queue steps as the picture list, for the UI folder and
        // _UINeedUpdateVerList.
        CAppLogPrint.InfoFormat("下载文件完成 {0}  状态：{1} error-- {2},",fileName, succeed.ToString(), error);
        if (succeed == false)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadUIListError, "下载UI资源列表_失败");

            DownLoadError(Enum_CheckState.DOWNLOAD_UIFileList, fileName, error);
        }
        else
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadUIListEnd, "下载UI资源列表成功");
            // 比较本地列表和服务器的列表
            _LocalUIFileVerList.Clear();
            _UINeedUpdateVerList.Clear();
            _LocalUIFileVerList.Load(FileUtils.LocalUIDir + CUrlManager.UIFileName);

            //根据目录 比较
            _LocalUIFileVerList.RemoveAll((inf) =>
            {
                string entirePath = string.Empty;
                entirePath = FileUtils.LocalDataDir + inf._path;

                if (FileUtils.IsFileExist(entirePath) == false)
                    return true;
                return false;
            });

            MemoryStream ms = new MemoryStream(buffer);
            StreamReader sr = new StreamReader(ms);

            _ServerFileVerList.Clear();
            _ServerFileVerList.Load(sr);

            sr.Close();

            /// 下载完成
            /// 比较一下 下载下来的列表
            FileVerChangeList changeList = _LocalUIFileVerList.CompareTo(_ServerFileVerList);
            foreach (FileVerChange change in changeList)
            {
                change.DeleteFile();
                _smallFile[Path.GetFileNameWithoutExtension(change.path)] = true;
                if (change.state == FileVerChange.eFileVerChgState.ADD)
                {
                    FileVerInfo fi = _ServerFileVerList.Query(change.path);

                    //如果是修改或者新增 就添加
                    _LocalUIFileVerList.Update(fi);
                    _UINeedUpdateVerList.Update(fi);
                    _AllCountLength += fi._length;
                    
                }
                else
                {
                    _LocalUIFileVerList.RemoveAsset(change.path);
                }
            }


            _LocalUIFileVerList.Save(FileUtils.LocalUIDir + CUrlManager.UIFileName);
            CAppLogPrint.InfoFormat("UI 本地列表长度：{0},服务器列表长度：{1},差异：{2}", _LocalUIFileVerList.Count, _ServerFileVerList.Count, changeList.Count);

            // The xracing list always follows the UI list.
            StartDownloadxracingList();
        }
    }
    #endregion
   
    #region xracing
    /// <summary>
    /// Requests the xracing list from the platform xracing folder.
    /// </summary>
    public void StartDownloadxracingList()
    {
        RecordStartTime();
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadxracingListStart, "下载资源依赖文件列表");

        state = Enum_CheckState.DOWNLOAD_xracingFileList;

        xracingListDownload = new DownloadFile(CUrlManager.xracingFileName, ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + FileUtils.DirectorySeparatorString + FileUtils._xracingDir, OnDownloadxracingListFinished, false);
    }


    /// <summary>
    /// 下载xracingbin完成
    /// </summary>
    public void OnDownloadxracingListFinished(bool succeed, string fileName, byte[] buffer, string error)
    {
        // Same comparison as the picture and UI lists, feeding _xracingNeedUpdateVerList;
        // afterwards the zip-bin list or the file download follows, chosen by isNetUpdate.
        CAppLogPrint.InfoFormat("下载文件完成 {0}  状态：{1} error-- {2},", fileName, succeed.ToString(), error);
        if (succeed == false)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadxracingListError, "下载资源依赖文件列表_失败");

            DownLoadError(Enum_CheckState.DOWNLOAD_xracingFileList, fileName, error);
        }
        else
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadxracingListEnd, "下载资源依赖文件列表");

            // 比较本地列表和服务器的列表
            _LocalxracingFileVerList.Clear();
            _xracingNeedUpdateVerList.Clear();
            _LocalxracingFileVerList.Load(FileUtils.LocalxracingDir + CUrlManager.xracingFileName);

            //根据目录 比较
            _LocalxracingFileVerList.RemoveAll((inf) =>
            {
                string entirePath = string.Empty;
                entirePath = FileUtils.LocalDataDir + inf._path;

                if (FileUtils.IsFileExist(entirePath) == false)
                    return true;
                return false;
            });

            MemoryStream ms = new MemoryStream(buffer);
            StreamReader sr = new StreamReader(ms);

            _ServerFileVerList.Clear();
            _ServerFileVerList.Load(sr);

            sr.Close();

            /// 下载完成
            /// 比较一下 下载下来的列表
            FileVerChangeList changeList = _LocalxracingFileVerList.CompareTo(_ServerFileVerList);
            foreach (FileVerChange change in changeList)
            {
                change.DeleteFile();
                _smallFile[Path.GetFileNameWithoutExtension(change.path)] = true;
                if (change.state == FileVerChange.eFileVerChgState.ADD)
                {
                    FileVerInfo fi = _ServerFileVerList.Query(change.path);

                    //如果是修改或者新增 就添加
                    _LocalxracingFileVerList.Update(fi);
                    _xracingNeedUpdateVerList.Update(fi);
                    _AllCountLength += fi._length;
                }
                else
                {
                    _LocalxracingFileVerList.RemoveAsset(change.path);
                }
            }


            _LocalxracingFileVerList.Save(FileUtils.LocalxracingDir + CUrlManager.xracingFileName);

            if (ConfigData.isNetUpdate)
            {
                StartDownloadZipBinList();
            }
            else
            {
                StartDownloadUnityFile();//选择全部更新时
            }
        }
    }
    #endregion

    #region 配置表

    /// <summary>
    /// With configUpdate the packaged config list is copied or compared first; otherwise the
    /// packaged archive step starts directly.
    /// </summary>
    public void StartCopyConfig()
    {
        if (ConfigData.configUpdate)
        {
            // 第一次安装的时候 cache目录没有配置列表 需要从安装目录拷贝
            CoroutineManager.StartCoroutine(StartCopyConfig_impl(CUrlManager.ConfigFileName));
        }
        else //选择不拷贝流文件夹中的资源 直接下载缓存文件夹中的资源
        {
            StartCopyABZipFiles();
        }
    }

    /// <summary>
    /// Requests the config list from the platform config folder once the packaged copy step is
    /// done.
    /// </summary>
    public void StartDownloadConfigList()
    {
        RecordStartTime();

        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadConfigListStart_28, "下载APP数据表配置文件");

        state = Enum_CheckState.DOWNLOAD_ConfigFileList;

        configListDownload = new DownloadFile(CUrlManager.ConfigFileName, ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/config", OnDownloadConfigListFinshed, false);
    }

    /// <summary>
    /// Compares the server config list with the cached one like the other lists, but without
    /// marking _smallFile, and saves the merged list before the files are downloaded.
    /// </summary>
    private void OnDownloadConfigListFinshed(bool succeed, string fileName, byte[] buffer, string error)
    {
        CAppLogPrint.InfoFormat("下载文件完成 {0}  状态：{1} error-- {2},", fileName, succeed.ToString(), error);
        if (succeed == false)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadConfigListError_30, "下载APP数据表配置文件_失败");

            DownLoadError(Enum_CheckState.DOWNLOAD_ConfigFileList, fileName, error);
        }
        else
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadConfigListEnd_29, "下载APP数据表配置文件完成");

            // 比较本地列表和服务器的列表
            _LocalConfigFileVerList.Clear();
            _ConfigNeedUpdateVerList.Clear();
            _LocalConfigFileVerList.Load(FileUtils.LocalConfigDir + CUrlManager.ConfigFileName);

            //根据目录 比较
            _LocalConfigFileVerList.RemoveAll((inf) =>
            {
                string entirePath = string.Empty;
                entirePath = FileUtils.LocalDataDir + inf._path;

                if (FileUtils.IsFileExist(entirePath) == false)
                    return true;
                return false;
            });

            MemoryStream ms = new MemoryStream(buffer);
            StreamReader sr = new StreamReader(ms);

            _ServerFileVerList.Clear();
            _ServerFileVerList.Load(sr);

            sr.Close();

            /// 下载完成
            /// 比较一下 下载下来的列表
            FileVerChangeList changeList = _LocalConfigFileVerList.CompareTo(_ServerFileVerList);
            foreach (FileVerChange change in changeList)
            {
                change.DeleteFile();
                if (change.state == FileVerChange.eFileVerChgState.ADD)
                {
                    FileVerInfo fi = _ServerFileVerList.Query(change.path);

                    //如果是修改或者新增 就添加
                    _LocalConfigFileVerList.Update(fi);
                    _ConfigNeedUpdateVerList.Update(fi);
                    _AllCountLength += fi._length;
                }
                else
                {
                    _LocalConfigFileVerList.RemoveAsset(change.path);
                }
            }


            _LocalConfigFileVerList.Save(FileUtils.LocalConfigDir + CUrlManager.ConfigFileName);
           
            // 比较完成
            // 开始下载列表内的文件
            if (ConfigData.eResSource == EResSource.Res_Res && ConfigData.pictureUpdate == false)
            {
                // Resources without asset bundles and without picture updates skip the archive
                // step: with configUpdate the config files are downloaded, otherwise the check
                // goes straight to DYNAMIC_OVER.
                if (ConfigData.configUpdate)
                {
                    StartDownloadUnityFile();
                }
                else
                {
                    state = Enum_CheckState.DYNAMIC_OVER;
                }
            }
            else
            {
                // select copy source res
                StartCopyABZipFiles();
            }
        }
    }
    #endregion

    #region AB信息列表压缩包和所有的压缩包下载
    /// <summary>
    /// Drives the fixed-archive chain: zip-bin list, then the xracing, picture and UI archives,
    /// each downloaded only when neither the archive nor a non-empty file list for it is cached. A
    /// cached archive is only queued for unpacking. After the UI archive the packaged zip-bin copy
    /// and comparison run.
    /// </summary>
    public void StartDownloadNetZip(string zipFile)
    {
        // The zip-bin list is always downloaded and the method returns at once; its handler starts
        // the xracing archive.
        if (zipFile == CUrlManager.ZipFileName)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadZipBinStart, "下载压缩包总表文件开始");

            state = Enum_CheckState.DOWNLOAD_ZipBin;
            zipBinDownload = new DownloadFile(CUrlManager.ZipFileName, ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + FileUtils.DirectorySeparatorString,
                OnDownloadBinZipFinished, false);

            return;
        }


        string fileName = string.Empty;
        string filePath = string.Empty;
        // fileName is the cached archive and filePath the file list its unpacked contents come
        // with.
        if (zipFile == CUrlManager.FileXracingZip)
        {
            fileName = FileUtils.LocalPlatformDir + CUrlManager.FileXracingZip;
            filePath = FileUtils.LocalxracingDir + CUrlManager.xracingFileName; 
        }
        else if (zipFile == CUrlManager.FilePictureZip)
        {
            fileName = FileUtils.LocalPlatformDir + CUrlManager.FilePictureZip;
            filePath = FileUtils.LocalPicturesDir + CUrlManager.PictureFileName;
        }
        else if (zipFile == CUrlManager.FileUIZip)
        {
            fileName = FileUtils.LocalPlatformDir + CUrlManager.FileUIZip;
            filePath = FileUtils.LocalUIDir + CUrlManager.UIFileName;
        }

        // A list file that exists but has no entries counts as missing.
        bool isLocalBinEmpty = false;
        if (FileUtils.IsFileExist(filePath))
        {
            FileVerInfoList _tempConfigFileVerList = new FileVerInfoList();
            _tempConfigFileVerList.Load(filePath);

            CAppLogPrint.InfoFormat("---------------_tempConfigFileVerList ... {0}, path:{1}", _tempConfigFileVerList.Count, filePath);

            if (_tempConfigFileVerList.Count == 0)
            {
                isLocalBinEmpty = true;
            }
        }


        // Download only when the archive is absent and its list is missing or empty; otherwise
        // move on to the next archive.
        if (!FileUtils.IsFileExist(fileName)
            && (!FileUtils.IsFileExist(filePath) || isLocalBinEmpty))
        {
            if (zipFile == CUrlManager.FileXracingZip)
            {
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadXracingZipStart, "下载总配置压缩文件开始");

                // Resets the byte counters and takes the total from the archive's zip-bin entry so
                // LoadZipDescription has a size; if the archive is not listed the previous total
                // stays.
                if (_zipBinFileVerList != null)
                {
                    foreach (FileVerInfo fileInfo in _zipBinFileVerList)
                    {
                        if (fileInfo._fileName.CompareTo(CUrlManager.FileXracingZip) == 0)
                        {
                            _iCurrent = 0;
                            _lCurrentLength = 0;
                            _lLastLength = 0;
                            _lSpeed = 0;
                            _fLastTime = 0;
                            _AllCountLength = fileInfo._length;
                        }
                    }
                }

                state = Enum_CheckState.DOWNLOAD_XracingZip;
                xracingZipDownload = new DownloadFile(CUrlManager.FileXracingZip, ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + FileUtils.DirectorySeparatorString,
                    OnDownloadXracingZipFinished, false);

            }
            else if (zipFile == CUrlManager.FilePictureZip)
            {
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadPictureZipStart, "下载活动公告图片压缩文件开始");

                if (_zipBinFileVerList != null)
                {
                    foreach (FileVerInfo fileInfo in _zipBinFileVerList)
                    {
                        if (fileInfo._fileName.CompareTo(CUrlManager.FilePictureZip) == 0)
                        {
                            _iCurrent = 0;
                            _lCurrentLength = 0;
                            _lLastLength = 0;
                            _lSpeed = 0;
                            _fLastTime = 0;
                            _AllCountLength = fileInfo._length;
                        }
                    }
                }

                state = Enum_CheckState.DOWNLOAD_PictureZip;
                pictureZipDownload = new DownloadFile(CUrlManager.FilePictureZip, ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + FileUtils.DirectorySeparatorString,
                    OnDownloadPictureZipFinished, false);
            }
            else if (zipFile == CUrlManager.FileUIZip)
            {
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadUIZipStart, "下载界面图片压缩文件开始");

                if (_zipBinFileVerList != null)
                {
                    foreach (FileVerInfo fileInfo in _zipBinFileVerList)
                    {
                        if (fileInfo._fileName.CompareTo(CUrlManager.FileUIZip) == 0)
                        {
                            _iCurrent = 0;
                            _lCurrentLength = 0;
                            _lLastLength = 0;
                            _lSpeed = 0;
                            _fLastTime = 0;
                            _AllCountLength = fileInfo._length;
                        }
                    }
                }

                state = Enum_CheckState.DOWNLOAD_UIZip;
                uiZipDownload = new DownloadFile(CUrlManager.FileUIZip, ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + FileUtils.DirectorySeparatorString,
                    OnDownloadUIZipFinished, false);
            }
        }
        else
        {
            if (zipFile == CUrlManager.FileXracingZip)
            {

                // A cached archive is queued for unpacking under its zip-bin path, at most once.
                if (FileUtils.IsFileExist(fileName))
                {
                    if (_zipBinFileVerList != null)
                    {
                        FileVerInfo fileInfo = _zipBinFileVerList.QueryFileName(CUrlManager.FileXracingZip);
                        string dicPath = fileInfo._path;
                        dicPath = dicPath.Substring(dicPath.IndexOf('/', 2) + 1);

                        string fullNamePath = fileInfo._path;
                        string _newfileName = Path.GetDirectoryName(fileInfo._path) + "/" + fileInfo._fileName;
                        if (!listneedUnzipres.Contains(_newfileName))
                            listneedUnzipres.Add(_newfileName);
                    }
                    else
                    {
                        CAppLogPrint.ErrorFormat("没有下载ZipBin文件...");
                    }

                } 
                // Moves on to the picture archive whether or not the xracing archive was cached.
                StartDownloadNetZip(CUrlManager.FilePictureZip);
            }
            else if (zipFile == CUrlManager.FilePictureZip)
            {
                if (FileUtils.IsFileExist(fileName))
                {
                    if (_zipBinFileVerList != null)
                    {
                        FileVerInfo fileInfo = _zipBinFileVerList.QueryFileName(CUrlManager.FilePictureZip);
                        string dicPath = fileInfo._path;
                        dicPath = dicPath.Substring(dicPath.IndexOf('/', 2) + 1);

                        string fullNamePath = fileInfo._path;
                        string _newfileName = Path.GetDirectoryName(fileInfo._path) + "/" + fileInfo._fileName;
                        if (!listneedUnzipres.Contains(_newfileName))
                            listneedUnzipres.Add(_newfileName);
                    }
                    else
                    {
                        CAppLogPrint.ErrorFormat("没有下载ZipBin文件...");
                    }
                }
                StartDownloadNetZip(CUrlManager.FileUIZip);

            }
            else if (zipFile == CUrlManager.FileUIZip)
            {
                if (FileUtils.IsFileExist(fileName))
                {
                    if (_zipBinFileVerList != null)
                    {
                        FileVerInfo fileInfo = _zipBinFileVerList.QueryFileName(CUrlManager.FileUIZip);
                        string dicPath = fileInfo._path;
                        dicPath = dicPath.Substring(dicPath.IndexOf('/', 2) + 1);

                        string fullNamePath = fileInfo._path;
                        string _newfileName = Path.GetDirectoryName(fileInfo._path) + "/" + fileInfo._fileName;
                        if (!listneedUnzipres.Contains(_newfileName))
                            listneedUnzipres.Add(_newfileName);
                    }
                    else
                    {
                        CAppLogPrint.ErrorFormat("没有下载ZipBin文件...");
                    }
                }
                // After the UI archive the chain continues with the packaged zip-bin copy and
                // comparison.
                CoroutineManager.StartCoroutine(StartCopyConfig_impl(CUrlManager.ZipFileName));
            }
        }
    }
    //-----------------------zip总的bin文件的下载相关-------------------------------
    private void OnDownloadBinZipFinished(bool succeed, string fileName, byte[] buffer, string error)
    {
        // Loads the downloaded zip-bin list into _zipBinFileVerList, which the later archive steps
        // read for paths and sizes, then starts the xracing archive.
        CAppLogPrint.InfoFormat("下载文件完成 {0}  状态：{1} error-- {2},", fileName, succeed.ToString(), error);
        if (succeed == false)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadZipBinError, "下载压缩包总表文件_失败");

            DownLoadError(Enum_CheckState.DOWNLOAD_ZipBin, fileName, error);
        }
        else
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadZipBinEnd, "下载压缩包总表文件成功");

            MemoryStream ms = new MemoryStream(buffer);
            StreamReader sr = new StreamReader(ms);

            _zipBinFileVerList.Clear();
            _zipBinFileVerList.Load(sr);
            sr.Close();

            StartDownloadNetZip(CUrlManager.FileXracingZip);
        }
    }

    /// <summary>
    /// Writes the archive into the platform cache folder, queues it for unpacking once, and moves
    /// on to the picture archive.
    /// </summary>
    private void OnDownloadXracingZipFinished(bool succeed, string fileName, byte[] buffer, string error)
    {
        CAppLogPrint.InfoFormat("下载文件完成 {0}  状态：{1} error-- {2},", fileName, succeed.ToString(), error);
        if (succeed == false)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadXracingZipError, "下载总配置压缩文件_失败");

            DownLoadError(Enum_CheckState.DOWNLOAD_XracingZip, fileName, error);
        }
        else
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadXracingZipEnd, "下载总配置压缩文件成功");

            FileUtils.CreateFile(FileUtils.LocalPlatformDir + CUrlManager.FileXracingZip, buffer);

            if (_zipBinFileVerList != null)
            {
                foreach (FileVerInfo fileInfo in _zipBinFileVerList)
                {
                    if (fileInfo._fileName.CompareTo(CUrlManager.FileXracingZip) == 0)
                    {
                        string dicPath = fileInfo._path;
                        dicPath = dicPath.Substring(dicPath.IndexOf('/', 2) + 1);

                        string fullNamePath = fileInfo._path;
                        string _newfileName = Path.GetDirectoryName(fileInfo._path) + "/" + fileInfo._fileName;
                        if (!listneedUnzipres.Contains(_newfileName))
                            listneedUnzipres.Add(_newfileName);
                        break;
                    }
                }

                StartDownloadNetZip(CUrlManager.FilePictureZip);
            }
            else
            {
                CAppLogPrint.ErrorFormat("没有下载ZipBin文件...");
            }

        }
    }

    /// <summary>
    /// Same as the xracing handler for the picture archive, then moves on to the UI archive.
    /// </summary>
    private void OnDownloadPictureZipFinished(bool succeed, string fileName, byte[] buffer, string error)
    {
        CAppLogPrint.InfoFormat("下载文件完成 {0}  状态：{1} error-- {2},", fileName, succeed.ToString(), error);
        if (succeed == false)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadPictureZipError, "下载公告活动图片压缩文件_失败");

            DownLoadError(Enum_CheckState.DOWNLOAD_PictureZip, fileName, error);
        }
        else
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadPictureZipEnd, "下载公告活动图片压缩文件成功");

            FileUtils.CreateFile(FileUtils.LocalPlatformDir + CUrlManager.FilePictureZip, buffer);
            if (_zipBinFileVerList != null)
            {
                foreach (FileVerInfo fileInfo in _zipBinFileVerList)
                {
                    if (fileInfo._fileName.CompareTo(CUrlManager.FilePictureZip) == 0)
                    {
                        string dicPath = fileInfo._path;
                        dicPath = dicPath.Substring(dicPath.IndexOf('/', 2) + 1);

                        string fullNamePath = fileInfo._path;
                        string _newfileName = Path.GetDirectoryName(fileInfo._path) + "/" + fileInfo._fileName;
                        if (!listneedUnzipres.Contains(_newfileName))
                            listneedUnzipres.Add(_newfileName);
                        break;
                    }
                }

                StartDownloadNetZip(CUrlManager.FileUIZip);
            }
            else
            {
                CAppLogPrint.ErrorFormat("没有下载ZipBin文件...");
            }
        }
    }

    /// <summary>
    /// Same for the UI archive; it then calls StartDownloadNetZip for the UI archive again, which
    /// now finds it cached, queues nothing new and goes on to the zip-bin copy step.
    /// </summary>
    private void OnDownloadUIZipFinished(bool succeed, string fileName, byte[] buffer, string error)
    {
        CAppLogPrint.InfoFormat("下载文件完成 {0}  状态：{1} error-- {2},", fileName, succeed.ToString(), error);
        if (succeed == false)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadUIZipError, "下载界面图片压缩文件_失败");

            DownLoadError(Enum_CheckState.DOWNLOAD_UIZip, fileName, error);
        }
        else
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadUIZipEnd, "下载界面图片压缩文件成功");

            FileUtils.CreateFile(FileUtils.LocalPlatformDir + CUrlManager.FileUIZip, buffer);
            if (_zipBinFileVerList != null)
            {
                foreach (FileVerInfo fileInfo in _zipBinFileVerList)
                {
                    if (fileInfo._fileName.CompareTo(CUrlManager.FileUIZip) == 0)
                    {
                        string dicPath = fileInfo._path;
                        dicPath = dicPath.Substring(dicPath.IndexOf('/', 2) + 1);

                        string fullNamePath = fileInfo._path;
                        string _newfileName = Path.GetDirectoryName(fileInfo._path) + "/" + fileInfo._fileName;
                        if (!listneedUnzipres.Contains(_newfileName))
                            listneedUnzipres.Add(_newfileName);
                        break;
                    }
                }

                StartDownloadNetZip(CUrlManager.FileUIZip);
            }
            else
            {
                CAppLogPrint.ErrorFormat("没有下载ZipBin文件...");
            }
        }
    }
    /// <summary>
    /// 开始解压缓存目录下的压缩包
    /// </summary>
    /// <param name="cachePath"></param>
    private void StartDecompressCacheZip(string cachePath)
    {
        // Unpacks one cached archive; OnCacheZipDecompressed routes on the archive's name to the
        // next archive of the chain.
        state = Enum_CheckState.INSTALL_UNZIP;

        file_7z = new Un7zFile(cachePath, string.Empty, OnCacheZipDecompressed, false, true, true);
    }
    /// <summary>
    /// 解压缓存目录下的压缩包回调
    /// </summary>
    /// <param name="succeed"></param>
    /// <param name="fileName"></param>
    /// <param name="buffer"></param>
    /// <param name="error"></param>
    private void OnCacheZipDecompressed(bool succeed, string fileName, byte[] buffer, string error)
    {
        // A failed unpack is only logged; the archive file is deleted and the chain goes on either
        // way.
        if (succeed == false)
        {
            CAppLogPrint.ErrorFormat("{0}解压发生未知错误:{1}", fileName, error);
        }

        _AllCountLength = 0;
        FileUtils.DeleteFile(FileUtils.LocalDataDir + fileName);
        // The finished name is compared with platform folder, separator and archive name, so the
        // chain continues only when Un7zFile reports it in that form.
        if (fileName == (ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + FileUtils.DirectorySeparatorString + CUrlManager.FileXracingZip))
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DecompressionXracingZipEnd, "解压总配置压缩文件结束");

            StartDownloadNetZip(CUrlManager.FilePictureZip);
        }
        else if (fileName == (ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + FileUtils.DirectorySeparatorString + CUrlManager.FilePictureZip))
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DecompressionPictureZipEnd, "解压活动公告图片压缩文件结束");

            StartDownloadNetZip(CUrlManager.FileUIZip);
        }
        else if (fileName == (ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + FileUtils.DirectorySeparatorString + CUrlManager.FileUIZip))
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DecompressionUIZipEnd, "解压界面图片压缩文件结束");

            StartDownloadNetZip(CUrlManager.FileUIZip);
        }
       
    }


    //------------新的zip下载相关api方法-----------
    public void StartDownloadNetZipAll()
    {
        // Full-network path: fetch the zip-bin list, decide per archive whether to download and
        // unpack or only unpack, download one archive at a time, then unpack them all.
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadZipBinStart, "下载压缩包总表文件开始");

        state = Enum_CheckState.DOWNLOAD_ZipBin;
        zipBinDownload = new DownloadFile(CUrlManager.ZipFileName, ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + FileUtils.DirectorySeparatorString,
            OnDownloadAllBinZipFinished, false);
    }

    /// <summary>
    /// Replaces _zipBinFileVerList with the downloaded list and works out the download and unpack
    /// queues from it.
    /// </summary>
    private void OnDownloadAllBinZipFinished(bool succeed, string fileName, byte[] buffer, string error)
    {
        CAppLogPrint.InfoFormat("下载文件完成 {0}  状态：{1} error-- {2},", fileName, succeed.ToString(), error);
        if (succeed == false)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadZipBinError, "下载压缩包总表文件_失败");

            DownLoadError(Enum_CheckState.DOWNLOAD_ZipBin, fileName, error);
        }
        else
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadZipBinEnd, "下载压缩包总表文件成功");

            MemoryStream ms = new MemoryStream(buffer);
            StreamReader sr = new StreamReader(ms);

            _zipBinFileVerList.Clear();
            _zipBinFileVerList.Load(sr);
            sr.Close();

            FindNeedDownloadAndUnzipList();
        }
    }

    /// <summary>
    /// For each archive in the zip-bin list it derives the file list its contents come with and the
    /// archive's own cache path. A cached archive is only unpacked; an archive whose list is
    /// missing or empty is downloaded and unpacked and its size added; an archive with a non-empty
    /// list is skipped.
    /// </summary>
    public void FindNeedDownloadAndUnzipList()
    {
        // Adding the same list path twice throws from Dictionary.Add, so zip-bin entries must map
        // to distinct lists.
        Dictionary<string, long> _tempfileList = new Dictionary<string, long>();
        _AllCountLength = 0;
        foreach (FileVerInfo fileInfo in _zipBinFileVerList)
        {
            string binFileName = Path.GetFileNameWithoutExtension(fileInfo._fileName) + CUrlManager.FileListFileName__Suffix;
              
            // The list lives in a folder named after the archive: for archive a.7z in directory d
            // it is d/a/a followed by the list suffix, and the platform folder prefix is cut off
            // afterwards.
            string dicPath = Path.GetDirectoryName(fileInfo._path) + "/" + Path.GetFileNameWithoutExtension(fileInfo._fileName) + "/" + binFileName;

             dicPath = dicPath.Replace(ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/", string.Empty);

            // Every archive is added to dicZipList here; ZipFinshed clears it again.
            dicZipList.Add(dicPath);
            _tempfileList.Add(dicPath, fileInfo._length);

            string dataFileBinFilePath = FileUtils.LocalDataDir + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/" + dicPath;
            string datafileRelativePath = Path.GetDirectoryName(fileInfo._path);
            datafileRelativePath = datafileRelativePath.Replace("/" + ABHelp.GetPlatformFolderForAssetBundles(Application.platform), string.Empty);

            string dataFilePath = FileUtils.LocalDataDir + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/" + datafileRelativePath + "/" + fileInfo._fileName;

            string fileName7zPath = ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/" + dicPath;
            fileName7zPath = Path.GetDirectoryName(fileName7zPath) + CUrlManager.FileName7z__Suffix;

            if (FileUtils.IsFileExist(dataFilePath))
            {
                // An archive still in the cache has not been unpacked, since every unpack handler
                // deletes its archive, so it is only queued for unpacking.
                listneedUnzipres.Add(fileName7zPath);
                continue;
            }

            if (!FileUtils.IsFileExist(dataFileBinFilePath))
            {
                // Bytes of archives to download accumulate in _AllCountLength for the mobile-data
                // prompt and the progress text.
                loadFileVerList.Add(fileName7zPath);
                _AllCountLength += fileInfo._length;
                listneedUnzipres.Add(fileName7zPath);
                continue;
            }

            FileVerInfoList _tempConfigFileVerList = new FileVerInfoList();
            _tempConfigFileVerList.Load(dataFileBinFilePath);

            // An empty list is handled like a missing one.
            if (_tempConfigFileVerList.Count == 0)
            {
                loadFileVerList.Add(fileName7zPath);
                _AllCountLength += fileInfo._length;
                listneedUnzipres.Add(fileName7zPath);
            }

        }

        // StartDownloadZipFile may ask before downloading over mobile data.
        StartDownloadZipFile();
    }

    public void StartDownloadZipFile()
    {
        // Runs when the user agrees or no prompt is needed: resets the byte counters, keeps the
        // total, switches to DOWNLOAD_RESOURCE_ZIP and starts the queue.
        Action okCallback = () =>
        {
            RecordStartTime();
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadStart_34, "开始下载全部差异文件");

            _iCurrent = 0;
            _lCurrentLength = 0;
            _lLastLength = 0;
            _lSpeed = 0;
            _fLastTime = 0;

            state = Enum_CheckState.DOWNLOAD_RESOURCE_ZIP;

            UpdateDownloadZipFiles();
            return;
        };

        // Declining the download quits the application.
        Action cancelCallback = () =>
        {
            Application.Quit();
            return;
        };


        // The threshold in megabytes comes from the constant table and is 20 when unset or not
        // positive; with 20, a 25 MB download off wifi opens a dialog showing 25.00.
        int threshold = TableInit.ConstantData.GetIntConstantById(EConstant_ID.WLAN_DOWNLOAD_SIZE);
        if (threshold <= 0)
        {
            threshold = 20;
        }
        if (_AllCountLength > ((long)threshold * 1024 * 1024))
        {
            if (Singleton<PlatformManager>.Instance.platform.IsWifiConnect() == false)
            {
                float mbSize = (float)_AllCountLength / 1024f / 1024f;
                //非wifi下 询问是否去下载
                UIPublicManager.OpenDialogOKAndCancel(okCallback, cancelCallback, EDialog2.Normal, string.Empty,
                                                 Language.ValueForKey("WarnText_WIFI_DOWNLoad_DESC", mbSize.ToString("0.00")));
            }
            else
            {
                okCallback();
            }
        }
        else
        {
            okCallback();
        }
    }

    /// <summary>
    /// 下载完最新的一个文件之后
    /// 继续下载下一个文件
    /// </summary>
    public void UpdateDownloadZipFiles()
    {

        // Both queues empty means every archive has arrived, or nothing had to be downloaded, so
        // unpacking starts.
        if (loadFileVerList.Count <= 0 && downloadList.Count <= 0)
        {
            ZipFinshed(true);
            return;
        }
        lock (downloadList)
        {
            // 同时只下载1个文件
            while (downloadList.Count < 1)
            {
                // Archives download one at a time and each completion calls back here for the next
                // one. Keys of downloadList are the queued relative paths, which the completion
                // handler uses to find the entry.
                lock (loadFileVerList)
                {
                    if (loadFileVerList.Count > 0)
                    {
                        string relativeFile = loadFileVerList[0];
                        loadFileVerList.RemoveAt(0);

                        if (state == Enum_CheckState.DOWNLOAD_RESOURCE_ZIP)
                        {
                            downloadList.Add(relativeFile, new DownloadFile(relativeFile, string.Empty, OnDownloadZipFileFinshed, true));
                        }
                        else
                        {
                            downloadList.Add(relativeFile, new DownloadFile(relativeFile, string.Empty, OnDownloadZipFileFinshed, true));
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// On failure the state becomes DOWNLOAD_FAIL with a retry dialog and the archive goes back to
    /// the front of the queue, so RerChongShi_UpdateDownloadZIP restarts with it.
    /// </summary>
    public void OnDownloadZipFileFinshed(bool succeed, string fileName, byte[] buffer, string error)
    {
        if (succeed == false)
        {
            // 通知服务器下载失败需要更新
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadError_36, "OnDownloadUnityFileFinshed");
            CAppLogPrint.ErrorFormat("|||||| file----{0}, error----{1}", fileName, error);
            if (state == Enum_CheckState.DOWNLOAD_RESOURCE_ZIP)
            {
                DownLoadError(Enum_CheckState.DOWNLOAD_RESOURCE_ZIP, fileName, error);
            }
            lock (downloadList)
            {
                lock (loadFileVerList)
                {
                    downloadList.Remove(fileName);
                    loadFileVerList.Insert(0, fileName);
                }
            }
            return;
        }
        lock (downloadList)
        {
            // Looked up by the name the download reports, which must equal the queued relative
            // path; the finished handle is destroyed before its entry is removed.
            DownloadFile df = downloadList[fileName];
            if (df != null)
            {
                df.Destroy();
                df = null;
            }
            downloadList.Remove(fileName);
        }
        _iCurrent++;

        if (buffer != null)
        {
            // Finished bytes feed the progress that LoadFilesDescription shows.
            _lCurrentLength += buffer.LongLength;
            buffer = null;
        }
        // On iPhone a full garbage collection runs after every finished archive.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            System.GC.Collect();
            CAppLogPrint.InfoFormat("-----------> 调用 GC Collect...");
        }
        // 下载下一个文件
        UpdateDownloadZipFiles();
    }

    /// <summary>
    /// 压缩包下载完成后调用
    /// </summary>
    /// <param name="bCheck"></param>
    private void ZipFinshed(bool bCheck)
    {
        // Saves the zip-bin list to the cache, where CompareLocalAndCacheZipBinFile reads it on a
        // later run, then clears the download queues.
        if (_zipBinFileVerList != null && _zipBinFileVerList.Count > 0)
        {
            _zipBinFileVerList.Save(FileUtils.LocalPlatformDir + CUrlManager.ZipFileName);
        }
        dicZipList.Clear();
        loadFileVerList.Clear();



        // Unpacking happens only with res7z; _AllCountLength becomes the archive count and
        // _lCurrentLength counts finished archives for update().
        if (listneedUnzipres.Count > 0 && ConfigData.res7z)
        {
            __fStart = Utils.GetRealTimeSceneStartup();
            CAppLogPrint.InfoFormat("LoadAssetSync  ZipFinshed:{0}", __fStart);
            _lCurrentLength = 0;
            _AllCountLength = listneedUnzipres.Count;

            CAppLogPrint.InfoFormat("__________________________________un7z begin");
            if (stopWatch != null)
            {
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
                CAppLogPrint.InfoFormat("___________________________________{0},{1}", stopWatch.Elapsed.ToString(), stackTrace.ToString());
                stopWatch = null;
            }
            stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();

            RecordStartTime();

            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DecompressionStart_37, "Finshed");

            DecompressionZip();
        }
        else
        {
            AfterDownloadUnzipZipFiles();
        }
    }

    /// <summary>
    /// 解压压缩包
    /// </summary>
    private void DecompressionZip()
    {
        // Always unpacks the first queued archive; OnUnzipFileFinshed removes the finished name
        // and calls back here until the queue is empty.
        state = Enum_CheckState.INSTALL_UNZIP;

        string fileName = listneedUnzipres[0];
        CAppLogPrint.InfoFormat("DecompressionZip ---- {0}", fileName);
        file_7z = new Un7zFile(listneedUnzipres[0], string.Empty, OnUnzipFileFinshed, false, true, true);

    }

    /// <summary>
    /// 解压完成之后回调
    /// </summary>
    /// <param name="succeed"></param>
    /// <param name="fileName"></param>
    /// <param name="buffer"></param>
    /// <param name="error"></param>
    private void OnUnzipFileFinshed(bool succeed, string fileName, byte[] buffer, string error)
    {
        // A failure is recorded but does not stop the chain; the archive is deleted either way.
        if (succeed == false)
        {
            // 通知服务器解压失败
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DecompressionError_39, "OnUn7zFileFinshed");
        }

        FileUtils.DeleteFile(FileUtils.LocalDataDir + fileName);
        // Removal uses the reported name, which must match the queued entry, or the same archive
        // would be started again.
        listneedUnzipres.Remove(fileName);
        _lCurrentLength ++;

        if(listneedUnzipres.Count > 0)
            DecompressionZip();
        else
        {
            if (stopWatch != null)
            {
                stopWatch.Stop();
                CAppLogPrint.InfoFormat("______________________________________DeCompress takes time:" + stopWatch.Elapsed.TotalSeconds.ToString());
                stopWatch = null;
            }
            // finished
            AfterDownloadUnzipZipFiles();
        }
    }

    /// <summary>
    /// Clears the total and moves on to the picture step, which with isNetUpdate continues at the
    /// zip-bin list and the per-archive file-list check.
    /// </summary>
    public void AfterDownloadUnzipZipFiles()
    {
        float endtime = Utils.GetRealTimeSceneStartup();
        CAppLogPrint.InfoFormat("LoadAssetSync UnzipZipFinshed: dif: {0}", (endtime - __fStart));
        _AllCountLength = 0;
        CheckCarABZipFile();
    }

    #endregion
    #region 压缩分包表
        /// <summary>
        /// Fetches the zip-bin list again for the per-archive list check; no state is set here, so
        /// update() keeps showing the previous step.
        /// </summary>
        public void StartDownloadZipBinList()
        {
            StatisticsAnalysisManager.getInstance().DownloadZipBin();

            zipBinDownload = new DownloadFile(CUrlManager.ZipFileName, ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + FileUtils.DirectorySeparatorString, OnDownloadZipBinFileFinished, false);
        }

        /// <summary>
        /// Builds dicZipList from every archive in the list, then fetches the server's checksum
        /// list of file lists to add any list that changed.
        /// </summary>
        private void OnDownloadZipBinFileFinished(bool succeed, string fileName, byte[] buffer, string error)
        {
            CAppLogPrint.InfoFormat("下载文件完成 {0}  状态：{1} error-- {2},", fileName, succeed.ToString(), error);
            if (succeed == false)
            {
                DownLoadError(Enum_CheckState.DOWNLOAD_ZipBin, fileName, error);
            }
            else
            {
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadZipBinEnd, "下载压缩包总表文件成功");

                MemoryStream ms = new MemoryStream(buffer);
                StreamReader sr = new StreamReader(ms);

                _zipBinFileVerList.Clear();
                _zipBinFileVerList.Load(sr);
                sr.Close();
                dicZipList.Clear();
                
                foreach (FileVerInfo fileInfo in _zipBinFileVerList)
                {
                    string binFileName = Path.GetFileNameWithoutExtension(fileInfo._fileName) + CUrlManager.FileListFileName__Suffix;

                    string dicPath = Path.GetDirectoryName(fileInfo._path) + "/" + Path.GetFileNameWithoutExtension(fileInfo._fileName) + "/" + binFileName; 

                    dicPath = dicPath.Replace(ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/", string.Empty);
                    dicZipList.Add(dicPath);
                }
                DownBinVersionFile();
            }
        }
        /// <summary>
        /// The handle is not kept in a field, so only its callback continues the flow.
        /// </summary>
        private void DownBinVersionFile()
        {
            CAppLogPrint.InfoFormat("开始下载Bin文件的md5列表文件 {0}", CUrlManager.BinVersionFileName);
            DownloadFile  _binDownload = new DownloadFile(CUrlManager.BinVersionFileName, ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + FileUtils.DirectorySeparatorString, OnDownloadBinVersionFileFinished, false);
        }
        /// <summary>
        /// On success the cached checksum list is compared with the server's and every added or
        /// changed list path is appended to dicZipList once. On failure the comparison is skipped
        /// and the lists from the zip-bin are checked anyway.
        /// </summary>
        private void OnDownloadBinVersionFileFinished(bool succeed, string fileName, byte[] buffer, string error)
        {
            if (succeed == true)
            {
                CAppLogPrint.InfoFormat("下载Bin文件的md5列表文件完成{0}", CUrlManager.BinVersionFileName);

                string binpath = FileUtils.LocalPlatformDir + CUrlManager.BinVersionFileName;

                MemoryStream ms = new MemoryStream(buffer);
                StreamReader sr = new StreamReader(ms);
                _ServerBinVersionList.Clear();
                _ServerBinVersionList.Load(sr);
                sr.Close();
                ms.Close();

                _binVersionList.Clear();

                if (FileUtils.IsFileExist(binpath))
                {
                    // A read error on the cached copy is logged and the comparison goes on with
                    // whatever was loaded.
                    try
                    {
                        /// 本地的
                        buffer = FileUtils.ReadFileToBytes(binpath);
                        ms = new MemoryStream(buffer);
                        sr = new StreamReader(ms);
                        _binVersionList.Load(sr);
                        sr.Close();
                        ms.Close();
                    }
                    catch (Exception ex)
                    {
                        CAppLogPrint.InfoFormat("对比文件时报错 " + ex.ToString());
                    }
                }

                FileVerChangeList changeList = _binVersionList.CompareTo(_ServerBinVersionList);
                foreach (FileVerChange change in changeList)
                {
                    if (change.state == FileVerChange.eFileVerChgState.ADD)
                    {
                        if (!dicZipList.Contains(change.path))
                        {
                            dicZipList.Add(change.path);
                            CAppLogPrint.InfoFormat("要更新的文件:{0}", change.path);
                        }
                    }
                }
            }
            CheckCarZipFileList();
        }
    /// <summary>
    /// Starts with the first list in dicZipList; with none, downloading begins at once.
    /// </summary>
    public void CheckCarZipFileList()
    {
        if (dicZipList.Count > 0)
        {
            CAppLogPrint.InfoFormat("开始下载 bin文件{0}", dicZipList[0]);
            RecordStartTime();
            totalNeedCheckZipCount = dicZipList.Count;

            CheckCacheCarBin(dicZipList[0]);

        }
        else
        {
            StartDownloadUnityFile();
        }
    }

    /// <summary>
    /// Handles one per-archive list: a cached copy is verified through CheckFile before comparison,
    /// and without a cached copy the comparison starts from the current local list.
    /// </summary>
    public void CheckCacheCarBin(string filelistName)
    {
        _wangFileList = filelistName;
        //zip 的控制打包---------
        _wangFileList = ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/" + _wangFileList;
        if (FileUtils.IsFileExist(FileUtils.LocalDataDir + _wangFileList))
        {
            _LocalFileVerList.Clear();
            _LocalFileVerList.Load(FileUtils.LocalDataDir + _wangFileList);
            _filecc = new CheckFile(_LocalFileVerList, CheckCacheCarBinCallback);
        }
        else
        {
            CheckCacheCarBinCallback(true, _LocalFileVerList, string.Empty);
        }
    }

    /// <summary>
    /// Replaces the local list with the verified result, destroys the verifier and any earlier list
    /// download, and requests the server copy of the same list.
    /// </summary>
    public void CheckCacheCarBinCallback(bool succeed, FileVerInfoList fileList, string error)
    {
        // When the check reports failure, the flow ends here with an error log.
        if (succeed == false)
        {
            CAppLogPrint.ErrorFormat("CheckCacheCarBinCallback is error");
            return;
        }

        _LocalFileVerList.Clear();
        _LocalFileVerList.AddRange(fileList);

        if (_filecc != null)
        {
            _filecc.Destroy();
            _filecc = null;
        }
        if (fileListDownload != null)
        {
            fileListDownload.Destroy();
            fileListDownload = null;
        }

        StartDownloadCarBinList();
    }
    /// <summary>
    /// Sets CHECK_ZipFileList so update() shows checked lists against totalNeedCheckZipCount while
    /// the server list downloads.
    /// </summary>
    public void StartDownloadCarBinList()
    {
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CheckZipBinStart_54, "StartDownloadFileList");

        state = Enum_CheckState.CHECK_ZipFileList;

        fileListDownload = new DownloadFile(_wangFileList, string.Empty, OnDownloadCarBinListFinshed, false);
    }

    /// <summary>
    /// Compares one server file list with the local one: every difference deletes the cached file
    /// and marks _smallFile; added or changed files are queued in loadFileVerList with their bytes
    /// added to _AllCountLength, removed ones leave the local list.
    /// </summary>
    public void OnDownloadCarBinListFinshed(bool succeed, string fileName, byte[] buffer, string error)
    {
        if (succeed == false)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CheckZipBinError_56, "OnDownloadFileListFinshed");

            DownLoadError(Enum_CheckState.CHECK_ZipFileList, fileName, error);
        }
        else
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CheckZipBinEnd_55, "OnDownloadFileListFinshed");

            /// 下载完成
            /// 比较一下 下载下来的列表
            MemoryStream ms = new MemoryStream(buffer);
            StreamReader sr = new StreamReader(ms);

            _ServerFileVerList.Clear();
            _ServerFileVerList.Load(sr);
            sr.Close();

            FileVerChangeList changeList = _LocalFileVerList.CompareTo(_ServerFileVerList);

            foreach (FileVerChange change in changeList)
            {
                change.DeleteFile();
                _smallFile[Path.GetFileNameWithoutExtension(change.path)] = true;

                //如果是修改或者新增 就添加
                if (change.state == FileVerChange.eFileVerChgState.ADD)
                {
                    loadFileVerList.Add(change.path);

                    FileVerInfo fi = _ServerFileVerList.Query(change.path);
                    _LocalFileVerList.Update(fi);
                    _AllCountLength += fi._length;
                }
                else
                {
                    _LocalFileVerList.RemoveAsset(change.path);
                }
            }

            // The server list is saved as the cached copy right away, before the queued files are
            // downloaded.
            _ServerFileVerList.Save(FileUtils.LocalDataDir + _wangFileList);

            // 是否下载7z或者zip文件
            if (ConfigData.res7z)
            {
                // The reported name is made relative again so it matches the dicZipList entry;
                // without a match the entry would stay and the same list would be checked again.
                fileName = fileName.Replace(ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/", string.Empty);

                //缓存操作
                FileVerInfoList _cccFileVerList = new FileVerInfoList();
                foreach (FileVerInfo node in _LocalFileVerList)         //不能return ，释放资源
                {
                    _cccFileVerList.Add(node);
                }
                // A copy of the merged list is kept per cache path so deleteAndSave can save it
                // and prune its folder after downloading; a repeated path throws from
                // Dictionary.Add.
                _carBinFileVerLstDic.Add(FileUtils.LocalDataDir + _wangFileList, _cccFileVerList);

                dicZipList.Remove(fileName);
                if (dicZipList.Count > 0)
                {
                    CheckCacheCarBin(dicZipList[0]);
                }
                else
                {
                    // After the last list, the server checksum list is saved as the cached copy
                    // and downloading starts.
                    _ServerBinVersionList.Save(FileUtils.LocalPlatformDir + CUrlManager.BinVersionFileName);
                    StartDownloadUnityFile();
                }
            }
            else
            {
                _LocalFileVerList.Save(FileUtils.LocalDataDir + _wangFileList);
                CAppLogPrint.InfoFormat("loadFileVerList -- {0} ---- _ServerFileVerList -- {1} ------- _LocalFileVerList -- {2}",
                    loadFileVerList.Count, _ServerFileVerList.Count, _LocalFileVerList.Count);

                // Without res7z the check ends in DOWNLOAD_CHECKFINISH and nothing here starts
                // downloading.
                state = Enum_CheckState.DOWNLOAD_CHECKFINISH;
            }
        }
    }
    /// <summary>
    /// On iPhone the copy waits in WaitUntilIOSCallback until the platform reports free space;
    /// update() calls back here each frame until then.
    /// </summary>
    public void StartCopyABZipFiles()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer && !Client.IOSSpaceCallback)
        {
            state = Enum_CheckState.WaitUntilIOSCallback;
        }
        else
        {
            StartCopyZipFiles();
        }
    }

    /// <summary>
    /// With isNetUpdate, a package that holds every archive is copied and unpacked, otherwise
    /// everything is downloaded; without isNetUpdate the picture step follows directly.
    /// </summary>
    public void StartCopyZipFiles()
    {
        if (ConfigData.isNetUpdate)
        {
            if (CanCopyAndUnzipStreamingFolder())
            {
                CAppLogPrint.InfoFormat("如果流文件夹下有zipbin文件并且zip资源完整，直接走拷贝解压本地的流程");
                CoroutineManager.StartCoroutine(StartCopyConfig_impl(CUrlManager.ZipFileName));
            }
            else
            {
                CAppLogPrint.InfoFormat("这个是新的全部从网络下载解压的");
                StartDownloadNetZipAll();
            }
        }
        else
        {
            CheckCarABZipFile();
        }
    }
    /// <summary>
    /// 本地和缓存对比_zip
    /// 
    /// </summary>
    private void CompareLocalAndCacheZipBinFile()
    {
        // Decides what to copy from the package: archives that differ between the cached and
        // packaged zip-bin lists, or, when none differ, archives with neither a cached copy nor a
        // non-empty file list. Those are copied and unpacked, a cached archive is only unpacked,
        // and with nothing to do CheckZipBinFile takes over.
        StatisticsAnalysisManager.getInstance().CompareCopyLocalFile();

        string zipSavePath = FileUtils.LocalPlatformDir + CUrlManager.ZipFileName;
        _cacheZipBinFileVerList.Load(zipSavePath);

        string streamingZipBinFilePath = Resource.ResourceManager.GetStreamingAssetsRoot() + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/" + CUrlManager.ZipFileName;

        byte[] zipBinBytes = Resource.ResourceManager.GetStreamingAssets_FileBytes(streamingZipBinFilePath);
        if (zipBinBytes == null)
        {
            CAppLogPrint.ErrorFormat("---------> 加载本地zipbin列表内容为空...");
        }
        else
        {
            MemoryStream ms = new MemoryStream(zipBinBytes);
            StreamReader sr = new StreamReader(ms);

            _zipBinFileVerList.Clear();
            differenceFileList.Clear();
            _zipBinFileVerList.Load(sr);
            sr.Close();
            // ADD here means an archive that is new or changed in the package compared with the
            // cache.
            FileVerChangeList changeList = _cacheZipBinFileVerList.CompareTo(_zipBinFileVerList);

            List<string> binMd5List = new List<string>();

            foreach (FileVerChange change in changeList)
            {
                if (change.state == FileVerChange.eFileVerChgState.ADD)
                {
                    FileVerInfo fi = _zipBinFileVerList.Query(change.path);

                    string dicPath = fi._path;
                    // Keeps the path after its second slash, relative to the platform folder:
                    // /abc/x/y.7z becomes x/y.7z, which is both the copy source under the packaged
                    // platform folder and the target under LocalPlatformDir.
                    dicPath = dicPath.Substring(dicPath.IndexOf('/', 2) + 1);

                    string fullNamePath = fi._path;
                    string fileName = Path.GetDirectoryName(fi._path) + "/" + fi._fileName;
                    listneedUnzipres.Add(fileName);
                    binMd5List.Add(dicPath);
                    continue;
                }
            }

            if (binMd5List.Count > 0)
            {
                // The zip-bin list goes first, so the copy writes it to the cache before any
                // archive; differenceCount includes it.
                differenceFileList.Add(CUrlManager.ZipFileName);
                differenceFileList.AddRange(binMd5List);
                differenceCount = differenceFileList.Count;
                curDiffCount = differenceCount;
                string localDicPath = string.Empty;
                localDicPath = Resource.ResourceManager.GetStreamingAssetsRoot() + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/";
                CAppLogPrint.InfoFormat("-----------> 差异列表长度：{0} localDicPath: {1}", differenceFileList.Count, localDicPath);

                CoroutineManager.StartCoroutine(CopyingZipFiles(localDicPath + differenceFileList[0], FileUtils.LocalPlatformDir, CUrlManager.ZipFileName, differenceFileList[0]));
            }
            else
            {
                foreach (FileVerInfo fi in _zipBinFileVerList)
                {
                    // An archive path maps to its list by replacing the 7z suffix with a separator
                    // and naming the list after the archive: d/a plus the suffix gives d/a/
                    // followed by a and the list suffix.
                    string _uncompressDic = FileUtils.LocalDataDir + fi._path;
                    string _binpath = _uncompressDic.Replace(CUrlManager.FileName7z__Suffix, FileUtils.DirectorySeparatorString) + fi._fileName.Replace(CUrlManager.FileName7z__Suffix, CUrlManager.FileListFileName__Suffix);
                    CAppLogPrint.InfoFormat("压缩包路径：{0}, 压缩包对应的bin路径:{1}", _uncompressDic, _binpath);
                    if (!FileUtils.IsFileExist(_uncompressDic) && !FileUtils.IsFileExist(_binpath))
                    {
                        string dicPath = fi._path;
                        dicPath = dicPath.Substring(dicPath.IndexOf('/', 2) + 1);

                        string fileName = Path.GetDirectoryName(fi._path) + "/" + fi._fileName;

                        listneedUnzipres.Add(fileName);
                        binMd5List.Add(dicPath);
                    }
                    else
                    {
                        if (FileUtils.IsFileExist(_uncompressDic))
                        {
                            string fileName = Path.GetDirectoryName(fi._path) + "/" + fi._fileName;

                            listneedUnzipres.Add(fileName);
                        }
                        else if (FileUtils.IsFileExist(_binpath))
                        {
                            // A list that exists but has no entries is treated like a missing one,
                            // so the archive is copied and unpacked again.
                            FileVerInfoList binUnCompressFiles = new FileVerInfoList();
                            binUnCompressFiles.Load(_binpath);
                            if (binUnCompressFiles.Count == 0)
                            {
                                string dicPath = fi._path;
                                dicPath = dicPath.Substring(dicPath.IndexOf('/', 2) + 1);

                                string fileName = Path.GetDirectoryName(fi._path) + "/" + fi._fileName;
                                listneedUnzipres.Add(fileName);
                                binMd5List.Add(dicPath);
                            }
                        }  
                    }
                }
                if(binMd5List.Count > 0)
                {
                    differenceFileList.Add(CUrlManager.ZipFileName);
                    differenceFileList.AddRange(binMd5List);
                    differenceCount = differenceFileList.Count;
                    curDiffCount = differenceCount;
                    string localDicPath = string.Empty;
                    localDicPath = Resource.ResourceManager.GetStreamingAssetsRoot() + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/";
                    CAppLogPrint.InfoFormat("-----------> 差异列表长度：{0} localDicPath: {1}", differenceFileList.Count, localDicPath);

                    CoroutineManager.StartCoroutine(CopyingZipFiles(localDicPath + differenceFileList[0], FileUtils.LocalPlatformDir, CUrlManager.ZipFileName, differenceFileList[0]));
                }
                else
                {
                    CheckZipBinFile();
                }
            }
        }
    }

    /// <summary>
    /// Coroutine that starts the packaged zip-bin copy when given the zip-bin path; any other file
    /// name does nothing.
    /// </summary>
    private IEnumerator CopyLocalZipBinFile(string binFilePath)
    {
        string strFileName = Path.GetFileName(binFilePath);

        if (strFileName.CompareTo(CUrlManager.ZipFileName) == 0)
        {
            state = Enum_CheckState.LOAD_LOCALZIP;
            string cacheDicPath = FileUtils.LocalPlatformDir;
            CAppLogPrint.InfoFormat("------> binFilePath :{0}, cacheDicPath:{1}, strFileName:{2}", binFilePath, cacheDicPath, strFileName);
            yield return CopyLocalZipBin(binFilePath, cacheDicPath, strFileName);
        }
    }

    /// <summary>
    /// Queues packaged archives for copying and unpacking, skipping entries without a path; with
    /// Res_Res and pictureUpdate only picture.7z is taken, and on iPhone and the macOS editor the
    /// xracing, ui and picture archives are left out. The zip-bin list leads the copy list.
    /// </summary>
    private IEnumerator CopyLocalZipBin(string localBinFilePath, string cacheDicPath, string strFileName)
    {
        CAppLogPrint.InfoFormat("GetDifferenceFile---------------> 本地bin路径：{0}, 缓存目录路径:{1}，本地bin文件名字:{2}",
        localBinFilePath, cacheDicPath, strFileName);
        byte[] binBytes = Resource.ResourceManager.GetStreamingAssets_FileBytes(localBinFilePath);
        if (binBytes == null)
        {
            CAppLogPrint.ErrorFormat("---------> 加载本地zipbin列表内容为空...");
        }
        else
        {
            MemoryStream ms = new MemoryStream(binBytes);
            StreamReader sr = new StreamReader(ms);

            _zipBinFileVerList.Clear();
            differenceFileList.Clear();
            _zipBinFileVerList.Load(sr);
            sr.Close();

            List<string> binMd5List = new List<string>();
            foreach (FileVerInfo fi in _zipBinFileVerList)
            {
                if (string.IsNullOrEmpty(fi._path))
                    continue;


                if (ConfigData.eResSource == EResSource.Res_Res 
                    && ConfigData.pictureUpdate && fi._fileName.CompareTo("picture.7z") != 0)
                {
                    continue;
                }
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
                {
                    if (fi._fileName.CompareTo("xracing.7z") == 0 || fi._fileName.CompareTo("ui.7z") == 0 || fi._fileName.CompareTo("picture.7z") == 0)
                    {
                        continue;
                    }
                }
                string dicPath = fi._path;
                dicPath = dicPath.Substring(dicPath.IndexOf('/', 2) + 1);

                string fullNamePath = fi._path;

                string fileName = Path.GetDirectoryName(fi._path) + "/" + fi._fileName;

                listneedUnzipres.Add(fileName);
                binMd5List.Add(dicPath);
            }

            differenceFileList.Add(CUrlManager.ZipFileName);
            differenceFileList.AddRange(binMd5List);
            differenceCount = differenceFileList.Count;
            curDiffCount = differenceCount;
            string localDicPath = string.Empty;
            if (strFileName.CompareTo(CUrlManager.ZipFileName) == 0)
            {
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CopyLocal7zbinEnd, "拷贝完成APP压缩列表文件");

                localDicPath = Resource.ResourceManager.GetStreamingAssetsRoot() + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/";
            }
            CAppLogPrint.InfoFormat("-----------> 差异列表长度：{0} localDicPath: {1}", differenceFileList.Count, localDicPath);

            yield return CopyingZipFiles(localDicPath + differenceFileList[0], cacheDicPath, strFileName, differenceFileList[0]);
        }
    }

    /// <summary>
    /// Every copy pass checks free space first; without enough room a dialog opens whose retry
    /// restarts the whole copy decision through StartCopyZipFiles.
    /// </summary>
    private IEnumerator CopyingZipFiles(string localZipPath, string cacheDicPath, string binFileName, string relativePath)
    {
        state = Enum_CheckState.LOAD_LOCALZIP;
        if (Check7zCopySpace())
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CopyLocal7zFile, "拷贝APP单个压缩文件");
            yield return CopyZipFiles(localZipPath, cacheDicPath, binFileName, relativePath);
        }
        else
        {
            UIPublicManager.OpenDialogOK(RerChongShi_ZipHandle, EDialogOK.Normal, "空间不足", "请清理设备空间后重试");
        }
    }

    /// <summary>
    /// Copies the head of differenceFileList through WWW to the same relative path in the cache,
    /// removes it and recurses until the list is empty; a read error is only logged and the entry
    /// still counts as done. After the last entry of a zip-bin copy, unpacking starts.
    /// </summary>
    private IEnumerator CopyZipFiles(string localZipPath, string cacheDicPath, string binFileName, string relativePath)
    {
        CAppLogPrint.InfoFormat(" 拷贝ZIP  --- CopyZipFiles.Count----{0}  {1}， {2}，{3}, {4}",
        differenceFileList.Count, localZipPath, cacheDicPath, binFileName, relativePath);

        string fileName = relativePath;
        wwwProgress = new WWW(localZipPath);
       

        yield return wwwProgress;

        if (string.IsNullOrEmpty(wwwProgress.error))
        {
            // relativePath is both the list entry and the target under cacheDicPath, so subfolders
            // below the platform folder are kept.
            FileUtils.CreateFile(cacheDicPath + fileName, wwwProgress.bytes);
        }
        else
        {
            CAppLogPrint.ErrorFormat("ErrorInfo:::: CopyDifferenceFiles is error :{0}", localZipPath);
        }
        wwwProgress.Dispose();
        wwwProgress = null;

        if (differenceFileList.Contains(fileName))
        {
            differenceFileList.Remove(fileName);
            curDiffCount--;
        }
        CAppLogPrint.InfoFormat(" 拷贝完成后 --- differenceFileList.Count----{0}", differenceFileList.Count);

        if (differenceFileList.Count != 0)
        {
            // One frame passes between files.
            yield return new WaitForEndOfFrame();

            string localDicPath = Resource.ResourceManager.GetStreamingAssetsRoot() + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/";
            yield return CopyZipFiles(localDicPath + differenceFileList[0], cacheDicPath, binFileName, differenceFileList[0]);
        }
        else
        {
            CAppLogPrint.InfoFormat(" 拷贝完成------{0}, differenceFileList.Count----{1}", fileName, differenceFileList.Count);

            if (binFileName.CompareTo(CUrlManager.ZipFileName) == 0)
            {
                StartDecompressLocalZip();
            }
        }
    }

    /// <summary>
    /// Sums the sizes of zip-bin archives whose relative paths are still waiting to be copied and
    /// requires that plus _moreSpace to be free.
    /// </summary>
    private bool Check7zCopySpace()
    {
        long copySize = 0;
        foreach(FileVerInfo fi in _zipBinFileVerList)
        {
            if(string.IsNullOrEmpty(fi._path))
                continue;

            string dicPath = fi._path;
            dicPath = dicPath.Substring(dicPath.IndexOf('/', 2) + 1);

            if(differenceFileList.Contains(dicPath))
            {
                copySize += fi._length;
            }
        }
        if(IsSpaceEnough(copySize + _moreSpace))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 解压本地压缩文件
    /// </summary>
    public void StartDecompressLocalZip()
    {
        // Unpacking is preceded by a space check over the uncompressed sizes of all queued
        // archives; the counters then count archives, not bytes.
        state = Enum_CheckState.INSTALL_UNZIP;

        if (listneedUnzipres.Count > 0 && ConfigData.res7z)
        {
            List<string> decompressFiles = new List<string>();
            for (int i = 0; i < listneedUnzipres.Count; i++)
            {
                decompressFiles.Add(FileUtils.LocalDataDir + listneedUnzipres[i]);
            }
            if(Check7zDecoppressSpace(decompressFiles))
            {
                _lCurrentLength = 0;
                _AllCountLength = listneedUnzipres.Count;

                DecompressLocalZip();
            }
            else
            {
                // Falls back to LOAD_LOCALZIP before the dialog; the retry restarts the copy
                // decision.
                state = Enum_CheckState.LOAD_LOCALZIP;
                UIPublicManager.OpenDialogOK(RerChongShi_ZipHandle, EDialogOK.Normal, "空间不足", "请清理设备空间后重试");
            }
        }
    }

    /// <summary>
    /// Sums the uncompressed size lzma.get7zSize reports for each archive and adds _moreSpace.
    /// </summary>
    private bool Check7zDecoppressSpace(List<string> paths)
    {
        long decompressSpace = 0;
        for (int i = 0; i < paths.Count; i++)
        {
            long size = lzma.get7zSize(paths[i], null, null, null);
            CAppLogPrint.InfoFormat("-------------> 7z文件路径：{0}, 解压后需要空间:{1}, long ;{2}", paths[i], Utils.GetHumanReadSize(size), size);
            decompressSpace += size;
        }
        if(IsSpaceEnough(decompressSpace + _moreSpace))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unpacks the head of listneedUnzipres; OnLocalUn7zFileFinished removes it and Decompress
    /// calls back here until the queue is empty, after which the picture step follows.
    /// </summary>
    public void DecompressLocalZip()
    {
        state = Enum_CheckState.INSTALL_UNZIP;

        file_7z = new Un7zFile(listneedUnzipres[0], string.Empty, OnLocalUn7zFileFinished, false, true, true);

    }

    /// <summary>
    /// The result flag is not read; the archive file is deleted whether or not unpacking succeeded.
    /// </summary>
    public void OnLocalUn7zFileFinished(bool succeed, string fileName, byte[] buffer, string error)
    {
        FileUtils.DeleteFile(FileUtils.LocalDataDir + fileName);
        listneedUnzipres.Remove(fileName);
        _lCurrentLength ++;
        
        Decompress();
    }
    /// <summary>
    /// 解压操作 直到结束
    /// </summary>
    private void Decompress()
    {
        if (listneedUnzipres.Count > 0)
        {
            DecompressLocalZip();
        }
        else
        {
            // finished
            CheckCarABZipFile();
        }
    }

    /// <summary>
    /// Used when no packaged archive differs from the cache: looks at which archives are cached and
    /// which have been unpacked into a folder, and chooses between copying, unpacking or moving on.
    /// </summary>
    private void CheckZipBinFile()
    {
        // 所有压缩包的相对路径
        List<string> binMd5List = new List<string>();
        foreach (FileVerInfo fi in _zipBinFileVerList)
        {
            if (string.IsNullOrEmpty(fi._path))
                continue;

            string dicPath = fi._path;
            dicPath = dicPath.Substring(dicPath.IndexOf('/', 2) + 1);
            binMd5List.Add(dicPath);
        }


        // 缓存中已存在的压缩包
        List<string> binFilelist = new List<string>();
        for (int i = 0; i < binMd5List.Count; i++)
        {
            //某本地压缩包存在
            if (FileUtils.IsFileExist(FileUtils.LocalPlatformDir + binMd5List[i]))
            {
                binFilelist.Add(binMd5List[i]);
            }
        }
        List<string> fileList = new List<string>();
        for (int i = 0; i < binMd5List.Count; i++)
        {
            // An archive counts as unpacked when the folder named after it, with the 7z suffix
            // removed, exists under LocalPlatformDir.
            string _uncompressDic = binMd5List[i].Replace(CUrlManager.FileName7z__Suffix, string.Empty);
            //某本地压缩文件目录存在
            if (Directory.Exists(FileUtils.LocalPlatformDir + _uncompressDic))
            {
                fileList.Add(binMd5List[i]);
            }
        }

        // No unpacked folder at all: with no archive cached, every archive is copied from the
        // package; otherwise only the missing ones are. All archives are then unpacked. Example: 3
        // archives with 1 cached copies 2 and unpacks 3.
        if (fileList.Count == 0)
        {
            // 如果解压文件不存在
            if (binFilelist.Count == 0)
            {
                // In this branch differenceFileList has no zip-bin entry at its head, unlike the
                // other copy paths.
                List<string> allDownzips = new List<string>();
                foreach (FileVerInfo fi in _zipBinFileVerList)
                {
                    if (string.IsNullOrEmpty(fi._path))
                        continue;

                    string dicPath = fi._path;
                    dicPath = dicPath.Substring(dicPath.IndexOf('/', 2) + 1);

                    string fullNamePath = fi._path;

                    string fileName = Path.GetDirectoryName(fi._path) + "/" + fi._fileName;

                    listneedUnzipres.Add(fileName);
                    allDownzips.Add(dicPath);
                }
                differenceFileList.AddRange(allDownzips);
                differenceCount = differenceFileList.Count;
                curDiffCount = differenceCount;
                string localDicPath = Resource.ResourceManager.GetStreamingAssetsRoot() + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/";
                CAppLogPrint.InfoFormat("-----------> 差异列表长度：{0} localDicPath: {1}", differenceFileList.Count, localDicPath);

                CoroutineManager.StartCoroutine(CopyingZipFiles(localDicPath + differenceFileList[0], FileUtils.LocalPlatformDir, CUrlManager.ZipFileName, differenceFileList[0]));
            }
            else
            {
                foreach (FileVerInfo fi in _zipBinFileVerList)
                {
                    if (string.IsNullOrEmpty(fi._path))
                        continue;

                    string dicPath = fi._path;
                    dicPath = dicPath.Substring(dicPath.IndexOf('/', 2) + 1);

                    string fullNamePath = fi._path;

                    string fileName = Path.GetDirectoryName(fi._path) + "/" + fi._fileName;

                    listneedUnzipres.Add(fileName);

                    if (!binFilelist.Contains(dicPath))
                    {
                        differenceFileList.Add(dicPath);
                    }
                }

                differenceCount = differenceFileList.Count;
                curDiffCount = differenceCount;
                string localDicPath = Resource.ResourceManager.GetStreamingAssetsRoot() + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/";
                CAppLogPrint.InfoFormat("-----------> 差异列表长度：{0} localDicPath: {1}", differenceFileList.Count, localDicPath);
                if (differenceFileList.Count > 0)
                {
                    CoroutineManager.StartCoroutine(CopyingZipFiles(localDicPath + differenceFileList[0], FileUtils.LocalPlatformDir, CUrlManager.ZipFileName, differenceFileList[0]));
                }
                else
                {
                    StartDecompressLocalZip();
                }
            }

        }
        else if (binFilelist.Count == 0)
        {
            // Folders exist and no archive is cached: there is nothing to unpack, so the picture
            // step follows.
            CheckCarABZipFile();
        }
        else
        {
            // Folders and cached archives both exist: only the cached archives are unpacked.
            foreach (FileVerInfo fi in _zipBinFileVerList)
            {
                if (string.IsNullOrEmpty(fi._path))
                    continue;

                string dicPath = fi._path;
                dicPath = dicPath.Substring(dicPath.IndexOf('/', 2) + 1);

                string fullNamePath = fi._path;

                string fileName = Path.GetDirectoryName(fi._path) + "/" + fi._fileName;

                if (binFilelist.Contains(dicPath))
                {
                    listneedUnzipres.Add(fileName);
                }
            }

            StartDecompressLocalZip();
        }
    }
    #endregion
    #region 其他
    /// <summary>
    /// Strict comparison with Client.AvailStorageSpacesL; a shortfall is logged with both sizes.
    /// </summary>
    private bool IsSpaceEnough(long needSpace)
    {
        if(Client.AvailStorageSpacesL > needSpace)
        {
            return true;
        }
        CAppLogPrint.InfoFormat("-----------------> 设备剩余空间：{0}, 需要空间:{1}", Utils.GetHumanReadSize(Client.AvailStorageSpacesL), Utils.GetHumanReadSize(needSpace));
        return false;
    }
    /// <summary>
    /// 拷贝配置表
    /// </summary>
    private IEnumerator StartCopyConfig_impl(string strFileName)
    {
        // Copies a packaged list when its cache copy is missing, otherwise continues straight to
        // the server step for that list. Version, picture, config and zip-bin lists each have
        // their own source path, cache path and next step; any other name only waits a frame.
        bool bisNext = true;
        string fileName = string.Empty;
        string cachefileName = string.Empty;

        if (strFileName.CompareTo(CUrlManager.VersionFileName) == 0)//检测是否拷贝version.txt，第一次安装客户端时缓存中无该文件
        {

            // The version check starts after a 0.3 second wait.
            yield return new WaitForSeconds(0.3f);

            RecordStartTime();

            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CopyLocalVersion_Start_10, "检测APP版本文件");

            _bVersionFileIsNew = false;
            bisNext = true;

            fileName = Resource.ResourceManager.GetStreamingAssetsRoot() + strFileName;
            cachefileName = FileUtils.LocalDataDir + strFileName;
        }
        else if (strFileName.CompareTo(CUrlManager.PictureFileName) == 0)
        {
            bisNext = true;
            fileName = Resource.ResourceManager.GetStreamingAssetsRoot() + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/" + FileUtils._PicturesDir + "/" + strFileName;
            cachefileName = FileUtils.LocalPicturesDir + strFileName;

        }
        else if (strFileName.CompareTo(CUrlManager.ConfigFileName) == 0)
        {
            RecordStartTime();

            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CopyLocalConfigStart_25, "检测APP数据表配置文件");

            bisNext = true;

            fileName = Resource.ResourceManager.GetStreamingAssetsRoot() + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/" + FileUtils._ConfigDir + "/" + strFileName;
            cachefileName = FileUtils.LocalConfigDir + strFileName;
        }
        else if (strFileName.CompareTo(CUrlManager.ZipFileName) == 0)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CopyLocal7zbinStart, "检测APP压缩列表文件");

            bisNext = true;

            fileName = Resource.ResourceManager.GetStreamingAssetsRoot() + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/" + strFileName;
            cachefileName = FileUtils.LocalPlatformDir + strFileName;

        }

        // 如果文件已经存在就不需要再拷贝啦 直接下载服务器上比较过的列表
        if (!FileUtils.IsFileExist(cachefileName))
        {
            // Set whenever the cache file is missing, for every list type.
            _bVersionFileIsNew = true;

            bool bisExist = false;
            // When the packaged source exists, CopyLocalBinFile copies it and starts the next step
            // itself, so bisNext turns false; when neither copy exists the flow goes on as if the
            // cache file were present.
            bisExist = Singleton<PlatformManager>.Instance.platform.FileExist(fileName, false);

            if (bisExist)
            {
                CAppLogPrint.InfoFormat("{0} doesn't exist, need copy from local.", fileName);
                CAppLogPrint.InfoFormat("从安装目录拷贝资源文件---- {0} ", fileName);
                bisNext = false;
                yield return CopyLocalBinFile(fileName);
            }

        }

        yield return new WaitForEndOfFrame();

        CAppLogPrint.InfoFormat("StartCopyConfig_impl ---- {0} bisNext {1}", fileName, bisNext);
        //检查版本或者图片 如果已经存在不copy 就直接 比较远端
        if (bisNext)
        {
            // Reached when the cache already had the file or nothing could be copied.
            if (strFileName.CompareTo(CUrlManager.VersionFileName) == 0)
            {
                RecordCostTime("拷贝version.txt花费时间");
                StartDownloadVersion();
            }
            else if (strFileName.CompareTo(CUrlManager.PictureFileName) == 0)
            {
                CAppLogPrint.InfoFormat("{0} have exist, need compare to server.", fileName);

                CAppLogPrint.InfoFormat(" 直接走下载流程------ {0}", fileName);
                StartDownloadPictureList();
            }
            else if (strFileName.CompareTo(CUrlManager.ConfigFileName) == 0)
            {
                CAppLogPrint.InfoFormat("{0} have exist, need compare to server.", fileName);

                CAppLogPrint.InfoFormat(" 直接走下载流程------ {0}", fileName);

                StartDownloadConfigList();
            }


            // The zip-bin list moves on to the cache-versus-package comparison.
            if (strFileName.CompareTo(CUrlManager.ZipFileName) == 0)
            {
                CAppLogPrint.InfoFormat("{0} have exist, need compare to server.", fileName);

                CAppLogPrint.InfoFormat(" 需要对比缓存目录和服务器上的资源文件------ {0}", fileName);

                // 对比流目录和缓存目录的压缩列表
                CompareLocalAndCacheZipBinFile();
            }
        }
    }

    /// <summary>
    /// 拷贝本地文件
    /// 比较本地的文件信息
    /// 然后拷贝本地 有差异的文件
    /// 差异文件包括
    /// 1，拷贝配置文件到缓存目录，如果配置文件不一致那就如此
    /// 2，拷贝其他资源文件拷贝到下载目录
    /// 3，StartDownloadUnityFile
    /// </summary>
    /// <returns>The local file.</returns>
    /// <param name="binFilePath">File name.</param>
    private IEnumerator CopyLocalBinFile(string binFilePath)
    {
        // Copy entry chosen by file name: the version file is written at once and the version
        // check starts; picture and config lists copy every file they name; the zip-bin list
        // copies its archives.
        CAppLogPrint.InfoFormat("CopyLocalBinFile is binFilePath:{0}", binFilePath);

        string strFileName = Path.GetFileName(binFilePath);
        if (strFileName.CompareTo(CUrlManager.VersionFileName) == 0)
        {
            byte[] versionBytes = Resource.ResourceManager.GetStreamingAssets_FileBytes(binFilePath);
            FileUtils.CreateFile(FileUtils.LocalDataDir + CUrlManager.VersionFileName, versionBytes);
            versionBytes = null;
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CopyLocalVersion_End_11, "拷贝APP版本文件");

            RecordCostTime("拷贝version.txt花费时间");

            StartDownloadVersion();
        }
        else if (strFileName.CompareTo(CUrlManager.PictureFileName) == 0)
        {
            state = Enum_CheckState.LOAD_LOCALPICTURE;
            string cacheDicPath = FileUtils.LocalPicturesDir;
            yield return GetDifferenceFile(binFilePath, cacheDicPath, strFileName);


        }
        else if (strFileName.CompareTo(CUrlManager.ConfigFileName) == 0)
        {
            state = Enum_CheckState.LOAD_LOCALCONFIG;
            string cacheDicPath = FileUtils.LocalConfigDir;
            yield return GetDifferenceFile(binFilePath, cacheDicPath, strFileName);
        }
        else if (strFileName.CompareTo(CUrlManager.ZipFileName) == 0)
        {
            state = Enum_CheckState.LOAD_LOCALZIP;

            string cacheDicPath = FileUtils.LocalPlatformDir;
            CAppLogPrint.InfoFormat("------> binFilePath :{0}, cacheDicPath:{1}, strFileName:{2}", binFilePath, cacheDicPath, strFileName);
            yield return CopyLocalZipBin(binFilePath, cacheDicPath, strFileName);
        }
    }
    #endregion

    #region 下载的时候会出错

    /// <summary>
    /// Copies one packaged file into cacheDicPath under its bare file name; on error it records
    /// which list failed and the copy goes on with the next file.
    /// </summary>
    private IEnumerator CopyDifferenceFiles(string localFilePath, string cacheDicPath, string binFileName)
    {
        string fileName = Path.GetFileName(localFilePath);

        CAppLogPrint.InfoFormat("copy file {0} to {1}", localFilePath, cacheDicPath + fileName);

        WWW www = new WWW(localFilePath);
        yield return www;
        while (!www.isDone)
        {
            yield return null;
        }

        if (string.IsNullOrEmpty(www.error))
        {
            FileUtils.CreateFile(cacheDicPath + fileName, www.bytes);
        }
        else
        {
            if (binFileName.CompareTo(CUrlManager.PictureFileName) == 0)
            {
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CopyLoaclPictureError_21, "CopyDifferenceFiles");
            }
            else if (binFileName.CompareTo(CUrlManager.ConfigFileName) == 0)
            {
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CopyLocalConfigError_27, "CopyDifferenceFiles");
            }
            CAppLogPrint.ErrorFormat("ErrorInfo:::: CopyDifferenceFiles is error :{0} error:{1}", localFilePath, www.error);
        }
        www.Dispose();
        www = null;
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// ab打包后删除缓存目录中未用到的ab文件
    /// </summary>
    /// <param name="cacheDicPath"></param>
    private void DeleteCacheUnusedABFile(string cacheDicPath, string cacheBinFilePath)
    {
        // Builds the keep set from the last segment of each listed path, then deletes every file
        // below cacheDicPath that is neither a .bin file nor, by its path relative to
        // cacheDicPath, one of those names.
        List<string> cacheABMd5s = new List<string>();
        FileVerInfoList cacheABFiles = new FileVerInfoList();
        cacheABFiles.Load(cacheBinFilePath);
        foreach (FileVerInfo fi in cacheABFiles)
        {
            cacheABMd5s.Add(fi._path.Substring(fi._path.LastIndexOf("/") + 1));
        }
        string[] cachePaths = FileUtils.GetDeepFileNamesAtPath(cacheDicPath);
        for (int i = 0; i < cachePaths.Length; ++i)
        {
            cachePaths[i] = cachePaths[i].Replace(cacheDicPath, string.Empty);
        }

        List<string> cacheFiles = new List<string>();
        foreach (string path in cachePaths)
        {
            if ((!path.EndsWith(".bin")) && (!cacheABMd5s.Contains(path)))
            {
                cacheFiles.Add(path);
            }
        }

        if (cacheFiles != null && cacheFiles.Count > 0)
        {
            // ===========delete====================================		
            foreach (string path in cacheFiles)
            {
                if (FileUtils.IsFileExist(cacheDicPath + path))
                {
                    FileUtils.DeleteFile(cacheDicPath + path);
                }

            }
        }
    }

    /// <summary>
    /// Copies every file named in a packaged picture or config list, plus the list itself, into the
    /// cache, then requests the server list. A missing packaged list skips the copy and goes to the
    /// server list at once.
    /// </summary>
    private IEnumerator GetDifferenceFile(string binFilePath, string cacheDicPath, string binFileName)
    {
        CAppLogPrint.InfoFormat("GetDifferenceFile---------------> 本地bin路径：{0}, 缓存目录路径:{1}，本地bin文件名字:{2}",
            binFilePath, binFilePath, binFileName);

        byte[] binBytes = null;

        binBytes = Resource.ResourceManager.GetStreamingAssets_FileBytes(binFilePath);
        yield return new WaitForEndOfFrame();

        if (binBytes == null)
        {
            CAppLogPrint.ErrorFormat("--------> 加载本地bin列表出错  {0 }   bin text is null.....", binFilePath);

            if (binFileName.CompareTo(CUrlManager.PictureFileName) == 0)
            {
                RecordCostTime("拷贝图片花费时间");
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CopyLocalPictureEnd_20, "CopyDifferenceFiles");

                StartDownloadPictureList();
            }
            else if (binFileName.CompareTo(CUrlManager.ConfigFileName) == 0)
            {
                RecordCostTime("拷贝配置文件花费时间");
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CopyLocalConfigEnd_26, "拷贝APP数据表配置文件完成");

                StartDownloadConfigList();
            }
        }
        else
        {
            FileVerInfoList _binVerList = new FileVerInfoList();
            using (MemoryStream ms = new MemoryStream(binBytes))
            {
                using (StreamReader sr = new StreamReader(ms))
                {
                    _binVerList.Clear();
                    _binVerList.Load(sr);
                    sr.Close();
                    binBytes = null;
                }
            }

            List<string> binMd5List = new List<string>();
            foreach (FileVerInfo fi in _binVerList)
            {
                if (string.IsNullOrEmpty(fi._path))
                    continue;
                // Only the last path segment is kept, so each file is read from the packaged
                // folder directly.
                binMd5List.Add(fi._path.Substring(fi._path.LastIndexOf("/") + 1));
            }
            _binVerList = null;

            // The list name goes first and the loop copies from the end, so the list file is
            // written after every file it names.
            differenceFileList.Add(binFileName);
            differenceFileList.AddRange(binMd5List);
            differenceCount = differenceFileList.Count;
            curDiffCount = differenceCount;
            string localDicPath = string.Empty;
            if (binFileName.CompareTo(CUrlManager.PictureFileName) == 0)
            {
                localDicPath = Resource.ResourceManager.GetStreamingAssetsRoot() + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/" + FileUtils._PicturesDir + "/";
            }
            else if (binFileName.CompareTo(CUrlManager.ConfigFileName) == 0)
            {
                localDicPath = Resource.ResourceManager.GetStreamingAssetsRoot() + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/" + FileUtils._ConfigDir + "/";
            }
            CAppLogPrint.InfoFormat("-----------> 差异列表长度：{0} localDicPath: {1}", differenceFileList.Count, localDicPath);

            // Each copy lowers curDiffCount for update(); one list plus 9 files gives
            // differenceCount 10 and progress steps of 0.1.
            for (int i = differenceFileList.Count - 1; i >= 0; --i)
            {
                yield return CopyDifferenceFiles(localDicPath + differenceFileList[i], cacheDicPath, binFileName);
                --curDiffCount;
            }
            differenceFileList.Clear();
            yield return new WaitForEndOfFrame();

            if (binFileName.CompareTo(CUrlManager.PictureFileName) == 0)
            {
                RecordCostTime("拷贝图片花费时间");
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CopyLocalPictureEnd_20, "CopyDifferenceFiles");

                StartDownloadPictureList();
            }
            else if (binFileName.CompareTo(CUrlManager.ConfigFileName) == 0)
            {
                RecordCostTime("拷贝配置文件花费时间");
                Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CopyLocalConfigEnd_26, "拷贝APP数据表配置文件完成");

                StartDownloadConfigList();
            }
        }
    }
    #endregion
    #region 3.0.0新的更新逻辑
    /// <summary>
    /// True when the package holds the zip-bin list and every archive it names.
    /// </summary>
    public bool CanCopyAndUnzipStreamingFolder()
    {
        if (CheckStreamingZipBinFile())
        {
            return true;
        }
        return false;
    }
    private bool CheckStreamingZipBinFile()
    {
        string localZipBinPath = Resource.ResourceManager.GetStreamingAssetsRoot() + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/" + CUrlManager.ZipFileName;

        CAppLogPrint.InfoFormat("localZipBinPath :{0}, isFileExist:{1}", localZipBinPath, FileUtils.IsFileExist_All(localZipBinPath));
        if (FileUtils.IsFileExist_All(localZipBinPath))
        {
            byte[] zipBinBytes = Resource.ResourceManager.GetStreamingAssets_FileBytes(localZipBinPath);
            FileVerInfoList zipBinFileVerList = new FileVerInfoList();

            MemoryStream ms = new MemoryStream(zipBinBytes);
            StreamReader sr = new StreamReader(ms);

            zipBinFileVerList.Clear();
            zipBinFileVerList.Load(sr);
            sr.Close();

            bool hasZipBin = true;
            foreach (FileVerInfo fileInfo in zipBinFileVerList)
            {
                // Substring(1) drops the leading separator of the listed path before joining it to
                // the streaming root. An empty list counts as complete.
                string streamFullPath = Resource.ResourceManager.GetStreamingAssetsRoot() + fileInfo._path.Substring(1);
                if (!FileUtils.IsFileExist_All(streamFullPath))
                {
                    hasZipBin = false;
                    break;
                }
            }
            CAppLogPrint.InfoFormat("can copy unzip :{0}", hasZipBin);
            return hasZipBin;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Shared exit of the archive steps; continues at the picture step.
    /// </summary>
    public void CheckCarABZipFile()
    {
        // 下载pictureBin列表
        StartDownloadPictureList();
    }
    #region 2.2.0之前的压缩包下载机制
    /// <summary>
    /// Older archive check: fetches the archive list and parses it twice, into _ServerFileVerList
    /// and into ResourceManager._ServerFileVerList7z for size lookups later; every entry with a
    /// folder becomes a per-archive list to check.
    /// </summary>
    private void DownloadZipFileList()
    {
        // With copyLocal7z and without dynamic loading, this step finishes the check at once.
        if (ConfigData.copyLocal7z && !ConfigData.dynamicLoad)
        {
            state = Enum_CheckState.DYNAMIC_OVER;
            return;
        }

        RecordStartTime();
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadZipListStart_31, "DownloadZipFileList");

        state = Enum_CheckState.DOWNLOAD_ZipFileList;

        _wangFileList = CUrlManager.FileListZIPFileName;
        //zip 的控制打包---------
        _wangFileList = ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/" + _wangFileList;

        fileListDownload = new DownloadFile(_wangFileList, string.Empty, OnDownloadFileList7zFinshed, false);
    }

    private void OnDownloadFileList7zFinshed(bool succeed, string fileName, byte[] buffer, string error)
    {
        if (succeed == false)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadZipListError_33, "OnDownloadFileList7zFinshed");

            DownLoadError(Enum_CheckState.DOWNLOAD_ZipFileList, fileName, error);
        }
        else
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadZipListEnd_32, "OnDownloadFileList7zFinshed");

            RecordCostTime("下载fileListzip.bin文件花费时间");

            /// 下载完成
            /// 比较一下 下载下来的列表
            MemoryStream ms = new MemoryStream(buffer);
            StreamReader sr = new StreamReader(ms);

            // Two separate readers over the same bytes, one for each Load.
            MemoryStream ms7z = new MemoryStream(buffer);
            StreamReader sr7z = new StreamReader(ms7z);

            _ServerFileVerList.Clear();
            Resource.ResourceManager._ServerFileVerList7z.Clear();
            _ServerFileVerList.Load(sr);
            Resource.ResourceManager._ServerFileVerList7z.Load(sr7z);
            sr.Close();
            sr7z.Close();

            foreach (FileVerInfo fi in _ServerFileVerList)
            {
                if (string.IsNullOrEmpty(fi._Dir))
                    continue;

                //zip 的控制打包---------
                string listFileName = Path.GetFileNameWithoutExtension(fi._fileName) + CUrlManager.FileListFileName__Suffix;
              
                string dicPath = Path.GetDirectoryName(fi._path) + "/" + Path.GetFileNameWithoutExtension(fi._fileName) + "/" + listFileName;

                dicPath = dicPath.Replace(ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/", string.Empty);
                dicZipList.Add(dicPath);
            }
            CheckZipFileList();
        }
    }

    /// <summary>
    /// Starts checking the first list; nothing happens when dicZipList is empty.
    /// </summary>
    private void CheckZipFileList()
    {
        if (dicZipList.Count > 0)
        {
            RecordStartTime();
            totalNeedCheckZipCount = dicZipList.Count;

            Initialize(dicZipList[0]);

        }
    }

    /// <summary>
    /// Overload of Initialize that checks one list in the older flow; unrelated to the
    /// constructor's Initialize.
    /// </summary>
    private void Initialize(string filelistName)
    {
        _wangFileList = filelistName;
        //zip 的控制打包---------
        _wangFileList = ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/" + _wangFileList;
        if (FileUtils.IsFileExist(FileUtils.LocalDataDir + _wangFileList))
        {
            _LocalFileVerList.Clear();
            _LocalFileVerList.Load(FileUtils.LocalDataDir + _wangFileList);
            _filecc = new CheckFile(_LocalFileVerList, CheckFileCallback);
        }
        else
        {
            CheckFileCallback(true, _LocalFileVerList, string.Empty);
        }
    }

    /// <summary>
    /// Clean destroys every pending download and empties loadFileVerList, so after the comparison a
    /// non-empty loadFileVerList means this list alone has files to fetch.
    /// </summary>
    public void CheckFileCallback(bool succeed, FileVerInfoList fileList, string error)
    {
        if (succeed == false)
        {
            CAppLogPrint.ErrorFormat("CheckFileCallback is error");
            return;
        }

        _LocalFileVerList.Clear();
        _LocalFileVerList.AddRange(fileList);

        Clean();

        StartDownloadFileList();
    }
    public void StartDownloadFileList()
    {
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CheckZipBinStart_54, "StartDownloadFileList");

        state = Enum_CheckState.CHECK_ZipFileList;

        fileListDownload = new DownloadFile(_wangFileList, string.Empty, OnDownloadFileListFinshed, false);
    }

    /// <summary>
    /// Older comparison: differences fill loadFileVerList without deleting files; with res7z only
    /// the fact that a list changed is kept in listneedDownZip and the check moves to the next
    /// list.
    /// </summary>
    private void OnDownloadFileListFinshed(bool succeed, string fileName, byte[] buffer, string error)
    {
        if (succeed == false)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CheckZipBinError_56, "OnDownloadFileListFinshed");

            DownLoadError(Enum_CheckState.CHECK_ZipFileList, fileName, error);
        }
        else
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CheckZipBinEnd_55, "OnDownloadFileListFinshed");

            /// 下载完成
            /// 比较一下 下载下来的列表
            MemoryStream ms = new MemoryStream(buffer);
            StreamReader sr = new StreamReader(ms);

            _ServerFileVerList.Clear();
            _ServerFileVerList.Load(sr);
            sr.Close();

            FileVerChangeList changeList = _LocalFileVerList.CompareTo(_ServerFileVerList);

            foreach (FileVerChange change in changeList)
            {
                if (change.state == FileVerChange.eFileVerChgState.ADD)
                {
                    loadFileVerList.Add(change.path);

                    FileVerInfo fi = _ServerFileVerList.Query(change.path);
                    _LocalFileVerList.Update(fi);
                }
                else
                {
                    _LocalFileVerList.RemoveAsset(change.path);
                }
            }

            // 是否下载7z或者zip文件
            if (ConfigData.res7z)
            {
                // Made relative so it matches the dicZipList entry before removal.
                fileName = fileName.Replace(ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/", string.Empty);
                if (loadFileVerList.Count > 0)
                {
                    listneedDownZip.Add(fileName);
                }

                dicZipList.Remove(fileName);
                if (dicZipList.Count > 0)
                {
                    Initialize(dicZipList[0]);
                }
                else
                {
                    CheckDown7zRes();
                }

            }
            else
            {
                _LocalFileVerList.Save(FileUtils.LocalDataDir + _wangFileList);
                CAppLogPrint.InfoFormat("loadFileVerList -- {0} ---- _ServerFileVerList -- {1} ------- _LocalFileVerList -- {2}",
                    loadFileVerList.Count, _ServerFileVerList.Count, _LocalFileVerList.Count);

                state = Enum_CheckState.DOWNLOAD_CHECKFINISH;
            }
        }
    }

    /// <summary>
    /// Replaces the file queue with whole archives: each changed list's folder plus the 7z suffix
    /// is queued for download and unpacking, and its size is looked up in the 7z server list.
    /// </summary>
    private void CheckDown7zRes()
    {
        listneedUnzipres.Clear();
        loadFileVerList.Clear();

        if (listneedDownZip.Count > 0 && ConfigData.res7z)
        {
            foreach (string name in listneedDownZip)
            {
                string fileName = ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/" + name;
                fileName = Path.GetDirectoryName(fileName) + CUrlManager.FileName7z__Suffix;
                loadFileVerList.Add(fileName);
                listneedUnzipres.Add(fileName);

                // The 7z list stores paths with a leading slash and forward slashes, so the name
                // is normalised before lookup; a missing entry is logged and its size left out,
                // but the archive stays queued.
                fileName = "/" + fileName.Replace("\\", "/");

                FileVerInfo fi = Resource.ResourceManager._ServerFileVerList7z.Query(fileName);
                if (fi == null)
                {
                    CAppLogPrint.ErrorFormat("zip path is null {0}", fileName);
                    continue;
                }

                _AllCountLength += fi._length;
            }
            CAppLogPrint.InfoFormat("loadFileVerList -- {0} ---- _ServerFileVerList7z -- {1}", loadFileVerList.Count, Resource.ResourceManager._ServerFileVerList7z.Count);
        }

        // The state stays DOWNLOAD_CHECKFINISH while a mobile-data prompt is open.
        state = Enum_CheckState.DOWNLOAD_CHECKFINISH;

        RecordCostTime("检查车的zip资源花费时间");
        
        StartDownloadUnityFile();
    }
    #endregion

    #region unity资源相关
    /// <summary>
    /// 开始下载文件列表
    /// </summary>
    public void StartDownloadUnityFile()
    {
        // Resets the byte counters except the total, switches to DOWNLOAD_RESOURCE, appends the
        // picture, config, UI and xracing files to whatever loadFileVerList already holds, then
        // starts the queue.
        Action okCallback = () =>
        {
            RecordStartTime();
            StatisticsAnalysisManager.getInstance().DownloadDiffFile();
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadStart_34, "开始下载全部差异文件");

            _iCurrent = 0;
            _lCurrentLength = 0;
            _lLastLength = 0;
            _lSpeed = 0;
            _fLastTime = 0;

            state = Enum_CheckState.DOWNLOAD_RESOURCE;
            //加入下载队列
            if (_PictureNeedUpdateVerList != null && _PictureNeedUpdateVerList.Count > 0)
            {
                foreach (FileVerInfo node in _PictureNeedUpdateVerList)         //不能return ，释放资源
                {
                    lock (loadFileVerList)
                    {
                        loadFileVerList.Add(node._path);
                    }
                }
            }

            if (_ConfigNeedUpdateVerList != null && _ConfigNeedUpdateVerList.Count > 0)
            {
                foreach (FileVerInfo node in _ConfigNeedUpdateVerList)         //不能return ，释放资源
                {
                    lock (loadFileVerList)
                    {
                        loadFileVerList.Add(node._path);
                        _AllCountLength += node._length;

                    }
                }
            }
            if (_UINeedUpdateVerList != null && _UINeedUpdateVerList.Count > 0)
            {
                foreach (FileVerInfo node in _UINeedUpdateVerList)         //不能return ，释放资源
                {
                    lock (loadFileVerList)
                    {
                        loadFileVerList.Add(node._path);
                    }
                }
            }
            if (_xracingNeedUpdateVerList != null && _xracingNeedUpdateVerList.Count > 0)
            {
                foreach (FileVerInfo node in _xracingNeedUpdateVerList)         //不能return ，释放资源
                {
                    lock (loadFileVerList)
                    {
                        loadFileVerList.Add(node._path);
                    }
                }
            }

            
            UpdateDownloadFiles();
            return;
        };

        Action cancelCallback = () =>
        {
            Application.Quit();
            return;
        };


        // Same threshold and prompt as StartDownloadZipFile; declining quits the application.
        int threshold = TableInit.ConstantData.GetIntConstantById(EConstant_ID.WLAN_DOWNLOAD_SIZE);
        if (threshold <= 0)
        {
            threshold = 20;
        }
        if (_AllCountLength > ((long)threshold * 1024 * 1024))
        {
            if (Singleton<PlatformManager>.Instance.platform.IsWifiConnect() == false)
            {
                float mbSize = (float)_AllCountLength / 1024f / 1024f;
                //非wifi下 询问是否去下载
                UIPublicManager.OpenDialogOKAndCancel(okCallback, cancelCallback, EDialog2.Normal, string.Empty, 
                                                      Language.ValueForKey("WarnText_WIFI_DOWNLoad_DESC", mbSize.ToString("0.00")));
            }
            else
            {
                okCallback();
            }
        }
        else
        {
            okCallback();
        }
    }

    /// <summary>
    /// 下载完最新的一个文件之后
    /// 继续下载下一个文件
    /// </summary>
    public void UpdateDownloadFiles()
    {

        // Both queues empty means the download phase is over, which also covers a run with nothing
        // to fetch.
        if (loadFileVerList.Count <= 0 && downloadList.Count <= 0)
        {
            Finshed(true);
            return;
        }
        lock (downloadList)
        {
            // 同时最多下载2个文件
            while (downloadList.Count < 2)
            {
                // Keeps at most two downloads running; each completion refills through this
                // method.
                lock (loadFileVerList)
                {
                    if (loadFileVerList.Count > 0)
                    {
                        string relativeFile = loadFileVerList[0];
                        loadFileVerList.RemoveAt(0);
                        string ext = Path.GetExtension(relativeFile);
                        if (state == Enum_CheckState.DOWNLOAD_RESOURCE)
                        {
                            downloadList.Add(relativeFile, new DownloadFile(relativeFile, string.Empty, OnDownloadUnityFileFinshed, true));
                        }
                        else
                        {
                            downloadList.Add(relativeFile, new DownloadFile(relativeFile, string.Empty, OnDownloadUnityFileFinshed, true));
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Failure requeues the file at the front and enters DOWNLOAD_FAIL with a retry dialog; success
    /// removes the entry, queues 7z archives for unpacking and adds the bytes.
    /// </summary>
    public void OnDownloadUnityFileFinshed(bool succeed, string fileName, byte[] buffer, string error)
    {
        if (succeed == false)
        {
            // 通知服务器下载失败需要更新
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadError_36, "OnDownloadUnityFileFinshed");
            CAppLogPrint.ErrorFormat("|||||| file----{0}, error----{1}", fileName, error);
            if (state == Enum_CheckState.DOWNLOAD_RESOURCE)
            {
                DownLoadError(Enum_CheckState.DOWNLOAD_RESOURCE, fileName, error);
            }
            lock (downloadList)
            {
                lock (loadFileVerList)
                {
                    downloadList.Remove(fileName);
                    loadFileVerList.Insert(0, fileName);
                }
            }
            return;
        }
        lock (downloadList)
        {
            downloadList.Remove(fileName);
            int sdd = _smallFile.Count;
            // Only files whose extension equals the 7z suffix are unpacked later.
            if (Path.GetExtension(fileName) == CUrlManager.FileName7z__Suffix)
            {
                listneedUnzipres.Add(fileName);
            }

        }
        _iCurrent++;
        _lCurrentLength += buffer.LongLength;
        // 下载下一个文件
        UpdateDownloadFiles();
    }

    /// <summary>
    /// 动态加载完成后调用
    /// </summary>
    /// <param name="bCheck"></param>
    private void Finshed(bool bCheck)
    {
        // Registers every file of the last checked list in ResourceManager._ResList, then unpacks
        // queued archives or saves the lists and completes.
        CAppLogPrint.InfoFormat("Finshed:::bCheck  {0}", bCheck.ToString());

        CAppLogPrint.InfoFormat("需要下载的大小:{0}, 总共已经下载的大小:{1}", _AllCountLength, _lCurrentLength);

        RecordCostTime("下载总花费时间");
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DownloadEnd_35, "Finshed");


        foreach (FileVerInfo fi in _LocalFileVerList)
        {
            // The key is the last folder plus the file name: /abc/car/a/b.ab gives a/b.ab. A
            // repeated key is logged and the first mapping kept; every path needs at least one
            // slash.
            string fileName = fi._path.Substring(fi._path.LastIndexOf('/') + 1);

            string tempPath = fi._path.Substring(0, fi._path.LastIndexOf('/'));

            string dirName = tempPath.Substring(tempPath.LastIndexOf('/') + 1);

            string key = dirName + "/" + fileName;

            if( Resource.ResourceManager._ResList.ContainsKey(key))
            {
                CAppLogPrint.ErrorFormat("Key:{0}---value:{1}", key, fi._fileName);
            }
            else
            {
                Resource.ResourceManager._ResList.Add(key, fi._fileName);
            }

        }



        fun7begin = Utils.GetGameRunningTime();
        CAppLogPrint.InfoFormat("un7z begin time--{0}, count--{1}", fun7begin, listneedUnzipres.Count);
        // With res7z the archive count replaces the byte total for update().
        if ( listneedUnzipres.Count > 0 && ConfigData.res7z)
        {
            _lCurrentLength = 0;
            _AllCountLength = listneedUnzipres.Count;

            CAppLogPrint.InfoFormat("__________________________________un7z begin");
            if (stopWatch != null)
            {
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
                CAppLogPrint.InfoFormat("___________________________________{0},{1}", stopWatch.Elapsed.ToString(), stackTrace.ToString());
                stopWatch = null;
            }
            stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();

            RecordStartTime();

            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DecompressionStart_37, "Finshed");

            DoDecompression();
        }
        else
        {
            // Without archives, lists are saved and the state moves to DYNAMIC_OVER, where
            // update() saves the version and starts LoadConfig.
            deleteAndSave();
            state = Enum_CheckState.DYNAMIC_OVER;
        }
    }

    /// <summary>
    /// Saves the merged lists and removes unlisted cache files, each only under its flag: pictures
    /// for asset bundles or picture updates, UI when UI resources load from asset bundles, xracing
    /// with picture updates, config with configUpdate, plus every per-archive list kept by the
    /// archive check.
    /// </summary>
    private void deleteAndSave()
    {
        _smallFile.Clear();
        if (ConfigData.eResSource == EResSource.Res_Ab || ConfigData.pictureUpdate)
        {
            
            // Saved only when the list has entries, so an empty list in memory never overwrites
            // the cache file.
            if (_LocalPictureFileVerList.Count > 0)
            {
                _LocalPictureFileVerList.Save(FileUtils.LocalPicturesDir + CUrlManager.PictureFileName);

                DeleteCacheUnusedABFile(FileUtils.LocalPicturesDir, FileUtils.LocalPicturesDir + CUrlManager.PictureFileName);
                _LocalPictureFileVerList.Clear();
                _PictureNeedUpdateVerList.Clear();
            }
        }

        if (Resource.ResourceManager.GetResLoad_Type(LoadedAssetType.AssetType_UI_Begin) == EResSource.Res_Ab)//创建3DUI成功后，更新本地UI列表
        {
            if (_LocalUIFileVerList.Count > 0)
            {
                _LocalUIFileVerList.Save(FileUtils.LocalUIDir + CUrlManager.UIFileName);
                DeleteCacheUnusedABFile(FileUtils.LocalUIDir, FileUtils.LocalUIDir + CUrlManager.UIFileName);
                _LocalUIFileVerList.Clear();
                _UINeedUpdateVerList.Clear();
            }
        }

        if (ConfigData.pictureUpdate)
        {
            if (_LocalxracingFileVerList.Count > 0)
            {
                _LocalxracingFileVerList.Save(FileUtils.LocalxracingDir + CUrlManager.xracingFileName);
                DeleteCacheUnusedABFile(FileUtils.LocalxracingDir, FileUtils.LocalxracingDir + CUrlManager.xracingFileName);
                _LocalxracingFileVerList.Clear();
                _xracingNeedUpdateVerList.Clear();
            }
        }
        if (ConfigData.configUpdate)
        {
            _LocalConfigFileVerList.Save(FileUtils.LocalConfigDir + CUrlManager.ConfigFileName);
            DeleteCacheUnusedABFile(FileUtils.LocalConfigDir, FileUtils.LocalConfigDir + CUrlManager.ConfigFileName);
            _LocalConfigFileVerList.Clear();
            _ConfigNeedUpdateVerList.Clear();
        }



        if (_carBinFileVerLstDic != null && _carBinFileVerLstDic.Count > 0 )
        {
            foreach (KeyValuePair<string, FileVerInfoList> fileInfo in _carBinFileVerLstDic)
            {
                fileInfo.Value.Save(fileInfo.Key);

                // Each per-archive list prunes the folder it is stored in.
                DeleteCacheUnusedABFile(Path.GetDirectoryName(fileInfo.Key) + FileUtils.DirectorySeparatorString,
                                        fileInfo.Key);
                fileInfo.Value.Clear();
            }
            _carBinFileVerLstDic.Clear();
        }

    }


    /// <summary>
    /// Membership of the archive's base name in _smallFile decides the last Un7zFile argument.
    /// </summary>
    private void DoDecompression()
    {
        state = Enum_CheckState.INSTALL_UNZIP;

        string fileName = listneedUnzipres[0];
        bool isCopyFile = true;
        if (_smallFile.ContainsKey(Path.GetFileNameWithoutExtension(fileName)))
        {
            isCopyFile = false;
        }

        CAppLogPrint.InfoFormat("DoDecompression ------ {0}", fileName);
        file_7z = new Un7zFile(listneedUnzipres[0], string.Empty, OnUn7zFileFinshed, false, true, isCopyFile);

    }

    /// <summary>
    /// Same chain as the other unpack handlers; a failure is recorded but the chain goes on, and
    /// the last archive leads to deleteAndSave and DYNAMIC_OVER.
    /// </summary>
    private void OnUn7zFileFinshed(bool succeed, string fileName, byte[] buffer, string error)
    {
        if (succeed == false)
        {
            // 通知服务器解压失败
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DecompressionError_39, "OnUn7zFileFinshed");
        }

        FileUtils.DeleteFile(FileUtils.LocalDataDir + fileName);
        listneedUnzipres.Remove(fileName);
        _lCurrentLength++;

        if (listneedUnzipres.Count > 0)
        {
            DoDecompression();
        }
        else
        {
            if (stopWatch != null)
            {
                stopWatch.Stop();
                CAppLogPrint.InfoFormat("______________________________________DeCompress takes time:" + stopWatch.Elapsed.TotalSeconds.ToString());
                stopWatch = null;
            }
            // finished

            RecordCostTime("解压总花费时间");
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_DecompressionEnd_38, "OnUn7zFileFinshed");
            float endtime = Utils.GetGameRunningTime();
            CAppLogPrint.InfoFormat("un7z end time--{0}, dif:{1}, count--{2}",endtime, (endtime - fun7begin), listneedUnzipres.Count);

            deleteAndSave();
            state = Enum_CheckState.DYNAMIC_OVER;
        }
    }

    /// <summary>
    /// Reloads tables after the update: LOAD_CONFIG is set before the first yield, tables come from
    /// the cached config files with configUpdate or through LoadConfigs otherwise, resource
    /// managers are set up for dynamic asset bundles, and success is posted once update() has
    /// driven loadProgress to 1.
    /// </summary>
    private IEnumerator LoadConfig()
    {
        StatisticsAnalysisManager.getInstance().LoadConfig();

        RecordStartTime();
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_LoadConfigStart_40, "检测更新完成后重新加载新配置");

        state = Enum_CheckState.LOAD_CONFIG;

        yield return new WaitForSecondsRealtime(0.01f);
        
        //不打图片、不打UI的时候用
        if (ConfigData.configUpdate)
        {
            yield return LoadConfigFromAB();
        }
        else
        {
            yield return CoroutineManager.StartCoroutine(LoadConfigs.DownloadConfigBundle("gametable.bytes", true));
        }
        if (ConfigData.eResSource == EResSource.Res_Ab && ConfigData.dynamicLoad)
        {
            if (ConfigData.selfDen)
            {
                yield return Resource.ResourceManager.Init_Resm_Self(false);
            }
            else
            {
                yield return Resource.ResourceManager.Init_ResM(false);
            }
        }
        
        // Waits on the progress that update() computes for LOAD_CONFIG.
        yield return new WaitUntil(() => loadProgress >= 1);
        RecordCostTime("加载配置表花费时间");

        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_LoadConfigEnd_41, "检测更新完成后重新加载新配置完成");
        Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CheckFinishStatrGame_6, "资源检测完成，开始游戏");

        CAppLogPrint.InfoFormat("检测完成，开始游戏！ 检测完成，开始游戏！ 检测完成，开始游戏！ 检测完成，开始游戏！ ");
        UpdateResult(EUpdateType.EUpdate_Succeed, "检测完成，开始游戏！");
        state = Enum_CheckState.LOAD_OVER;
    }

    /// <summary>
    /// Loads tables, language text and the word filter from the cached config folder in that order,
    /// each waiting for the previous one.
    /// </summary>
    private IEnumerator LoadConfigFromAB()
    {
        yield return DownloadConfigBundle("gametable.bytes");//不打图片、不打UI的时候用
        yield return DownloadConfigBundle("languages.bytes");//不打图片、不打UI的时候用
        yield return DownloadConfigBundle("words.assetbundle");//不打图片、不打UI的时候用
    }

    /// <summary>
    /// 下载配置表
    /// </summary>
    /// <param name="directoryName">文件名</param>
    public IEnumerator DownloadConfigBundle(string directoryName)
    {
        string filePathName = "File:///" + FileUtils.LocalDataDir + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/" + FileUtils._ConfigDir + "/" + directoryName;
        Resource.DownloadItem paramFileDown = Resource.DownloadManager.GetDownload(filePathName, filePathName);
        if (directoryName.Equals("gametable.bytes"))
        {
            paramFileDown.LoadCompletedEvent += OnGameTableDatDown;
        }
        else if (directoryName.Equals("languages.bytes"))
        {
            paramFileDown.LoadCompletedEvent += OnLanguagesDatDown;
        }
        else if (directoryName.Equals("words.assetbundle"))
        {
            paramFileDown.LoadCompletedEvent += OnWordsFileDown;
        }
        while (!paramFileDown.IsDone)
        {
            yield return null;
        }

        yield return true;
    }

    /// <summary>
    /// Asset-bundle form of the table load; DownloadConfigBundle attaches the byte form instead.
    /// </summary>
    private void OnGameTableFileDown(Resource.DownloadItem item)
    {
        UnityEngine.Object[] objs = item.www.assetBundle.LoadAllAssets();
        TableInit.CloseFile();
        CoroutineManager.StartCoroutine(TableInit.InitTableWithCallback(objs, TableInitCallbackProgress));
    }

    /// <summary>
    /// Splits the byte file into name-to-bytes entries, closes the current tables and rebuilds
    /// them, reporting progress through TableInitCallbackProgress.
    /// </summary>
    private void OnGameTableDatDown(Resource.DownloadItem item)
    {
        byte[] bs = item.www.bytes;
        Dictionary<string, byte[]> gameTableFileList = FileUtils.ParseBytes(bs);
        TableInit.CloseFile();

        CoroutineManager.StartCoroutine(TableInit.InitTableWithCallback(gameTableFileList, TableInitCallbackProgress));
        
    }

    /// <summary>
    /// 语言包加载
    /// </summary>
    private void OnLanguagesFileDown(Resource.DownloadItem item)
    {
        // Asset-bundle form of the language load.
        UnityEngine.Object[] itemObject = item.www.assetBundle.LoadAllAssets();
        Language.InitCreateByBytes(itemObject, false);
    }

    /// <summary>
    /// 语言包加载
    /// </summary>
    private void OnLanguagesDatDown(Resource.DownloadItem item)
    {
        // Byte form of the language load, attached by DownloadConfigBundle.
        byte[] bs = item.www.bytes;
        Dictionary<string, byte[]> itemObject = FileUtils.ParseBytes(bs);
        Language.InitCreateByBytes(itemObject, false);
    }

    /// <summary>
    /// 单词过滤包
    /// </summary>
    /// <param name="item"></param>
    private void OnWordsFileDown(Resource.DownloadItem item)
    {
        // Loads the word filter from the bundle's assets.
        UnityEngine.Object[] itemObject = item.www.assetBundle.LoadAllAssets();
        WordFilter.InitCreateAB(itemObject);
    }

    /// <summary>
    /// 加载配置进度回掉
    /// </summary>
    /// <param name="total"></param>
    /// <param name="current"></param>
    private void TableInitCallbackProgress(int total, int current)
    {
        // Called by TableInit while tables load; update() turns the pair into progress.
        totalConfigCount = total;
        currentConfigCount = current;
    }


    /// <summary>
    /// 下载错误信息
    /// </summary>
    /// <param name="eState"></param>
    /// <param name="file"></param>
    /// <param name="error"></param>
    private void DownLoadError(Enum_CheckState eState, string file, string error)
    {
        // The failure state is set before the dialog, so update() reports loadError from the next
        // frame; only the states listed below get a retry dialog.
        state = Enum_CheckState.DOWNLOAD_FAIL;
        loadError = "DownLoadError file----" + file + ", error----" + error;
        CAppLogPrint.ErrorFormat("DownLoadError file----{0}, error----{1}", file, error);

        // Each retry button calls the start method of the failed step.
        if (eState == Enum_CheckState.DOWNLOAD_ADDRESS)
        {
            UIPublicManager.OpenNetError(RerChongShi_Address, "CommonText_NetTip",
                                                              "CommonText_CheckNet");
        }
        else if (eState == Enum_CheckState.DOWNLOAD_PictureFileList)
        {
            UIPublicManager.OpenNetError(RerChongShi_PictureList, "CommonText_NetTip",
                                                                  "CommonText_CheckNet");
        }
        else if (eState == Enum_CheckState.DOWNLOAD_UIFileList)
        {
            UIPublicManager.OpenNetError(RerChongShi_UIList, "CommonText_NetTip",
                                                                  "CommonText_CheckNet");
        }
        else if (eState == Enum_CheckState.DOWNLOAD_xracingFileList)
        {
            UIPublicManager.OpenNetError(RerChongShi_xracingList, "CommonText_NetTip",
                                                                  "CommonText_CheckNet");
        }
        else if(eState == Enum_CheckState.DOWNLOAD_ZipBin)
        {
            UIPublicManager.OpenNetError(RerChongShi_ZipBin, "CommonText_NetTip",
                                                              "CommonText_CheckNet");
        }
        else if (eState == Enum_CheckState.DOWNLOAD_XracingZip)
        {
            UIPublicManager.OpenNetError(RerChongShi_XracingZip, "CommonText_NetTip",
                                                                  "CommonText_CheckNet");
        }
        else if (eState == Enum_CheckState.DOWNLOAD_PictureZip)
        {
            UIPublicManager.OpenNetError(RerChongShi_PictureZip, "CommonText_NetTip",
                                                                  "CommonText_CheckNet");
        }
        else if (eState == Enum_CheckState.DOWNLOAD_UIZip)
        {
            UIPublicManager.OpenNetError(RerChongShi_UIZip, "CommonText_NetTip",
                                                                  "CommonText_CheckNet");
        }
        else if (eState == Enum_CheckState.DOWNLOAD_NOTICE)
        {
            UIPublicManager.OpenNetError(RerChongShi_Notice, "CommonText_NetTip",
                                                             "CommonText_CheckNet");
        }
        else if (eState == Enum_CheckState.DOWNLOAD_ConfigFileList)
        {
            UIPublicManager.OpenNetError(RerChongShi_ConfigList, "CommonText_NetTip",
                                                            "CommonText_CheckNet");
        }
        else if (eState == Enum_CheckState.DOWNLOAD_RESOURCE)
        {
            UIPublicManager.OpenNetError(RerChongShi_UpdateDownload, "CommonText_NetTip",
                                                                     "CommonText_CheckNet");
        }
        else if (eState == Enum_CheckState.DOWNLOAD_RESOURCE_ZIP)
        {
            UIPublicManager.OpenNetError(RerChongShi_UpdateDownloadZIP, "CommonText_NetTip",
                                                                        "CommonText_CheckNet");
        }
        else if (eState == Enum_CheckState.DOWNLOAD_VERSION)
        {
            UIPublicManager.OpenNetError(RerChongShi_Version, "CommonText_NetTip",
                                                               "CommonText_CheckNet");
        }
        else if (eState == Enum_CheckState.DOWNLOAD_ZipFileList)
        {
            UIPublicManager.OpenNetError(RerChongShi_DownloadZipFileList, "CommonText_NetTip",
                                                               "CommonText_CheckNet");
        }
        else if (eState == Enum_CheckState.CHECK_ZipFileList)
        {
            UIPublicManager.OpenNetError(RerChongShi_CheckZipFileList, "CommonText_NetTip",
                                                               "CommonText_CheckNet");
        }
        else if (eState == Enum_CheckState.DOWNLOAD_DLL)
        {
            UIPublicManager.OpenNetError(RerChongShi_Dll, "CommonText_NetTip",
                                                               "CommonText_CheckNet");
        }
       

    }

    /// <summary>
    /// Retry handlers, one per failed step; each restarts that step from its beginning.
    /// </summary>
    private void RerChongShi_Address()
    {
        StartDownloadAddress();
    }

    private void RerChongShi_PictureList()
    {
        StartDownloadPictureList();
    }
    private void RerChongShi_UIList()
    {
        StartDownloadUIList();
    }
    private void RerChongShi_xracingList()
    {
        StartDownloadxracingList();
    }
    /// <summary>
    /// Retrying the zip-bin list goes through the fixed-archive chain of StartDownloadNetZip.
    /// </summary>
    private void RerChongShi_ZipBin()
    {
        StartDownloadNetZip(CUrlManager.ZipFileName);
    }
    private void RerChongShi_XracingZip()
    {
        StartDownloadNetZip(CUrlManager.FileXracingZip);
    }
    private void RerChongShi_PictureZip()
    {
        StartDownloadNetZip(CUrlManager.FilePictureZip);
    }
    private void RerChongShi_UIZip()
    {
        StartDownloadNetZip(CUrlManager.FileUIZip);
    }
    private void RerChongShi_Notice()
    {
        StartDownloadNotice();
    }
    private void RerChongShi_ConfigList()
    {
        StartDownloadConfigList();
    }

    private void RerChongShi_Version()
    {
        StartDownloadVersion();
    }

    private void RerChongShi_DownloadZipFileList()
    {
        DownloadZipFileList();
    }

    /// <summary>
    /// Requests the same per-archive list again; _wangFileList still names it.
    /// </summary>
    private void RerChongShi_CheckZipFileList()
    {
        StartDownloadCarBinList();
    }

    private void RerChongShi_Dll()
    {
        OnStartDownloadDLL();
    }

    /// <summary>
    /// Leaves DOWNLOAD_FAIL so update() shows download progress again, then restarts the queue with
    /// the requeued file at its head.
    /// </summary>
    private void RerChongShi_UpdateDownload()
    {
        state = Enum_CheckState.DOWNLOAD_RESOURCE;
        UpdateDownloadFiles();
    }

    /// <summary>
    /// Same as RerChongShi_UpdateDownload for the archive queue.
    /// </summary>
    private void RerChongShi_UpdateDownloadZIP()
    {
        state = Enum_CheckState.DOWNLOAD_RESOURCE_ZIP;
        UpdateDownloadZipFiles();
    }

    /// <summary>
    /// Reruns the copy decision after the user frees space.
    /// </summary>
    private void RerChongShi_ZipHandle()
    {
        StartCopyZipFiles();
    }

    private void OnQuit()
    {
        Client.QuitGame();
    }

    /// <summary>
    /// Destroys every download handle and the file verifier and empties loadFileVerList; called
    /// before each list comparison in the older flow.
    /// </summary>
    private void Clean()
    {
        ClearAddressDown();
        ClearNoticeDown();
        ClearVersionDown();
        ClearPictureDown();
        ClearUIDown();
        ClearxracingDown();
        ClearConfigDown();
        ClearXracingZipDown();
        ClearZipBinDown();
        ClearPictureZipDown();
        ClearUIZipDown();

        if (_filecc != null)
        {
            _filecc.Destroy();
            _filecc = null;
        }

        if (appDownload != null)
        {
            appDownload.Destroy();
            appDownload = null;
        }
        if (fileListDownload != null)
        {
            fileListDownload.Destroy();
            fileListDownload = null;
        }

        loadFileVerList.Clear();
    }

    /// <summary>
    /// Each Clear method destroys one handle and drops the reference.
    /// </summary>
    private void ClearAddressDown()
    {
        if (addressDownload != null)
        {
            addressDownload.Destroy();
            addressDownload = null;
        }
    }

    private void ClearNoticeDown()
    {
        if (noticeDownload != null)
        {
            noticeDownload.Destroy();
            noticeDownload = null;
        }
    }

    private void ClearVersionDown()
    {
        if (versionDownload != null)
        {
            versionDownload.Destroy();
            versionDownload = null;
        }
    }

    private void ClearPictureDown()
    {
        if (pictureListDownload != null)
        {
            pictureListDownload.Destroy();
            pictureListDownload = null;
        }
    }

    private void ClearUIDown()
    {
        if (uiListDownload != null)
        {
            uiListDownload.Destroy();
            uiListDownload = null;
        }
    }

    private void ClearxracingDown()
    {
        if (xracingListDownload != null)
        {
            xracingListDownload.Destroy();
            xracingListDownload = null;
        }
    }

    private void ClearConfigDown()
    {
        if (configListDownload != null)
        {
            configListDownload.Destroy();
            configListDownload = null;
        }
    }
    private void ClearZipBinDown()
    {
        if (zipBinDownload != null)
        {
            zipBinDownload.Destroy();
            zipBinDownload = null;
        }
    }
    private void ClearXracingZipDown()
    {
        if (xracingZipDownload != null)
        {
            xracingZipDownload.Destroy();
            xracingZipDownload = null;
        }
    }
    private void ClearPictureZipDown()
    {
        if (pictureZipDownload != null)
        {
            pictureZipDownload.Destroy();
            pictureZipDownload = null;
        }
    }
    private void ClearUIZipDown()
    {
        if (uiZipDownload != null)
        {
            uiZipDownload.Destroy();
            uiZipDownload = null;
        }
    }
    public static string GetDLLUrl()
    {
        string url = CUrlManager.res_downurl + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + FileUtils.DirectorySeparatorString + ConfigData.NewVersion + FileUtils.DirectorySeparatorString + CUrlManager.DLLFileName;

        url = url.Replace(FileUtils.DoubleDirectorySeparatorString, FileUtils.DirectorySeparatorString);
        url = url.Replace(FileUtils.ReverseDirectorySeparatorString, FileUtils.DirectorySeparatorString);
        url = url.Insert(5, FileUtils.DirectorySeparatorString);
        return url;
    }

    /// <summary>
    /// 开始下载
    /// </summary>
    public void OnStartDownload()
    {
        // Both branches open the app download page after a short wait.
        CAppLogPrint.InfoFormat("OnStartDownload");

        if (Application.platform == RuntimePlatform.Android)
        {
            CoroutineManager.StartCoroutine(OpenDownNewApk());
        }
        else
        {
            CoroutineManager.StartCoroutine(OpenDownNewApk());
        }
    }

    /// <summary>
    /// 开始下载
    /// </summary>
    public void OnStartDownloadDLL()
    {
        // Only the Windows editor and Android download the DLL; other platforms do nothing here.
        CAppLogPrint.InfoFormat("OnStartDownloadDLL");
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            CoroutineManager.StartCoroutine(loadDLLAsset());
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            CoroutineManager.StartCoroutine(loadDLLAsset());
        }
    }

    /// <summary>
    /// 开始下载APK
    /// </summary>
    public IEnumerator OpenDownNewApk()
    {

        // Opens the app download URL from the address file after 0.3 seconds.
        string strUrl = ConfigData.HttpApplicationDownLoadPath;

        yield return new WaitForSeconds(0.3f);

        CAppLogPrint.InfoFormat("strUrl:{0}", strUrl);

        Application.OpenURL(strUrl);

    }

    /// <summary>
    /// Downloads the DLL into wwwProgress so update() can show bytes; success needs no error and
    /// non-empty text. On Android the bytes are saved to the app's files folder; then the new
    /// version is saved and the application restarted. A failure opens the DLL retry dialog.
    /// </summary>
    private IEnumerator loadDLLAsset()
    {
        string url = GetDLLUrl();
        CAppLogPrint.InfoFormat("---------> 加载DLL 开始  url {0}", url);
        byte[] bytes = null;
        bool bisSucceed = false;
        string strE = string.Empty;
        wwwProgress = new WWW(url);

        yield return wwwProgress;

        if (wwwProgress.isDone && string.IsNullOrEmpty(wwwProgress.error))
        {
            if (!string.IsNullOrEmpty(wwwProgress.text))
            {
                bytes = wwwProgress.bytes;
                bisSucceed = true;
            }
            else
            {
                strE = wwwProgress.error;
                CAppLogPrint.ErrorFormat("---------> 加载DLL内容为空");
            }
        }
        else
        {
            strE = wwwProgress.error;
            CAppLogPrint.ErrorFormat("---------> 加载DLL内容Error  wwwProgress.error {0}", strE);
        }
        wwwProgress.Dispose();
        wwwProgress = null;

        if (bisSucceed)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                string dataPath = Application.dataPath;
                CAppLogPrint.InfoFormat("Application.dataPath  " + dataPath);

                // The package name is taken from dataPath between com. and the first hyphen:
                // /data/app/com.a.b-1/base.apk gives com.a.b.
                int nStart = dataPath.IndexOf("com.");
                int nEnd = dataPath.IndexOf("-");

                string packageName = dataPath.Substring(nStart, nEnd - nStart);

                string strSavePath = string.Empty;
                if (Application.platform == RuntimePlatform.Android)
                {
                    strSavePath = "/data/data/" + packageName + "/files/";
                }
                else
                {
                    strSavePath = Application.persistentDataPath + "/";
                }

                //将返回的数据写入文件中 
                FileUtils.SaveBytes(strSavePath, CUrlManager.DLLFileName, bytes);
            }

            CAppLogPrint.InfoFormat("---------> 版本号更新之前 CurrentVersion: {0} NewVersion: {1}", ConfigData.CurrentVersion, ConfigData.NewVersion);

            // The version is saved before the restart, so the next launch sees the DLL's version
            // as current.
            SaveVersion(ConfigData.NewVersion);
            CAppLogPrint.InfoFormat("---------> 版本号更新之后 CurrentVersion: {0} NewVersion: {1}", ConfigData.CurrentVersion, ConfigData.NewVersion);
            yield return new WaitForEndOfFrame();
            Singleton<PlatformManager>.Instance.platform.RestartApplication();
        }
        else
        {
            DownLoadError(Enum_CheckState.DOWNLOAD_DLL, url, strE); 
        }

    }

    #region 记录数据
    /// <summary>
    /// 开始记录
    /// </summary>
    private void RecordStartTime()
    {
        // Marks the start of a timed step.
        startTime = Utils.GetRealTimeSceneStartup();
    }

    /// <summary>
    /// 结束记录
    /// </summary>
    /// <param name="descStr"></param>
    private void RecordCostTime(string descStr)
    {
        // Computes the seconds since the last RecordStartTime; descStr names the step.
        endTime = Utils.GetRealTimeSceneStartup();
        float endTemp = endTime - startTime;
    }
    #endregion
    #endregion
    #endregion

}
