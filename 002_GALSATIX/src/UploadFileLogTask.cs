/*
 * Asynchronous task that uploads a list of log files one after another through UploadLog. It
 * queues each successfully uploaded path in Client._deleteLogFileList and locks that shared list
 * on every access.
 */
using UnityEngine;
using System.Collections.Generic;

public class UploadFileLogTask : AbsAsynchTask
{
    private List<string> listFile = new List<string>();
    private UploadLog _log = new UploadLog();
    public UploadFileLogTask(List<string> strlist, AsynchTaskDelegate taskDelegate)
        : base(taskDelegate)
    {
        //清一下上次未删除成功的log账
        lock (Client._deleteLogFileList)
        {
            Client._deleteLogFileList.Clear();
        }

        listFile.Clear();
        listFile.AddRange(strlist);

        string str = this.GetType().Name;
        // The URL is looked up with this class's name as key, so AddUrl must have registered
        // "UploadFileLogTask" first or the indexer throws.
        string strUrl = CUrlManager._dicUrl[this.GetType().Name];
        _log.Init(strUrl);
    }

    public override void Execute()
    {
        if (listFile.Count > 0)
        {
            foreach (var files in listFile)
            {
                UploadFiles(files);
            }
        }
        // The callback runs after every file has been tried, whether or not the uploads succeeded.
        this.Callback();
    }

    private void UploadFiles(string files)
    {
        string strMsg = string.Empty;
        if (_log.UpLoadFile(files, out strMsg))
        {            
            DelFiles(files);
        }
        else
        {
            CAppLogPrint.InfoFormat("UpLoadFile is error code {0}", strMsg);
        }
    }

    //放进删除列表
    private void DelFiles(string files)
    {
        lock (Client._deleteLogFileList)
        {
            Client._deleteLogFileList.Add(files);
        }
    }
}
