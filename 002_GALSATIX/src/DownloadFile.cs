/*
 * Downloads one remote file and hands its bytes to a callback from the frame update, by one of two
 * paths. The `fullUrl` constructor runs `OnStartDownload` on a worker thread: a blocking
 * `HttpWebRequest` read into memory, optionally written to `pathfileName`. The other constructors
 * go through `Initialize` and `StreamLargeFileStartOrResume`: a BestHTTP streamed request whose
 * fragments `ProcessFragments` appends to a ".temp" file. On success that file is moved to the
 * final path when saving, then read back whole. Both paths end in `Finshed`, which only records
 * the outcome. `update` polls that record, delivers it once and samples download speed.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.IO;
using UnityEngine;
using System.Text;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using BestHTTP;

/// <summary>
/// 支持下载的时候带参数的版本
/// </summary>
public class DownloadFile : UpdateComponent {
    /// <summary>
    /// 下载回调
    /// </summary>
    /// <param name="fileName">下载的文件名[文件名根url有关，如果放到dir目录下，这里fileName==dir+name]</param>
    /// <param name="buffer">下载的数据缓存</param>
    /// <param name="error">是否成功错误信息</param>
    public delegate void DownloadCallback(bool succeed, string fileName, byte[] buffer, string error);

    /// <summary>
    /// Largest chunk read per `Stream.Read` in `OnStartDownload`.
    /// </summary>
    private const long c_ReadLength = 8192;

    /// <summary>
    /// These three flags are the handoff between the download side (worker thread or HTTP callback)
    /// and `update`. `bFinshed` is set by `Finshed`, and `bOver` stops a second callback.
    /// </summary>
    private bool bOver = false;//是否已经回调
    private bool bFinshed = false;//是否下载完毕
    private bool bSucceed = false;//标识下载成功
    private string mError = string.Empty;//下载错误
    private byte[] mBuffer = null;//下载缓存

    /// <summary>
    /// Built once per instance, and later normalised and given its scheme separator back.
    /// </summary>
    private StringBuilder url = new StringBuilder(string.Empty);//远程地址
    private bool save = false;//是否保存文件
    private bool breakpoint = false;//断点续传
    private long version = 1;//资源下载版本号
    private long localVersion = 0;//本地资源版本号
    private string name = string.Empty;//文件名
    /// <summary>
    /// Starts at 1 so that `Percent` divides by a non-zero value before any length is known.
    /// </summary>
    private long length = 1;//文件长度
    private long current = 1;//文件当前长度
    private string pathfileName;//全路径文件
    private long speed = 0;//下载速度
    private long lastCount = 0;//最后长度
    private float lastTime = 0;//最后时间
    private string status = string.Empty;

    /// <summary>
    /// Byte size of each streamed fragment requested from BestHTTP.
    /// </summary>
    private int fragmentSize = 65536;

    public Thread thread;
    private DownloadCallback callBack = null;

    private string strTempDowningFilePath;

    private HTTPRequest request;
    private float _progress = 0;

    /// <summary>
    /// From the latest "content-length" header in the streamed path. It stays 0 when the header is
    /// absent, and `_progress` is then not updated.
    /// </summary>
    private int nFileTotalLength = 0;//文件总长度

    /// <summary>
    /// Running count of streamed bytes appended to the temp file. A positive value turns into a
    /// Range header on the next `StreamLargeFileStartOrResume`.
    /// </summary>
    private int nDownloadedLength;//一开始，所有分段都没有下载

    /// <summary>
    /// Takes an already complete URL and uses the threaded `HttpWebRequest` path. `name` stays
    /// empty, so `pathfileName` here is the bare local data directory.
    /// </summary>
    public DownloadFile(string fullUrl, DownloadCallback callback)
    {
        Singleton<UpdateComponentManager>.Instance.AddUpdateComponent(this, eUpdateSpace.UpdateTime_None);
        bFinshed = false;
        name = string.Empty;
        save = false;
        breakpoint = false;
        version = 0;
        localVersion = 0;
        url.AppendFormat(fullUrl);
        url.Replace(FileUtils.DoubleDirectorySeparatorString, FileUtils.DirectorySeparatorString);
        url.Replace(FileUtils.ReverseDirectorySeparatorString, FileUtils.DirectorySeparatorString);
        if (url.ToString().StartsWith("https", StringComparison.OrdinalIgnoreCase))
        {
            // Puts one separator back right after the scheme's colon: index 6 follows "https:" and
            // index 5 follows "http:". The replacements above may have collapsed the scheme's two
            // slashes into one.
            url.Insert(6, FileUtils.DirectorySeparatorString);
        }
        else
        {
            url.Insert(5, FileUtils.DirectorySeparatorString);
        }
        pathfileName = FileUtils.LocalDataDir + name;
        CAppLogPrint.InfoFormat("downFileURL ------ {0}----- pathfileName--------{1}", url, pathfileName);
        callBack = callback;
        // Everything the worker reads (url, save, callBack) is set before the thread starts.
        thread = ThreadManager.GetInstance().StartThread(OnStartDownload);
    }

    /// <summary>
    /// 构造函数[使用完以后自动销毁]
    /// </summary>
    /// <param name="fileName">文件名</param>
    /// <param name="dir">文件下载路径</param>
    /// <param name="saveFile">是否保存</param>
    /// <param name="callback">回调函数</param>
    public DownloadFile(string fileName, string dir, DownloadCallback callback, bool saveFile)
    {
        Initialize(fileName, dir, callback, saveFile, false, 0, 0);
    }

    /// <summary>
    /// 构造函数[使用完以后自动销毁]
    /// </summary>
    /// <param name="fileName">文件名</param>
    /// <param name="dir">文件下载路径</param>
    /// <param name="saveFile">是否保存</param>
    /// <param name="resume">是否断点续传</param>
    /// <param name="callback">回调函数</param>
    public DownloadFile(string fileName, string dir, DownloadCallback callback, bool saveFile, bool resume)
    {
        Initialize(fileName, dir, callback, saveFile, resume, 0, 0);
    }

    /// <summary>
    /// 构造函数[使用完以后自动销毁]
    /// </summary>
    /// <param name="fileName">文件名</param>
    /// <param name="dir">文件下载路径</param>
    /// <param name="callback">回调函数</param>
    /// <param name="fileVersion">文件版本[用于断点续传]</param>
    public DownloadFile(string fileName, string dir, DownloadCallback callback, long fileVersion, long localFileVersion)
    {
        // Streams without saving. The callback gets the bytes read from the temp file, which is
        // left in place.
        Initialize(fileName, dir, callback, false, true, fileVersion, localFileVersion);
    }

    /// <summary>
    /// 下载的文件名
    /// </summary>
    public string Name
    {
        get
        {
            return name;
        }
    }

    /// <summary>
    /// 下载的文件总字节数.
    /// </summary>
    public long Length
    {
        get
        {
            return length;
        }
    }

    /// <summary>
    /// 下载的字节数.
    /// </summary>
    public long Current
    {
        get
        {
            return current;
        }
    }

    /// <summary>
    /// 当前下载速度.
    /// </summary>
    public long Speed
    {
        get
        {
            return speed;
        }
    }

    /// <summary>
    /// 下载百分比.
    /// </summary>
    public float Percent
    {
        get
        {
            // Example: current 4096 and length 8192 give 0.5. In the streamed path `length` is
            // never updated and stays 1, so this is the byte count, not a ratio.
            return Convert.ToSingle(Convert.ToDouble(current) / Convert.ToDouble(length));
        }
    }

    public int NFileTotalLength
    {
        get
        {
            return nFileTotalLength;
        }
    }

    public float progress
    {
        get
        {
            return _progress;
        }
    }

    public int DownloadedLength
    {
        get
        {
            return nDownloadedLength;
        }
    }

    /// <summary>
    /// 中止未完成的流传输请求
    /// </summary>
    private void StreamAbort()
    {
        // Only a request that has not reached Finished is aborted. Clearing the handlers first
        // keeps the abort from running the completion logic and calling `Finshed`.
        if (request != null && request.State < BestHTTP.HTTPRequestStates.Finished)
        {
            request.OnProgress = null;
            request.Callback = null;
            request.Abort();
        }
    }

    private void FileFinishDown()
    {
        // Renames the completed temp file to the final path. This only happens in the `save`
        // branch below.
        System.IO.File.Move(strTempDowningFilePath, pathfileName);
    }

    // Start or resume the download
    private void StreamLargeFileStartOrResume()
    {
        // Create and process the request, store the returned reference to be able to show download progress info
        request = new HTTPRequest(new Uri(url.ToString()), delegate(HTTPRequest req, HTTPResponse resp)
        {
            // Set by any non-success outcome. After the switch it records one failure with the
            // current `status` as the error text.
            bool bFailed = false;
            switch (req.State)
            {
                // The request is currently processed, the streamed fragments can be processed here.
                case HTTPRequestStates.Processing:
                    // Using Fragments is more memory-friendly, but will cost more cpu time. Also here you can process the downloaded content real-time, 
                    // because even if a previously started download is resumed this function will get only the newly downloaded content.

                    string totalLength = resp.GetFirstHeaderValue("content-length");
                    if (!string.IsNullOrEmpty(totalLength)) {
                        // Read on every Processing callback, so the last header seen wins.
                        nFileTotalLength = int.Parse(totalLength);
                    }
                    // A streamed response without content-length leaves the total unknown. This
                    // batch of fragments is still written below.
                    ProcessFragments(resp.GetStreamedFragments());
                    status = "Processing";

                    break;

                // Ok, the request finished. Now check the result
                case HTTPRequestStates.Finished:
                    // There is an interesting case here!
                    // If you abort a resend process with resume logic, the request’s IsSuccess will return true, 
                    // but the length of the file is not equal to the SaveTo stream’s length.
                    // This is because the finished event always means the request has been finished.In this case not entirely handled!

                    // If the response has the content-type value and the content type is not type of text/html
                    string contentType = resp.GetFirstHeaderValue("content-type");

                    // A success status is not enough: a "text/html" body is treated as a server
                    // error page and ends in the failure branch.
                    if (resp.IsSuccess && contentType != "text/html")
                    {
                        // Try to read out remaining fragments
                        ProcessFragments(resp.GetStreamedFragments());

                        // Ok, all fragments written to the SaveTo stream and saved.
                        if (resp.IsStreamingFinished)
                        {
                            status = "Streaming finished!";
                            // Clears the field so `StreamAbort` no longer targets a completed
                            // request.
                            request = null;

                            // Copy If Save
                            string combineSavePath = pathfileName;

                            if (save)
                            {
                                FileFinishDown();
                            }
                            else
                            {
                                // When not saving, the data stays in the temp file and is read
                                // from there.
                                combineSavePath = strTempDowningFilePath;
                            }
                            // 释放该文件流[防止File被其他程序占用]
                            using (System.IO.FileStream inFile = new System.IO.FileStream(combineSavePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                            {
                                // The whole file is read into memory and handed to the callback.
                                // Opening with FileShare.Read and closing in the `using` releases
                                // the handle before the callback runs.
                                byte[] buffer = new byte[inFile.Length];
                                inFile.Read(buffer, 0, buffer.Length);
                                inFile.Close();

                                Finshed(true, buffer);
                            }
                        } else {
                            // Success but the stream is not fully drained. Nothing is reported,
                            // and a later callback is expected to finish it.
                            status = "Processing";
                        }
                    }
                    else
                    {
                        // The request finished without any problem.
                        status = string.Format("Request finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
                                                        resp.StatusCode,
                                                        resp.Message,
                                                        resp.DataAsText);
                        Debug.LogWarning(status);
                        bFailed = true;
                    }

                    break;

                // In case of an error
                case HTTPRequestStates.Error:
                    status = "Request Finished with Error! " + (req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception");
                    Debug.LogError(status);
                    bFailed = true;

                    break;

                case HTTPRequestStates.Aborted:
                    status = "Request Aborted!";
                    Debug.LogWarning(status);
                    bFailed = true;

                    break;

                case HTTPRequestStates.ConnectionTimedOut:
                    status = "Connection Timed Out!";
                    Debug.LogError(status);
                    bFailed = true;

                    break;

                case HTTPRequestStates.TimedOut:
                    status = "Processing the request Timed Out!";
                    Debug.LogError(status);
                    bFailed = true;

                    break;

                case HTTPRequestStates.SocketError:
                    status = "socket error !";
                    Debug.LogError(status);
                    bFailed = true;

                    break;

                default:
                    status = "HTTPRequest error !";
                    Debug.LogError(status);
                    bFailed = true;

                    break;
            }

            // Every case except Processing and a successful Finished lands here.
            if (bFailed)
            {
                request = null;
                Finshed(false, null, status);
            }
        }
        );

        // 断点回复
        if (nDownloadedLength > 0)
        {
            // Asks the server to continue from the byte count already written, so appended
            // fragments follow the existing temp data.
            request.SetRangeHeader(nDownloadedLength);
        }
        else
        {
            nDownloadedLength = 0;
        }

        // 分片下载
        request.DisableCache = true; // already saving to a file, so turn off caching
        // Streaming hands the data over in fragments instead of one buffer. `ProcessFragments`
        // writes each batch to disk as it arrives.
        request.UseStreaming = true;
        request.StreamFragmentSize = fragmentSize;
        // Send the request to the server
        request.Send();
    }

    /// <summary>
    /// Every time streaming progress 每次流传输的进度,以保存流文件到本地
    /// </summary>
    private void ProcessFragments(List<byte[]> fragments)
    {
        // Null or empty batches are ignored, so repeated Processing callbacks without new data do
        // nothing.
        if (fragments != null && fragments.Count > 0)
        {
            string savedDir = System.IO.Path.GetDirectoryName(pathfileName);
            FileUtils.CreateDirIfNotExist(savedDir);

            if (string.IsNullOrEmpty(strTempDowningFilePath))
            {
                // The temp path is chosen on the first non-empty batch. At that moment any old
                // temp file and old final file are deleted, so appending starts from a zero-length
                // file.
                strTempDowningFilePath = FileUtils.ReplaceFileExtension(pathfileName, "temp");
                // 如果临时文件原来就存在，应该删除，长度为0
                if (System.IO.File.Exists(strTempDowningFilePath))
                {
                    System.IO.File.Delete(strTempDowningFilePath);
                }
                // 如果文件在最终位置存在，应该删除，长度为0
                if (System.IO.File.Exists(pathfileName))
                {
                    System.IO.File.Delete(pathfileName);
                }
            }

            // FileMode.Append creates the file if needed and adds each fragment after earlier
            // ones, in list order.
            using (System.IO.FileStream saveStream = new System.IO.FileStream(strTempDowningFilePath, System.IO.FileMode.Append))
            {
                for (int i = 0; i < fragments.Count; ++i)
                {
                    saveStream.Write(fragments[i], 0, fragments[i].Length);
                }
            }

            // Example: two 65536-byte fragments add 131072 to `nDownloadedLength`, and `current`
            // mirrors it for `Speed` and `Current`.
            for (int i = 0; i < fragments.Count; ++i)
            {
                nDownloadedLength += fragments[i].Length;
                current = nDownloadedLength;
            }

            if (nFileTotalLength > 0)
            {
                _progress = (float)nDownloadedLength / (float)nFileTotalLength;
            }
        }
    }

    private void Initialize(string fileName, string dir, DownloadCallback callback, bool saveFile, bool resume, long fileVersion, long localFileVersion)
    {
        Singleton<UpdateComponentManager>.Instance.AddUpdateComponent(this, eUpdateSpace.UpdateTime_None);
        bFinshed = false;
        name = fileName;
        save = saveFile;
        breakpoint = resume;
        version = fileVersion;
        localVersion = localFileVersion;
        // The remote address is the resource base URL, then the platform folder, `dir` and `name`,
        // joined by separators and then normalised like the full-URL constructor.
        url.AppendFormat(CUrlManager.res_downurl + ABHelp.GetPlatformFolderForAssetBundles(Application.platform) + FileUtils.DirectorySeparatorString + dir + FileUtils.DirectorySeparatorString + name);
        url.Replace(FileUtils.DoubleDirectorySeparatorString, FileUtils.DirectorySeparatorString);
        url.Replace(FileUtils.ReverseDirectorySeparatorString, FileUtils.DirectorySeparatorString);
        if (url.ToString().StartsWith("https", StringComparison.OrdinalIgnoreCase))
        {
            url.Insert(6, FileUtils.DirectorySeparatorString);
        }
        else
        {
            url.Insert(5, FileUtils.DirectorySeparatorString);
        }
        pathfileName = FileUtils.LocalDataDir + name;
        CAppLogPrint.InfoFormat("downFileURL ------ {0}----- pathfileName--------{1}", url, pathfileName);
        callBack = callback;
        // Unlike the full-URL constructor, no worker thread is started here; the streamed request
        // is sent directly.
        StreamLargeFileStartOrResume();
    }

    ~DownloadFile()
    {
        CAppLogPrint.InfoFormat("~DownloadFile   ~~~~~~~~~~~");
        Singleton<UpdateComponentManager>.Instance.DelUpdateComponent(this);
    }

    /// <summary>
    /// Records the outcome without calling the callback; `update` delivers it on its next pass.
    /// </summary>
    private void Finshed(bool succeed, byte[] buffer = null, string error = "")
    {
        bFinshed = true;
        bSucceed = succeed;
        mBuffer = buffer;
        mError = error;
    }

    #region 每帧执行
    /// <summary>
    /// Runs every frame from the update manager. It either delivers the result once or samples
    /// speed.
    /// </summary>
    public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime)
    {
        if (this.bOver)
        {
            return;
        }
        if (bFinshed)
        {
            bOver = true;
            if (callBack != null)
            {
                if (!bSucceed) {
                    CAppLogPrint.ErrorFormat("下载失败  " + pathfileName);
                }
                // Drops the buffer reference after the callback so the bytes are not held by this
                // instance.
                callBack(bSucceed, name, mBuffer, mError);
                mBuffer = null;
            }
        }
        else if (Time.time > lastTime)
        {
            // Samples at most once per second of game time. `speed` is the byte growth since the
            // previous sample, e.g. current going from 10000 to 42768 gives 32768.
            lastTime = Time.time + 1;
            speed = current - lastCount;
            lastCount = current;
        }
    }
    #endregion


    #region 销毁
    /// <summary>
    /// Stops the worker thread and unregisters from updates. It does not abort a streamed BestHTTP
    /// request.
    /// </summary>
    public void Destroy()
    {
        CAppLogPrint.InfoFormat("ThreadManager.GetInstance().StopThread");
        ThreadManager.GetInstance().StopThread(thread);
        CAppLogPrint.InfoFormat("Destroy   ~~~~~~~~~~~");
        Singleton<UpdateComponentManager>.Instance.DelUpdateComponent(this);
    }
    #endregion

    /// <summary>
    /// Accepts a server certificate only when there are no SSL policy errors.
    /// </summary>
    private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
    {
        return errors == SslPolicyErrors.None;
    }

    /// <summary>
    /// 开始下载
    /// </summary>
    public void OnStartDownload()
    {
        try
        {
            lastCount = 0;
            current = 0;
            byte[] buffer = new byte[c_ReadLength];
            HttpWebRequest httpWebRequest = null;
            if (url.ToString().StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                // Sets the validation callback on the process-wide `ServicePointManager`, so it
                // applies to every later `WebRequest` in the app, not only this one.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                httpWebRequest = WebRequest.Create(url.ToString()) as HttpWebRequest;
                httpWebRequest.ProtocolVersion = HttpVersion.Version10;
            }
            else
            {
                httpWebRequest = (HttpWebRequest)WebRequest.Create(url.ToString());
            }

            if (httpWebRequest == null)
            {
                CAppLogPrint.InfoFormat("httpWebRequest ================================null========{0}",url.ToString());
            }

            // Forty seconds, covering `GetResponse` and the stream reads.
            httpWebRequest.Timeout = 40000;
            HttpWebResponse httpWebRespond = (HttpWebResponse)httpWebRequest.GetResponse();

            if (httpWebRespond == null)
            {
                CAppLogPrint.InfoFormat("httpWebResponse ================================null");
            }

            // Anything other than 200 OK, or an HTML body, is reported as a failure with no error
            // text.
            if (httpWebRespond.StatusCode == System.Net.HttpStatusCode.OK && httpWebRespond.ContentType != "text/html")
            {
                long total = httpWebRespond.ContentLength;
                // A negative ContentLength means the size is unknown; `length` then starts at 1
                // and follows `current` as bytes arrive.
                length = total < 0 ? 1 : total;
                System.IO.Stream stream = httpWebRespond.GetResponseStream();
                if (stream == null)
                {
                    CAppLogPrint.InfoFormat("stream ================================null");
                }
                CAppLogPrint.InfoFormat("stream 111111111111111111111111");
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                // With a known size the loop ends once exactly `length` bytes are read. Example:
                // 20000 bytes are read as 8192, 8192, then 3616. With an unknown size it only ends
                // when a read returns 0.
                while (total < 0 || current < length)
                {
                    long readLength = (total < 0 || length - current > c_ReadLength) ? c_ReadLength : (length - current);
                    int nRead = stream.Read(buffer, 0, Convert.ToInt32(readLength));
                    if (nRead > 0)
                    {
                        current += nRead;
                        memoryStream.Write(buffer, 0, nRead);
                        if (total < 0)
                        {
                            length = current;
                        }
                    }
                    else if (total < 0)
                    {
                        break;
                    }
                    else
                    {
                        CAppLogPrint.ErrorFormat("读取到 0 字节");
                        // A zero read before the known length is reached is a truncated body; the
                        // exception is caught below and reported as a failure.
                        throw new IOException("读取到 0 字节");
                    }
                }

                stream.Dispose();
                stream.Close();

                byte[] fileBytes = null;
                fileBytes = memoryStream.ToArray();
                // Saving writes the full buffer to `pathfileName`. The callback gets the bytes
                // whether or not they were saved.
                if (save)
                {
                    FileUtils.CreateFile(pathfileName, fileBytes);
                    memoryStream.Dispose();
                    memoryStream.Close();
                }
                Finshed(true, fileBytes);
                fileBytes = null;
            }
            else
            {
                Finshed(false);
            }

            buffer = null;
            if (httpWebRespond != null)
            {
                httpWebRespond.Close();
                httpWebRespond = null;
            }

            if (httpWebRequest != null)
            {
                httpWebRequest.Abort();
                httpWebRequest = null;
            }
        }
        catch (Exception e)
        {
            // Any exception on this thread becomes a failure whose error text is the exception
            // message.
            Finshed(false, null, e.Message);
        }
    }

}
