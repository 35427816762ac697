/*
 * Uploads error log files one at a time through the UploadAndDownload component on the given
 * object. Init gathers the files and subscribes to the component's static events. Upload starts
 * the first file, and each upload-complete event starts the next one. After the last file,
 * Shutdown deletes the listed files and unsubscribes. The index and the file list are static, so
 * every instance shares them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using AltaRix;

/// <summary>
/// 上传错误日志
/// </summary>
public class UploadModule : AbsAsynchModule
{
    private string standLogFile;

    private static List<string> uploadFileList = new List<string>();
    private static string uploadphp = "http://203.0.113.74/upload_file.php";
    private static UploadAndDownload uploadFile;

    public UploadModule()
	{
	}

    public void Init(Rong rong)
    {
        index = 0;
        uploadFile = rong.GetComponent<UploadAndDownload>();
        standLogFile = FileUtils.LocalLogErrorDir;
        // Paths are appended to the static list rather than replacing it.
        uploadFileList.AddRange(Singleton<PlatformManager>.Instance.platform.getfilepath(standLogFile));
        UploadAndDownload.onUploadComplete += Uploaded;
        UploadAndDownload.onDownloadComplete += OnDownloadComplete;
        UploadAndDownload.onError += OnError;
        UploadAndDownload.onProgress += OnProgress;
        UploadAndDownload.onUploadProgress += OnUploadProgress;
        UploadAndDownload.onSaved += OnSavedToDisk;
    }
    protected override void StartOKCallback()
    {
        base.StartOKCallback();
    }
    public override string GetID()
    {
        return "UploadModule";
    }

    public override void Shutdown()
    {
        base.Shutdown();
        
        foreach (var files in uploadFileList)
        {
            File.Delete(files);
        }
        
        UploadAndDownload.onDownloadComplete -= OnDownloadComplete;
        UploadAndDownload.onUploadComplete -= Uploaded;
        UploadAndDownload.onError -= OnError;
        UploadAndDownload.onProgress -= OnProgress;
        UploadAndDownload.onUploadProgress -= OnUploadProgress;
        UploadAndDownload.onSaved -= OnSavedToDisk;

        CAppLogPrint.InfoFormat("UploadModule over!");
    }

    /// <summary>
    /// Starts only item 0; later files are driven by Uploaded.
    /// </summary>
    static public void Upload()
    {
        if (uploadFileList.Count > 0)
        {
            if (!uploadFile.IsUploading)
            {
                uploadFile.UploadFile(uploadphp, "upload", uploadFileList[0]);
            }
        }
        else
        {
            CAppLogPrint.InfoFormat("not error log");
        }
    }
    static private int index = 0;
    /// <summary>
    /// Its signature matches a task callback; it shuts down the module held in Client.upload.
    /// </summary>
    public static void FinishOvre(AbsAsynchTask asynchTask)
    {
        Client.upload.Shutdown();
    }
    void Uploaded(string msg)
    {
        // Example with three files: the first two completions move index to 1 and 2 and start
        // those files. The third completion makes index 3, which calls Shutdown. A next file
        // starts only if the component is idle at that moment.
        index++;
        if (uploadFileList.Count > index)
        {
            if (!uploadFile.IsUploading)
            {
                uploadFile.UploadFile(uploadphp, "upload", uploadFileList[index]);
            }
        }
        else if (uploadFileList.Count > 0 && uploadFileList.Count <= index)
        {
            Shutdown();
        }
    }


    void OnError(string error)
    {

        Debug.Log("Error in downloading, Error : " + error);
    }

    void OnProgress(float progress)
    {

    }

    void OnUploadProgress(float progress)
    {
    }

    void OnDownloadComplete(UploadAndDownload.Data data)
    {

    }

    void OnSavedToDisk(string path)
    {

    }

}
