/*
 * Formats network log records as separator-joined fields, one record per line, into a static
 * buffer and appends them to pvpError.log in the local log directory. Upload flushes the buffer,
 * reads and deletes the file, and posts its text as the "data" form field. If the post fails, the
 * text is written back to the file. IsOpenLog gates every method.
 */
using System;
using System.Text;
using UnityEngine;
using System.IO;

/// <summary>
/// 联机错误日志
/// </summary>
public class PVPLog
{
    static StringBuilder sbText = new StringBuilder();
    /// <summary>
    /// Goes between fields; only the last field of each record ends with a newline instead.
    /// </summary>
    static string SliptChar = "$$$$";

    /// <summary>
    /// 是否保存日志文件
    /// </summary>
    public static bool IsOpenLog = true;

    /// <summary>
    /// 保存联机数据日志
    /// </summary>
    /// <param name="Info"></param>
    public static void Log(PVPLogInfo Info)
    {
        if (!IsOpenLog)
        {
            return;
        }
        sbText.Append(Info.Type + SliptChar);
        sbText.Append(Info.playerId + SliptChar);
        sbText.Append(Info.time + SliptChar);
        sbText.Append(Info.netType + SliptChar);
        sbText.Append(Info.desc + SliptChar);
        sbText.Append(Info.errorCode + SliptChar);
        sbText.Append(Info.IPOrURL + SliptChar);
        sbText.Append(Info.pvpId + SliptChar);
        sbText.Append(Info.protoId + "\n");
        // Saves straight away, so the buffer normally holds one record at a time.
        Save();


    }

    public static void Log(NormalLogInfo Info)
    {
        if (!IsOpenLog)
        {
            return;
        }
        sbText.Append(Info.Type + SliptChar);
        sbText.Append(Info.playerId + SliptChar);
        sbText.Append(Info.time + SliptChar);
        sbText.Append(Info.netType + SliptChar);
        sbText.Append(Info.lastPacket + SliptChar);
        sbText.Append(Info.uiView + SliptChar);

        sbText.Append(Info.errorCode + SliptChar);
        sbText.Append(Info.url + SliptChar);
        sbText.Append(Info.httpErrorCode + "\n");
        Save();
    }

    private static void Save()
    {
        if (!IsOpenLog) return;
        if (sbText.Length <= 0)
        {
            return;
        }
        // With no upload URL configured, the text stays in the buffer and builds up until a later
        // Save finds a URL.
        if (string.IsNullOrEmpty(CUrlManager.HttpUploadLogLoadPath))
        {
            return;
        }

        string txt = sbText.ToString();
        // The buffer is emptied before the file write.
        sbText.Length = 0;
        CAppLogPrint.InfoFormat("保存日志文件");
        string path = FileUtils.LocalLogDir + "/pvpError.log";
        if (!FileUtils.IsFileExist(path))
        {
            FileUtils.CreateFile(path, System.Text.Encoding.UTF8.GetBytes(txt));
        }
        else
        {
            FileUtils.WritingBytesToFile(System.Text.Encoding.UTF8.GetBytes(txt), path, FileMode.Append, "UTF-8");
        }

    }

    /// <summary>
    /// 上传日志
    /// </summary>
    public static void Upload()
    {

        if (!IsOpenLog) return;
        string path = FileUtils.LocalLogDir + "/pvpError.log";
        if (!FileUtils.IsFileExist(path))
        {
            return;
        }
        if (string.IsNullOrEmpty(CUrlManager.HttpUploadLogLoadPath))
        {
            return;
        }
        CAppLogPrint.InfoFormat("上传日志文件");
        try
        {
            // Save flushes any buffered records into the file first, so they are included in the
            // upload.
            Save();
            byte[] data = FileUtils.ReadFileToBytes(path);
            string log = Encoding.UTF8.GetString(data);
            // The file is deleted before the reply arrives. The completion handler restores the
            // text if the upload is not accepted.
            FileUtils.DeleteFile(path);

            //post请求
            System.Net.WebClient wc = new System.Net.WebClient();
            wc.UploadValuesCompleted += delegate(object sender, System.Net.UploadValuesCompletedEventArgs e)
            {
                if (e.Error == null)
                {
                    string rspsString = System.Text.Encoding.UTF8.GetString(e.Result);
                    RecvMessage rmg = new RecvMessage(rspsString);
                    // Only an errorId of "1" counts as accepted. A transport error or any other
                    // reply appends the text back, after any records written since the delete.
                    if (rmg.GetDataS("errorId") == "1")
                    {
                        return;
                    }
                }

                if (!FileUtils.IsFileExist(path)) FileUtils.CreateFile(path, System.Text.Encoding.UTF8.GetBytes(log));
                else FileUtils.WritingBytesToFile(System.Text.Encoding.UTF8.GetBytes(log), path, FileMode.Append, "UTF-8");
            };
            System.Collections.Specialized.NameValueCollection postVars = new System.Collections.Specialized.NameValueCollection();
            postVars.Add("data", log);//模拟表单数据,post数据
            // Runs asynchronously, so Upload returns before the server replies.
            wc.UploadValuesAsync(new Uri(CUrlManager.HttpUploadLogLoadPath), "POST", postVars);
        }
        catch
        {
            CAppLogPrint.ErrorFormat("上传日志文件 错误");
        }
    }
}
