/*
 * An AbsAsynchModule that logs to files. Init builds the normal and error log paths from the log
 * directories and the current time in seconds. The static Log and LogException add a timestamp and
 * queue a FileLogTask on the shared CAppLogPrint.logM instance, whose flags decide whether
 * anything is written.
 */
using UnityEngine;
using System;

/// <summary>
/// 日志模块
/// </summary>
public class LogModule : AbsAsynchModule
{
    /// <summary>
    /// 日志文件的保存路径
    /// </summary>
    string standLogFile;
    string standLogErrorFile;

    public string StandLogFile {
        get {
            return standLogFile;
        }
    }

    public string StandLogErrorFile {
        get {
            return standLogErrorFile;
        }
    }

    /// <summary>
    /// 是否输出到Console
    /// </summary>
    public bool logInConsole = true;
    public bool logOnScreen = true;
    public bool log2File = true;

    public void Init() {
        // The paths are empty until Init runs, so StandLogFile and StandLogErrorFile are only
        // valid after it.
        this.standLogFile = FileUtils.LocalLogDir + Utils.GetNowInSecond();

        this.standLogErrorFile = FileUtils.LocalLogErrorDir + Utils.GetNowInSecond();
    }

    protected override void StartOKCallback() {
        base.StartOKCallback();
    }

    #region overide process
    public override string GetID() {
        return "LogModule";
    }

    public override void Shutdown() {
        base.Shutdown();
        Debug.Log("LogModule over!");
    }
    #endregion

    /// <summary>
    /// General log output
    /// </summary>
    public static void Log(string logInfo) {
        // Goes to the file queue only; nothing here prints to the console.
        string timedLogInfo = AddLogTime(logInfo);
        Log2File(timedLogInfo, false);
    }

    /// <summary>
    /// 截获程序异常
    /// </summary>
    public static void LogException(string logInfo) {
        string timedLogInfo = AddLogTime(logInfo);

        // The same as Log, except that the task is queued with isNet set to true.
        Log2File(timedLogInfo, true);
    }

    private static void LogOnConsole(string logInfo) {
        if(!CAppLogPrint.logM.logInConsole)
            return;
        Debug.Log(logInfo);
    }

    private static void Log2File(string logInfo,bool isNet) {
        if(!CAppLogPrint.logM.log2File)
            return;
        // Writing happens later through the module's async task queue, not on the calling thread.
        CAppLogPrint.logM.AddAsynchTask(new FileLogTask(logInfo, null, isNet));
    }

    private static string AddLogTime(string logInfo) {
        // The prefix is year-month-day, 24-hour time and two-digit hundredths of a second, then a
        // tab.
        return System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ff") + "\t" + logInfo;
    }
}
