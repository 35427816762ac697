/*
 * Filters a list of file entries down to those whose file already exists under the local data
 * directory, doing the disk checks on a worker thread and reporting back from the frame update.
 * The constructor copies the caller's list, registers for per-frame updates and starts the thread.
 * The thread prunes the list and raises the finished flag. Polling `update` then delivers the
 * filtered list to the callback exactly once.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class CheckFile : UpdateComponent {

    public delegate void CheckCallback(bool succeed, FileVerInfoList fl, string error);

    /// <summary>
    /// Set on the first `update` after the thread finishes, so the callback runs once.
    /// </summary>
    private bool bOver = false;//是否已经回调
    private bool bFinshed = false;//是否下载完毕
    private bool bSucceed = false;//标识下载成功

    public Thread thread;
    private CheckCallback callBack = null;

    FileVerInfoList _FileVerList = new FileVerInfoList();
    string datadir = FileUtils.LocalDataDir;

    public CheckFile(FileVerInfoList fileList, CheckCallback callback){
        Initialize(fileList,callback);
    }

    private void Initialize(FileVerInfoList fileList, CheckCallback callback){
        Singleton<UpdateComponentManager>.Instance.AddUpdateComponent(this, eUpdateSpace.UpdateTime_None);
        bFinshed = false;
        bOver=false;
        callBack = callback;
        _FileVerList.Clear();
        _FileVerList.AddRange(fileList);
        // The list is already copied and the callback stored, so the thread sees complete state
        // when it starts.
        thread = ThreadManager.GetInstance().StartThread(OnStartDownload);
    }

    ~CheckFile(){
        Singleton<UpdateComponentManager>.Instance.DelUpdateComponent(this);
    }

    private void Finshed(bool succeed){
        bFinshed = true;
        bSucceed = succeed;
    }

    #region 每帧执行
    /// <summary>
    /// Runs on the update loop, so the callback is not raised on the worker thread. The error
    /// string passed is always empty.
    /// </summary>
    public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime){
        if (this.bOver) {
            return;
        }
        if (bFinshed){
            bOver = true;
            if (callBack != null){
                callBack(bSucceed, _FileVerList, string.Empty);
            }
        }
    }
    #endregion

    #region 销毁
    public void Destroy(){
        CAppLogPrint.InfoFormat("ThreadManager.GetInstance().StopThread");
        ThreadManager.GetInstance().StopThread(thread);
    }
    #endregion

    /// <summary>
    /// 开始下载
    /// </summary>
    public void OnStartDownload(){
        try {
            CAppLogPrint.InfoFormat("对比线程启动 OnStartDownload");
            // Removes every entry whose `datadir + _path` is missing. Example: of entries "a.ab"
            // and "b.ab", only "b.ab" is kept if only it exists locally.
            _FileVerList.RemoveAll(inf =>
            {
                string desFile = string.Empty;
                desFile = datadir + inf._path;
                if (!FileUtils.IsFileExist(desFile))
                {
                    return true;
                }
                return false;
            });
            Finshed(true);
        }
        catch (Exception)
        {
            // On an exception the callback still fires, with `succeed` false.
            Finshed(false);
        }
    }
}
