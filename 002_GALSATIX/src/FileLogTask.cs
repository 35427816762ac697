/*
 * Asynchronous task that appends one log entry to a file named after the current account. Plain
 * entries are written as text lines to the standard log file. Network entries are wrapped in a
 * JSON object with channel, device, processor, version and memory details and appended to a
 * per-device error file. Callback runs after the write, but not when the entry is empty.
 */
using UnityEngine;
using LitJson;
using System.IO;

public class FileLogTask : AbsAsynchTask
{
    private string logInfo;
    private bool bisNet;

	public FileLogTask(string logInfo, AsynchTaskDelegate taskDelegate, bool isNet=false)
        :base(taskDelegate)
    {
        this.logInfo = logInfo;
        this.bisNet = isNet;
    }

    public override void Execute()
    {
        if (string.IsNullOrEmpty(logInfo))
        {
            return;
        }

        string pName = string.Empty;
        // Without a LoginControl, the account part of the file name is empty.
        if (ControlManager.GetControl<LoginControl>() != null)
        {
            pName = ControlManager.GetControl<LoginControl>().GetAccount();
        }

        if (!bisNet)
        {
            StreamWriter sw = new StreamWriter(CAppLogPrint.logM.StandLogFile + "___" + pName + ".txt", true);
            sw.WriteLine(logInfo);
            sw.Close();
        }
        else
        {
            JsonData jd = new JsonData();
            jd["Channel"] = Client.Channel;
            jd["DeviceId"] = Client.DeviceId;
            jd["DeviceDetailInfo"] = Client.DeviceDetailInfo;
            jd["processorCount"] = Client._iProcessorCount;
            jd["processorFrequency"] = Client._iProcessorFrequency;
            jd["CurrentVersion"] = ConfigData.CurrentVersion;
            jd["NewVersion"] = ConfigData.NewVersion;
            jd["AvailMemory"] = Client.AvailMemory;

            jd["Info"] = logInfo;
            StreamWriter sw = new StreamWriter(CAppLogPrint.logM.StandLogErrorFile + "_" + Client.DeviceId + "_" + pName + "_Error.json", true);
            sw.WriteLine(jd.ToJson());
            sw.Close();
        }

        Callback();
    }
}
