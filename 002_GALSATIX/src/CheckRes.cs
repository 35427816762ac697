/*
 * Runs a resource update check as a state machine. For each named file list it loads and verifies
 * the local copy, downloads the server copy and compares the two. Added files are queued for
 * download; in 7z mode, one archive per changed list is queued instead. Queued files download at
 * most two at a time, while update reports byte progress to a dialog each frame. When the queue
 * drains, Finshed registers the local entries in ResourceManager._ResList, unpacks any archives
 * one after another, and then runs the caller's action once. Each async callback checks the
 * current state, and the download map is guarded by a lock.
 */
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;
using Resource;

public class CheckRes : Singleton<CheckRes>, UpdateComponent
{
    /// <summary>
    /// Phases in pipeline order. Several callbacks compare against these values and ignore results
    /// that arrive in the wrong phase.
    /// </summary>
    public enum Enum_CheckRes
    {
        CheckRes_None = 0,
        CheckRes_LocalFILELIST,
        CheckRes_FILELIST,
        CheckRes_CHECK,
        CheckRes_CHECKFINISH,
        CheckRes_RESOURCE,       
        CheckRes_UNZIP,   
        CheckRes_FAIL,
        CheckRes_OVER,
        CheckRes_Max,
    }    
    private Enum_CheckRes _stateRes = Enum_CheckRes.CheckRes_None;
    private float loadProgress = 0f;
    private string loadFilesDesc = string.Empty;
    private string loadError = string.Empty;
    private DownloadFile fileListDownload = null;
    /// <summary>
    /// Downloads finished in the current download run.
    /// </summary>
    private int _iCurrent = 0;
    /// <summary>
    /// During downloading, the bytes of finished downloads; during unpacking, the number of
    /// archives unpacked so far.
    /// </summary>
    private long _lCurrentLength = 0L;
    private long _lLastLength = 0L;
    private long _lSpeed = 0L;
    private float _fLastTime = 0f;
    /// <summary>
    /// Denominator for progress: total bytes queued for download, or the archive count once
    /// unpacking starts.
    /// </summary>
    private long _AllCountLength = 0L;
    /// <summary>
    /// In-flight downloads keyed by file name, at most two at once; always accessed under lock
    /// (downloadList).
    /// </summary>
    private volatile Dictionary<string, DownloadFile> downloadList = new Dictionary<string, DownloadFile>();
    /// <summary>
    /// Queue of paths still to download; the head is taken first and a failed file is put back at
    /// the head.
    /// </summary>
    private List<string> loadFileVerList = new List<string>();
    private FileVerInfoList _LocalFileVerList = new FileVerInfoList();
    private FileVerInfoList _ServerFileVerList = new FileVerInfoList();
    private CheckFile _filecc = null;
    private string _strDownFileList = string.Empty;
    private string _strDownDir = string.Empty;
    private string _strLocalFilePath = string.Empty;
    private UIDialogOkAndCancel _dialogDown = null;
    private System.Action _actionAfter = null;
    private Enum_FileListType _efileListType = Enum_FileListType.FileList_Max;
    /// <summary>
    /// Number of file lists to process; compared with _iCurrentFileListIndex in
    /// checkfilelistFinish.
    /// </summary>
    private int _iAllDownFileList = 0;
    private int _iCurrentFileListIndex = 0;
    private List<string> _FileListName = null;   
    /// <summary>
    /// Re-entry guard for Initialize, cleared by CallBack and ClearDataInfo.
    /// </summary>
    private bool _bisBegin = false;
    private int _iDownfileCount = 0;
    //7z
    private List<string> listneedUnzipres = new List<string>();
    /// <summary>
    /// In 7z mode, names of file lists that reported at least one added file; CheckNeedDown maps
    /// each to its archive.
    /// </summary>
    private List<string> listneedDownZip = new List<string>();
    private Un7zFile file_7z = null;
    public CheckRes()
    {
        // Registers for per-frame update calls for the lifetime of the singleton; the finalizer
        // unregisters.
        Singleton<UpdateComponentManager>.Instance.AddUpdateComponent(this, eUpdateSpace.UpdateTime_None);
  
    }
    ~CheckRes()
    {
        Singleton<UpdateComponentManager>.Instance.DelUpdateComponent(this);
    }
    public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime)
    {      
        if (state == Enum_CheckRes.CheckRes_RESOURCE)
        {
            // Progress counts finished bytes plus the partial bytes of each active download. For
            // example, 2,000,000 finished plus 1,000,000 in flight against 4,000,000 total gives
            // 0.75.
            long curLenth = _lCurrentLength;
            lock (downloadList)
            {
                foreach (var d in downloadList)
                {
                    curLenth += d.Value.Current;
                }
            }
            // The speed sample is taken about once a second and equals the bytes gained since the
            // previous sample.
            _fLastTime += Time.deltaTime;
            if (_fLastTime > 1.0f)
            {
                _lSpeed = curLenth - _lLastLength;
                _lLastLength = curLenth;
                _fLastTime = 0.0f;
            }
            loadProgress = (float)curLenth / (float)_AllCountLength;
            loadFilesDesc = string.Format("正在下载数据包：{0}/{1}", Utils.GetHumanReadSize(curLenth), Utils.GetHumanReadSize(_AllCountLength));
            if (_dialogDown != null)
            {               
                 _dialogDown.SetDownloadProgress(loadProgress, loadFilesDesc, string.Empty);
                 // In 7z mode the dialog stays open after downloading, because the unpack phase
                 // reuses it.
                 if (loadProgress >= 1.0f && !ConfigData.res7z)
                 {
                     Singleton<GUIManager>.Instance.RemovePanel<UIDialogOkAndCancel>();
                     _dialogDown = null;
                 }
            }
        }
        else if (state == Enum_CheckRes.CheckRes_CHECKFINISH)
        {
            if (fileListDownload != null)
            {
                fileListDownload.Destroy();
                fileListDownload = null;
            }
        }
        else if (state == Enum_CheckRes.CheckRes_UNZIP)
        {
            long prog = 0L;
            long all = 0L;

            if (file_7z != null)
            {
                // The unpacker's counters are read under the same lock DoDecompression holds while
                // destroying it.
                lock (file_7z)
                {
                    prog = file_7z.progress[0];
                    all = file_7z.iallcount;
                }
            }
            long curLenth = _lCurrentLength;
            // A zero total shows 0 progress instead of dividing by zero.
            if (all == 0)
            {
                loadProgress = 0;
            }
            else
            {
                loadProgress = (float)prog / (float)all;
            }
            // Shows the archive being unpacked as one-based: with 3 archives and 1 already done,
            // it reads "2/3".
            loadFilesDesc = string.Format("正在解压数据包：{0}/{1}", curLenth + 1, _AllCountLength);
            if (_dialogDown != null)
            {
                _dialogDown.SetDownloadProgress(loadProgress, loadFilesDesc, string.Empty);
                if (loadProgress >= 1.0f && ConfigData.res7z)
                {
                    Singleton<GUIManager>.Instance.RemovePanel<UIDialogOkAndCancel>();
                    _dialogDown = null;
                }
            }
        }
        else if (state == Enum_CheckRes.CheckRes_OVER)
        {
            // Runs every frame while the state stays OVER; Clean only destroys what still exists,
            // so repeated calls do no further work.
            Clean();          
        }
        
    }
    private Enum_CheckRes state
    {
        get
        {
           
            return _stateRes;
        }
        set 
        {
            _stateRes = value;
        }
    }
    
    public void Initialize(string downFileName, Enum_FileListType eFileListType, System.Action actionAfter)
    {
        // Ignored while a run is active. CallBack clears the guard and runs the stored action
        // once.
        if (_bisBegin)
            return;
        _bisBegin = true;
        _actionAfter = actionAfter;
        CallBack();
    }
    public void Initialize(List<string> downFileName,  Enum_FileListType eFileListType, System.Action actionAfter)
    {
        if (_bisBegin)
            return;
        _bisBegin = true;
        _actionAfter = actionAfter;
        CallBack();            
    }
	private void Initialize_downfile(string downFileName, Enum_FileListType eFileListType)
	{
		// Processes one file list: it builds the list's name and local path from the list type,
		// then verifies the local copy or skips straight to the server download.
		state = Enum_CheckRes.CheckRes_LocalFILELIST;
        _LocalFileVerList.Clear();
        _strLocalFilePath = string.Empty;
		
	    _strDownFileList = downFileName + CUrlManager.FileListFileName__Suffix;
		string localDataDir = FileUtils.LocalDataDir;
        switch (eFileListType)
        {
            case Enum_FileListType.FileList_FileList:
                // For a plain file list, _strDownDir is not reassigned, so the download uses
                // whatever directory it already holds.
                _strLocalFilePath = FileUtils.LocalDataDir + _strDownFileList;    
                break;
            case Enum_FileListType.FileList_CarData:                   
                // Car data lists live under the platform bundle folder in "cardata/<name>", both
                // on the server and locally.
                _strDownDir = ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + "/cardata/" + downFileName;
                _strLocalFilePath = FileUtils.LocalDataDir + _strDownDir + "/" + _strDownFileList;
                break;
            default:
                break;
        }
        // An unrecognised list type leaves the path empty, so this list is skipped and processing
        // moves to the next one.
        if (string.IsNullOrEmpty(_strLocalFilePath))
        {
            checkfilelistFinish();
            CAppLogPrint.ErrorFormat("error ----------- error {0}", downFileName);
            return;
        }
		if (FileUtils.IsFileExist(_strLocalFilePath))
		{
            _LocalFileVerList.Load(_strLocalFilePath);
            // CheckFile verifies the loaded local list and reports through CheckFileCallback.
            _filecc = new CheckFile(_LocalFileVerList, CheckFileCallback);
		}
		else
		{
			// With no local list, the empty list is passed on as if checked, so every server entry
			// will count as added.
			CheckFileCallback(true, _LocalFileVerList, string.Empty);
		}
	}
	public void CheckFileCallback(bool succeed, FileVerInfoList fileList, string error)
	{
		// Drops callbacks arriving after the run has moved to another phase.
		if (state != Enum_CheckRes.CheckRes_LocalFILELIST)
		{
			CAppLogPrint.ErrorFormat("state not same is cur:{0}  real:{1}", Enum_CheckRes.CheckRes_LocalFILELIST, state);
			return;
		}
		if (!succeed)
		{
			// A failed local check skips this list without downloading its server copy.
			checkfilelistFinish();
            CAppLogPrint.ErrorFormat("CheckFileCallback is error");
			return;
		}
		// 检查缺失的文件
		_LocalFileVerList.Clear();
		// The verified result replaces the loaded list before it is compared with the server copy.
		_LocalFileVerList.AddRange(fileList);
		CAppLogPrint.InfoFormat(" 对比资源列表文件，进行更新！！！");
		StartDownloadFileList();
	}
	// 下载列表文件
	public void StartDownloadFileList()
	{
		state = Enum_CheckRes.CheckRes_FILELIST;
            // Keeps the handle so CHECKFINISH, Clean or ClearDataInfo can destroy it.
            fileListDownload = new DownloadFile(_strDownFileList, _strDownDir, OnDownloadFileListFinshed, false);
	}
    private void OnDownloadFileListFinshed(bool succeed, string fileName, byte[] buffer, string error)
    {
        if (state != Enum_CheckRes.CheckRes_FILELIST)
        {
            CAppLogPrint.ErrorFormat("state not same is cur:{0}  real:{1}", Enum_CheckRes.CheckRes_FILELIST, state);
            return;
        }
		if (_filecc != null)
		{
			// The local check is done by now, so its checker is released whether or not the
			// download succeeded.
			_filecc.Destroy();
			_filecc = null;
		}
        if (!succeed)
        {
            // Fails the run and offers a retry that downloads this list again.
            DownLoadError(Enum_CheckRes.CheckRes_FILELIST, fileName, error);
            return;
        }

        state = Enum_CheckRes.CheckRes_CHECK;
        MemoryStream ms = new MemoryStream(buffer);
        StreamReader reader = new StreamReader(ms);
        _ServerFileVerList.Clear();
        _ServerFileVerList.Load(reader);
        reader.Close();
        // The local list is compared with the server list. ADD changes become downloads, and any
        // other change removes that asset from the local list.
        FileVerChangeList changelitst = _LocalFileVerList.CompareTo(_ServerFileVerList);
            
        foreach (FileVerChange change in changelitst)
        {
            if (change.state == FileVerChange.eFileVerChgState.ADD)
            {
                if (ConfigData.res7z)
                {
                    // One archive covers the whole list, so the list's name is recorded once and
                    // the scan stops at the first addition.
                    listneedDownZip.Add(fileName);
                    break;
                }
                else
                {
                    loadFileVerList.Add(change.path);
                    FileVerInfo finfo = _ServerFileVerList.Query(change.path);
                    // The local list takes the server entry now; in non-7z mode it is saved below
                    // with the new versions.
                    _LocalFileVerList.Update(finfo);
                    _AllCountLength += finfo._length;
                }
                
            }
            else
            {
                _LocalFileVerList.RemoveAsset(change.path);
            }
        }
        if (!ConfigData.res7z)
        {
            _LocalFileVerList.Save(_strLocalFilePath);
            CAppLogPrint.InfoFormat("loadFileVerList -- {0} ---- _ServerFileVerList -- {1} ------- _LocalFileVerList -- {2}", loadFileVerList.Count, _ServerFileVerList.Count, _LocalFileVerList.Count);
        }
        checkfilelistFinish();        
    }
    private void checkfilelistFinish()
    {
        // Moves to the next list. For example, with _iAllDownFileList 2, index 1 processes
        // _FileListName[1] and index 2 ends the checking phase.
        _iCurrentFileListIndex++;
        if (_iAllDownFileList <= _iCurrentFileListIndex)
        {
            state = Enum_CheckRes.CheckRes_CHECKFINISH;

            CheckNeedDown();
            
        }
        else
        {
            Initialize_downfile(_FileListName[_iCurrentFileListIndex], _efileListType);
        }
    }
    #region 下载
    public bool CheckNeedDown()
    {
        // 在加载7z压缩包时，统一把需要更新的文件压缩包加载本地。如果没有下载，则下载解压
        if (ConfigData.res7z)
        {
            loadFileVerList.Clear();
            listneedUnzipres.Clear();
            _AllCountLength = 0L;
            if (listneedDownZip.Count > 0)
            {
                foreach (string s in listneedDownZip)
                {
                    string targetfile = s.Replace(CUrlManager.FileListFileName__Suffix, CUrlManager.FileName7z__Suffix);
                    FileVerInfo v7z = ResourceManager._ServerFileVerList7z.QueryFileName(targetfile);
                    if (v7z == null)
                    {
                        CAppLogPrint.ErrorFormat("zip filename is null {0}", targetfile);
                        // An archive missing from the server list is logged and left out, so that
                        // list gets no update.
                        continue;
                    }
                        
                    loadFileVerList.Add(v7z._path);
                    listneedUnzipres.Add(v7z._path);
                    _AllCountLength += v7z._length;
                }
            }
        }
        string info = GetDownLoadTipInfo();
        // An empty tip means nothing is queued. The caller's action runs directly, and Finshed,
        // including resource registration and unpacking, is skipped.
        if (string.IsNullOrEmpty(info))
        {
            CallBack();
            return false;
        }

        StartDownloadUnityFile();
        return true;
    }
    public string GetDownLoadTipInfo()
    {
        string info = string.Empty;
        if (loadFileVerList.Count > 0)
        {
            // Returns the total size in human-readable form, or empty when the queue is empty.
            info = Utils.GetHumanReadSize(_AllCountLength);                      
        }
        return info;
        
    }
    private void OnCancel()
    {
        // Cancelling either the progress dialog or a retry prompt quits the game.
        Client.QuitGame();
    }
    private void OnConfirm()
    {
    }
    public void StartDownloadUnityFile()
    {
        _dialogDown = UIPublicManager.OpenDialogOKAndCancel(OnConfirm, OnCancel, EDialog2.Download, string.Empty, string.Empty);

        //initialize
        _iCurrent = 0;
        _lCurrentLength = 0L;
        _lLastLength = 0L;
        _lSpeed = 0L;
        _fLastTime = 0.0f;

        state = Enum_CheckRes.CheckRes_RESOURCE;
        UpdateDownloadFiles();
    }

    public void UpdateDownloadFiles()
    {
        // Completion is reached only when nothing is queued and nothing is still in flight.
        if (loadFileVerList.Count <= 0 && downloadList.Count <= 0)
        {
            Finshed(true);
            return;
        }

        lock (downloadList)
        {
            // Fills free slots from the queue head until two downloads are active or the queue is
            // empty.
            while (downloadList.Count < 2)
            {
                lock (loadFileVerList)
                {
                    if (loadFileVerList.Count > 0)
                    {
                        string fileName = loadFileVerList[0];
                        loadFileVerList.RemoveAt(0);
                        // Archives are created with an extra true argument that plain files do not
                        // get.
                        if (fileName.EndsWith(CUrlManager.FileName7z__Suffix))
                            downloadList.Add(fileName, new DownloadFile(fileName, string.Empty, OnDownloadUnityFileFinshed, true, true));
                        else
                            downloadList.Add(fileName, new DownloadFile(fileName, string.Empty, OnDownloadUnityFileFinshed, true));
                        _iDownfileCount++;
                        // Every third download started sets Client.ClearMem, then the counter
                        // restarts.
                        if (_iDownfileCount % 3 == 0)
                        {
                            _iDownfileCount = 0;
                            Client.ClearMem = true;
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
    public void OnDownloadUnityFileFinshed(bool succeed, string fileName, byte[] buffer, string error)
    {
        if (!succeed)
        {
            // On failure the file returns to the head of the queue, so a retry downloads it first.
            // Any other active download keeps running.
            DownLoadError(Enum_CheckRes.CheckRes_RESOURCE, fileName, error);
            lock (downloadList)
            {
                lock (loadFileVerList)
                {
                    downloadList[fileName].Destroy();
                    downloadList.Remove(fileName);
                    loadFileVerList.Insert(0, fileName);
                }
            }
            return;
        }

        lock (downloadList)
        {
            downloadList[fileName].Destroy();
            downloadList.Remove(fileName);
        }
        _iCurrent++;
        // Adds the full file size to the finished bytes; this download no longer counts as in
        // flight.
        _lCurrentLength += buffer.LongLength;

        // Refills the free slot; when this was the last file, this call reaches Finshed.
        UpdateDownloadFiles();
    }
    private void DownLoadError(Enum_CheckRes eState, string file, string error)
	{
		// Sets FAIL, removes the progress dialog, and shows a retry prompt for the list or
		// resource phase; other phases get no prompt.
		state = Enum_CheckRes.CheckRes_FAIL;
		loadError = "DownLoadError file----" + file + ", error----" + error;
        CAppLogPrint.ErrorFormat("DownLoadError file----{0}, error----{1}", file, error);
		Singleton<GUIManager>.Instance.RemovePanel<UIDialogOkAndCancel>();
		_dialogDown = null;

		if (eState == Enum_CheckRes.CheckRes_FILELIST)
		{
			UIPublicManager.OpenDialogOKAndCancel(ReChongShi_Filelist, OnCancel, EDialog2.Normal, Language.ValueForKey("CommonText_noticeInfo"), "获取资源列表失败，请检测网络环境后重试！");
		}
		else if (eState == Enum_CheckRes.CheckRes_RESOURCE)
		{
			UIPublicManager.OpenDialogOKAndCancel(ReChongShi_Resource, OnCancel, EDialog2.Normal, Language.ValueForKey("CommonText_noticeInfo"), "资源下载失败，请检测网络环境后重试！");
		}
	}
    private void ReChongShi_Filelist()
    {
        state = Enum_CheckRes.CheckRes_FILELIST;
        StartDownloadFileList();
    }
    private void ReChongShi_Resource()
    {
        state = Enum_CheckRes.CheckRes_RESOURCE;
        // StartDownloadUnityFile resets the finished-byte counter, so the total shrinks by the
        // bytes already done. For example, 10 MB total with 4 MB done becomes a 6 MB run. When
        // only unpacking failed, the queue is empty and the restart goes straight to Finshed,
        // which unpacks again.
        _AllCountLength -= _lCurrentLength;
        StartDownloadUnityFile();
    }

    private void Initdata()
    {
        state = Enum_CheckRes.CheckRes_None;
        listneedDownZip.Clear();
        Clean();
    }
    private void Clean()
    {
        // Releases every pending download and checker, and empties the queue and the local list.
        if (fileListDownload != null)
        {
            fileListDownload.Destroy();
            fileListDownload = null;
        }
        if (_filecc != null)
        {
            _filecc.Destroy();
            _filecc = null;
        }
        _LocalFileVerList.Clear();      

        lock (downloadList)
        {
            foreach (var d in downloadList)
            {
                d.Value.Destroy();
            }
            downloadList.Clear();
        }

        loadFileVerList.Clear();
        _AllCountLength = 0L;
    }


    private void Finshed(bool bCheck)
    {
        CAppLogPrint.InfoFormat("Finshed:::bCheck  {0}", bCheck.ToString());
        // Each key is the last folder plus the file name: a path "a/b/c/x.ab" gives "c/x.ab",
        // mapped to v._fileName. Each path needs at least one '/', or Substring(0, -1) throws. The
        // first entry for a key is kept, and later duplicates are only logged.
        foreach (FileVerInfo v in _LocalFileVerList)
        {
            // 资源文件名
            string fileName = v._path.Substring(v._path.LastIndexOf('/') + 1);
            // unity资源包的相对路径
            string bundlePath = v._path.Substring(0, v._path.LastIndexOf('/'));
            // bundleidname值
            string targetPak = bundlePath.Substring(bundlePath.LastIndexOf('/') + 1) + "/" + fileName;
            if (ResourceManager._ResList.ContainsKey(targetPak))
            {
                CAppLogPrint.ErrorFormat("Key:{0}---value:{1}", targetPak, v._fileName);
            }
            else
            {
                ResourceManager._ResList.Add(targetPak, v._fileName);
            }
        }
        if (listneedUnzipres.Count > 0 && ConfigData.res7z)
        {
            // The counters switch meaning here: the finished count and the total now count
            // archives instead of bytes.
            _lCurrentLength = 0;
            _AllCountLength = listneedUnzipres.Count;
            DoDecompression();
        }
        else 
        {
            state = Enum_CheckRes.CheckRes_OVER;
            CallBack(); 
        }
    }
    #endregion

    private void DoDecompression()
    {
        state = Enum_CheckRes.CheckRes_UNZIP;
        // Archives unpack one at a time, always the first in the queue. Once it is unpacked, the
        // callback removes it and starts the next one.
        string rel = listneedUnzipres[0];
        // The previous unpacker is destroyed under its lock so update cannot read it mid-teardown.
        if (file_7z != null)
        {
            lock (file_7z)
            {
                file_7z.Destroy();
                file_7z = null;
            }
        }
        file_7z = new Un7zFile(listneedUnzipres[0], string.Empty, OnUn7zFileFinshed, false, true, true);
    }
    private void OnUn7zFileFinshed(bool succeed, string fileName, byte[] buffer, string error)
    {
        // A failed archive is kept at the front of the queue, so a retry unpacks it again. An
        // unpacked one is deleted and taken off the queue.
        if (!succeed)
        {
            DownLoadError(Enum_CheckRes.CheckRes_RESOURCE, fileName, error);
            return;
        }
        // The archive is deleted from the local data directory once its contents are unpacked.
        FileUtils.DeleteFile(FileUtils.LocalDataDir + fileName);
        listneedUnzipres.Remove(fileName);
        _lCurrentLength ++;
        if (listneedUnzipres.Count > 0)
        {
            DoDecompression();
        }
        else
        {
            state = Enum_CheckRes.CheckRes_OVER;
            CallBack();
        }
    }
    #region

    private void CallBack()
    {
        // Clears the guard before running the action. The action runs at most once, because it is
        // cleared right after the call.
        _bisBegin = false;
        if (_actionAfter != null)
        {
            Client.ClearMem = true;
            _actionAfter();
            _actionAfter = null;
        }
    }
    #endregion

    #region 清除数据

    public void ClearDataInfo()
    {
        // Resets every field to its starting value, destroys the file list download and active
        // downloads, and replaces the version lists with fresh instances.
        _bisBegin = false;
        _stateRes = Enum_CheckRes.CheckRes_None;
        loadFilesDesc = string.Empty;
        loadError = string.Empty;
        loadProgress = 0f;
        if (fileListDownload != null)
        {
            fileListDownload.Destroy();
            fileListDownload = null;
        }
        if (downloadList != null)
        {
            foreach (var d in downloadList)
            {
                d.Value.Destroy();
            }
            downloadList.Clear();
        }
        if (loadFileVerList != null)
            loadFileVerList.Clear();
        _LocalFileVerList = new FileVerInfoList();
        _ServerFileVerList = new FileVerInfoList();
        _filecc = null;

        _strDownFileList = string.Empty;
        _strDownDir = string.Empty;
        _strLocalFilePath = string.Empty;
        _dialogDown = null;
        _actionAfter = null;
        _efileListType = Enum_FileListType.FileList_Max;
        _iAllDownFileList = 0;
        _iCurrentFileListIndex = 0;
        if (_FileListName != null)
            _FileListName.Clear();

        //7z
        if (listneedUnzipres != null)
            listneedUnzipres.Clear();
        if (listneedDownZip != null)
            listneedDownZip.Clear();

        _iCurrent = 0;
        _lCurrentLength = 0L;
        _lLastLength = 0L;
        _lSpeed = 0L;
        _fLastTime = 0f;
        _AllCountLength = 0L;
    }
    #endregion
}
