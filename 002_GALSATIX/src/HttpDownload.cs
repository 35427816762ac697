/*
 * Downloads a URL into a local file asynchronously, resuming from where an earlier attempt
 * stopped, and reports progress through callbacks. DownLoad stores the callbacks and calls
 * StartDownload. StartDownload loads the saved position from the ".cfg" state file and requests
 * the bytes from that offset. Once the response arrives, ContinueDownload opens the local file and
 * starts a chain of reads; each ReadCallBack writes one chunk and requests the next. The callbacks
 * run on thread-pool threads and only set fields and flags. Update reads those flags on the main
 * thread, fires the callbacks, saves progress, retries failures and destroys the GameObject when
 * done.
 */
using System;
using System.IO;
using System.Net;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Http文件下载，异步操作
/// 使用此功能需要帮HttpDownload挂接在一个物体上
/// 示例：
/// DownLoad(url, loadPath, download => // 开始下载之前
///{
///}, download => // 下载成功之后的回调
///{
///}, download => // 下载中的回调
///{
///}, download => // 下载失败后的回调
///{
///});
/// </summary>
class HttpDownload : MonoBehaviour
{

    /// <summary>
    /// Carries the request through the async callbacks. Each access to response or streamResponse
    /// calls request.GetResponse() again.
    /// </summary>
    internal class RequestState
    {
        // This class stores the State of the request.
        public static readonly int BUFFER_SIZE = 4096;
        /// <summary>
        /// One 4096-byte buffer for the whole chain. The next BeginRead is issued only after the
        /// previous chunk is ended and written, so two reads never fill it at once.
        /// </summary>
        public byte[] BufferRead = new byte[BUFFER_SIZE];

        public RequestState(string url, HttpWebRequest req)
        {
            Url = url;
            request = req;
        }

        public HttpWebRequest request { get; private set; }

        public WebResponse response
        {
            get { return request.GetResponse();}
        }

        public Stream streamResponse
        {
            get{return response.GetResponseStream();}
        }

        public string Url { get; private set; }
    }

    internal class FileState
    {
        public string file;
        public string statefile;
        public int position;
        public long totalLen;
        public const string STATE_FILE_EXT = ".cfg";
        public FileState(string file)
        {
            this.file = file;
            this.statefile = file + STATE_FILE_EXT;
            this.position = 0;
            this.totalLen = 0;
        }

        public void SetLength(long value)
        {
            totalLen = value;
        }
        public void Update(int position)
        {    
            this.position = position;
        }

        /// <summary>
        /// Save when file received, ext: *.cfg
        /// </summary>
        public void Save()
        {
            // OpenOrCreate does not discard old bytes, so SetLength(0) truncates first. The file
            // then holds exactly the 4 + 8 = 12 bytes written below.
            using (FileStream stateStream = new FileStream(statefile, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                stateStream.SetLength(0);
                BinaryWriter binaryWrite = new BinaryWriter(stateStream);
                binaryWrite.Write(position);
                binaryWrite.Write(totalLen);
                binaryWrite.Flush();
                binaryWrite.Close();
            }
        }
        /// <summary>
        /// Leaves position and totalLen at their constructor values of 0 when the state file is
        /// missing or empty, so the download starts from the beginning. The data file is also
        /// opened with OpenOrCreate, which creates it empty if absent.
        /// </summary>
        public void Load()
        {
            //Resume Logic
            if (FileUtils.IsFileExist(statefile) == false)
                return;

            using (FileStream stateStream = new FileStream(statefile, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                using (FileStream fileStream = new FileStream(file, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    if (stateStream.Length == 0)
                    {
                        return;
                    }
                    BinaryReader binrrd = new BinaryReader(stateStream);
                    position = binrrd.ReadInt32();
                    totalLen = binrrd.ReadInt64();
                    binrrd.Close();
                }
            }
        }
        public void Remove()
        {
            Debug.Log("Remove File:" + statefile);
            FileUtils.DeleteFile(statefile);
        }
    }

    #region Property Define
    /// <summary>
    /// Bytes the server reported for this response only, or -1 when it sent no length. On a resumed
    /// request this is the remainder, not the file size.
    /// </summary>
    public long ContentLength { get; private set; }

    public long TotalLength { get; private set; }

    /// <summary>
    /// Number of retries Update allows before the failure callback runs.
    /// </summary>
    const int _MaxFailCount = 10;

    const int DefaultTimeout = 100;

    int _FailCount = 0;

    // state
    bool _bDownloadComplete = false;

    /// <summary>
    /// Backed by _FileState, so every advance here is what the next Save writes. The setter
    /// truncates the value to int.
    /// </summary>
    public long Position
    {
		get { return _FileState.position; }
        set { _FileState.position = (int)value; }
	}

    public string Url { get; private set; }

    string _LocalFile = null;

    public string LocalFile { get { return _LocalFile; } }

    private Stream _FileStream = null;

    FileState _FileState = null;

    RequestState requestState = null;


    /// <summary>
    /// 文件下载进度
    /// </summary>
    public float Progress
    {
        get
        {
            // Before a response the total is 0; returning 0 avoids dividing 0 by 0.
            if(TotalLength == 0)
            {
                return 0;
            }

            // Position 2048 of TotalLength 8192 gives 0.25.
            return (float)Position / (float)TotalLength;
        }
    }
    /// <summary>
    /// 文件下载是否完成
    /// </summary>
    public bool IsDone
    {
        get
        {
            // Before any response both values are 0, so this reads true until ResponseCallback
            // sets the total.
            return Position == TotalLength;
        }
    }

    /// <summary>
    /// A failure is signalled only by a non-empty ErrorMessage; Update clears it to start a retry.
    /// </summary>
    bool IsDownloadFailed { get { return (string.IsNullOrEmpty(ErrorMessage) == false); } }

    public string ErrorMessage { get; private set; }
    bool IsDestroy { get; set; }
    #endregion

    #region Delegate Define
    /// <summary>
    /// 下载请求回应后、尚未开始下载时执行
    /// </summary>
    System.Action<HttpDownload> _downloadBeforeAction;
    /// <summary>
    /// 下载完成回调
    /// </summary>
    System.Action<HttpDownload> _downloadCompleteAction;
    /// <summary>
    /// 下载失败回调
    /// </summary>
    System.Action<HttpDownload> _downloadFailedAction;
    /// <summary>
    /// 下载过程中
    /// </summary>
    System.Action<HttpDownload> _downloadIngAction;
    #endregion

    #region Download Define
    /// <summary>
    /// 上次下载进度
    /// </summary>
    float _LastProgress = 0f;
    /// <summary>
    /// 等待下载
    /// </summary>
    bool _bWaitDownloading = false;
    /// <summary>
    /// 下载之前
    /// </summary>
    bool _bBeforeDownloading = false;
    #endregion

    #region HttpWebRequest Map Callback Function
    /// <summary>
    /// Handle Timeout
    /// </summary>
    /// <param name="state"></param>
    /// <param name="timedOut"></param>
    private static void TimeoutCallback(object state, bool timedOut)
    {
        // Matches the (state, timedOut) shape of a wait-handle callback. It aborts only when the
        // wait timed out and state is an HttpWebRequest; other states are ignored.
        if (timedOut)
        {
            var request = state as HttpWebRequest;
            if (request != null)
            {
                request.Abort();
            }
        }
    }
    #endregion

    /// <summary>
    /// 创建一个HTTP下载文件系统
    /// </summary>
    /// <returns></returns>
    public static HttpDownload New()
    {
        // The component must sit on a scene object, because Update is what delivers every
        // callback.
        GameObject go = new GameObject("HttpDownload");
        go.name = "HttpDownload";

        HttpDownload httpDownload = go.AddComponent<HttpDownload>();
        return httpDownload;
    }

    /// <summary>
    /// 回调函数
    /// </summary>
    /// <param name="asyncResult"></param>
    private void ReadCallBack(IAsyncResult asyncResult)
    {
        // Runs on a thread-pool thread. Each read that returns bytes writes them, advances
        // Position and issues the next BeginRead with this same method, until a read returns 0.
        // For 10000 remaining bytes, reads return at most 4096 each (for example 4096, 4096,
        // 1808), then 0.
        try
        {
            RequestState myRequestState = (RequestState)asyncResult.AsyncState;
            Stream responseStream = myRequestState.streamResponse;
            int read = responseStream.EndRead(asyncResult);
            // After OnDestroy has closed _FileStream, the chain stops here instead of writing.
            if (IsDestroy == true)
            {
                return;
            }
            
            if (read > 0)
            {
                WriteBuffer(myRequestState.BufferRead, 0, read);
                Position += read;
                IAsyncResult ar = responseStream.BeginRead(
                    myRequestState.BufferRead,  0, RequestState.BUFFER_SIZE,
                    new AsyncCallback(ReadCallBack), myRequestState
                );
            }
            else
            {
                responseStream.Close();
                // A negative ContentLength means the server gave no length, so whatever arrived is
                // taken as the whole file. Otherwise, stopping short of TotalLength is recorded as
                // a failure, and Update retries from the current Position.
                if (IsDone || ContentLength < 0)
                {
                    TotalLength = Position;
                    _FileState.SetLength(TotalLength);
                    SetDownloadComplete();
                }
                else
                {
                    SetDownloadFailed(new Exception("文件下载未完成异常,请重试!!"));
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            // Errors from closing are swallowed, so the original exception is still the one
            // recorded.
            try { ((RequestState)asyncResult.AsyncState).response.Close(); } catch (Exception) { }
            SetDownloadFailed(e);
        }
    }
    /// <summary>
    /// 回调函数
    /// </summary>
    /// <param name="asyncResult"></param>
    private void ResponseCallback(IAsyncResult asyncResult)
    {
        // Example: resuming at 3000 of a 10000-byte file, a 206 reply with ContentLength 7000
        // gives TotalLength 10000. A 200 reply resets Position to 0, so TotalLength becomes the
        // full length. Setting _bWaitDownloading lets Update start working, and SetBeforeDownload
        // makes the before-callback fire there on the main thread.
        try
        {
            RequestState myRequestState = (RequestState)asyncResult.AsyncState;
            HttpWebRequest myHttpWebRequest = myRequestState.request;

            HttpWebResponse myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.EndGetResponse(asyncResult);
            Stream responseStream = myHttpWebResponse.GetResponseStream();

            Debug.Log("File length:" + myHttpWebResponse.ContentLength);

            Debug.Log("File Position:" + myHttpWebResponse.Headers);

            // A server that ignores the range sends the whole file, which is written from the start.
            if (myHttpWebResponse.StatusCode != HttpStatusCode.PartialContent)
                Position = 0;
            // With no length header this is -1, so TotalLength is provisional until ReadCallBack
            // replaces it with the final Position.
            ContentLength = (int)myHttpWebResponse.ContentLength;
            TotalLength = ContentLength + Position;
            _bWaitDownloading = true;

            _FileState.SetLength(TotalLength);
            SetBeforeDownload();
        }catch(Exception e)
        {
            Debug.LogException(e);
            SetDownloadFailed(e);
        }
    }
    /// <summary>
    /// 继续下载
    /// </summary>
    public void ContinueDownload()
    {
        // Does nothing until ResponseCallback or a failure has set _bWaitDownloading. It reads
        // from the RequestState made by the latest StartDownload.
        if (_bWaitDownloading == false)
            return;

        InitLocalStream();
        IAsyncResult ar = requestState.streamResponse.BeginRead(requestState.BufferRead, 0,
               RequestState.BUFFER_SIZE, new AsyncCallback(ReadCallBack), requestState);
        if (IsDone)
        {
            SetDownloadComplete();
        }
    }
    /// <summary>
    /// Init with length and position
    /// </summary>
    private void InitLocalStream()
    {
        // Opens the file only once per component. A start at 0 truncates stale bytes from an
        // earlier file. A resume seeks to Position, so new chunks follow the bytes already kept.
        if (_FileStream == null)
        {
            // The state is saved before the file is opened, so a file being written always has one.
            SaveFileState();
            _FileStream = new FileStream(_LocalFile, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            if (Position == 0)
                _FileStream.SetLength(0);
            _FileStream.Position = Position;
        }
    }
    /// <summary>
    /// 从url下载文件到localPath
    /// </summary>
    /// <param name="url"></param>
    /// <param name="localPath"></param>
    public void DownLoad(string url, string localPath,
        System.Action<HttpDownload> beforeAction = null,
        System.Action<HttpDownload> completeAction = null,
        System.Action<HttpDownload> loadingAction = null,
        System.Action<HttpDownload> loadFailedAction = null)
    {
        // Every callback may be null; each caller checks before invoking.
        _LocalFile = localPath;
        Url = url;

        _downloadBeforeAction = beforeAction;
        _downloadCompleteAction = completeAction;
        _downloadIngAction = loadingAction;
        _downloadFailedAction = loadFailedAction;

        StartDownload();
    }
    /// <summary>
    /// 从url下载文件到localPath
    /// </summary>
    private void StartDownload()
    {
        // Update also calls this for retries. The state file is loaded only on the first call, so
        // a retry resumes from the in-memory Position. AddRange(0) asks for the whole file. Each
        // call replaces requestState.
        Debug.Log("down url from: " + Url);
        try
        {
            // 检测本地文件
            if (_FileState == null)
            {
                _FileState = new FileState(_LocalFile);
                _FileState.Load();
            }
            //do not escape twice. escape twice may change the url and cause NG      
            string encurl = System.Uri.EscapeUriString(Url);
            HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(new System.Uri(encurl));

            //Range
            Debug.Log("start with:" + Position);
            myHttpWebRequest.AddRange((int)Position);
            
            // Set current state
            requestState = new RequestState(Url, myHttpWebRequest);
            IAsyncResult r = myHttpWebRequest.BeginGetResponse(new AsyncCallback(ResponseCallback), requestState);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            // An error while building the request skips the retry count and reports failure at
            // once.
            DidDownloadFailed();
        }
    }


    void OnDestroy()
    {
        // Tells a pending ReadCallBack to stop before its file stream is closed below.
        IsDestroy = true;
        if (_FileStream != null)
        {
            _FileStream.Close();
            _FileStream = null;
        }
    }
    /// <summary>
    /// Main-thread pump, idle until a callback sets _bWaitDownloading. The steps run in order: the
    /// before-callback once, the progress callback and a state save whenever Progress changed, then
    /// completion and failure handling.
    /// </summary>
    void Update()
    {
        if (_bWaitDownloading == false)
            return;

        if(_bBeforeDownloading)
        {
            _bBeforeDownloading = false;
            DidBeforeDownload();
        }

        if(_LastProgress != Progress)
        {
            _LastProgress = Progress;
            DidDownloadUpdate();
        }

        if(_bDownloadComplete)
        {
            DidDownloadComplete();
            AutoDestroy();
        }
        if(IsDownloadFailed)
        {
            Debug.Log(ErrorMessage);
            // _FailCount values 0 to 9 pass this check, giving up to 10 retries; the 11th failure
            // reports and destroys.
            if(_FailCount++ < _MaxFailCount)
            {
                // 下载超时,重新下载
                ErrorMessage = string.Empty;
                Debug.Log("Retry [" + _FailCount + "/" + _MaxFailCount + "] Download:{" + Url + "}");
                StartDownload();
            }
            else
            {
                DidDownloadFailed();
                AutoDestroy();
            }
        }
    }
    /// <summary>
    /// 自动摧毁
    /// </summary>
    void AutoDestroy()
    {
        // Unity's Destroy takes effect at the end of the frame, so the rest of the current Update
        // still runs.
        Object.Destroy(gameObject);
    }
    void SetBeforeDownload()
    {
        _bBeforeDownloading = true;
    }
    void DidBeforeDownload()
    {
        if(_downloadBeforeAction != null)
        {
            _downloadBeforeAction(this);
        }
    }
    /// <summary>
    /// 下载中状态
    /// </summary>
    void DidDownloadUpdate()
    {
        if (_downloadIngAction != null)
        {
            _downloadIngAction(this);
        }
        // 保存进度
        SaveFileState();
    }
    /// <summary>
    /// 下载遇到异常
    /// </summary>
    /// <param name="e"></param>
    void SetDownloadFailed(System.Exception e)
    {
        // Also sets _bWaitDownloading, so Update sees failures that happen before any response
        // arrives.
        _bWaitDownloading = true;
        ErrorMessage = e.Message;
        // Failure is reported from Update on the main thread once the retries are used up.
    }
    void DidDownloadFailed()
    {
        Debug.Log("DidDownloadFailed!!!");
        if (_downloadFailedAction != null)
        {
            _downloadFailedAction(this);
        }
        AutoDestroy();
    }
    /// <summary>
    /// 下载完成
    /// </summary>
    void SetDownloadComplete()
    {
        // Called from worker threads; it only sets flags, and Update runs the callback.
        Debug.Log("Complete!!!");
        _bWaitDownloading = true;
        _bDownloadComplete = true;
    }
    void DidDownloadComplete()
    {
        Debug.Log("Did Complete!!!");
        if (_downloadCompleteAction != null)
        {
            _downloadCompleteAction(this);
        }
        // The state file is deleted after the callback; CheckDownLoadComplete takes a file with no
        // state as complete.
        _FileState.Remove();
        
        AutoDestroy();
    }
    void SaveFileState()
    {
        _FileState.Save();
    }
   
	/// <summary>
	/// Flushing each chunk keeps the bytes on disk level with the Position that the state file
	/// records.
	/// </summary>
	void WriteBuffer(byte[] buff, int from, int count)
	{
        _FileStream.Write(buff, from, count);
        _FileStream.Flush();
	}
    /// <summary>
    /// The path given is the data file. Its ".cfg" state is removed when the download completes, so
    /// a file with none is complete; otherwise the state must show position equal to a nonzero total.
    /// </summary>
    public static bool CheckDownLoadComplete(string file)
    {
        if(FileUtils.IsFileExist(file))
        {
            var statue = new FileState(file);
            if (FileUtils.IsFileExist(statue.statefile) == false)
                return true;
            statue.Load();
            // A data file without its state file counts as complete. With a state file, 500 of
            // 1000 or 0 of 0 gives false. A missing data file gives false even when a state file
            // exists.
            return (statue.position == statue.totalLen && statue.totalLen > 0);
        }

        return false;
    }
}
