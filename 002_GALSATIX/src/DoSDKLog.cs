/*
 * Lazily created singleton that wraps game event data into SendLogBase records and hands them to
 * the current platform's SendLog_SDK. The short Log_Custom overload fills defaults for four
 * standard keys, then calls the long overload with fixed status, type and level. The constructor
 * caches LoginControl and PlayerAttriModel on the first read of Instance, so those managers must
 * be ready by then.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using AltaRix;
using System;

public class DoSDKLog
{
    static DoSDKLog _instance;
    public static DoSDKLog Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DoSDKLog();
            }
            return _instance;
        }
    }

    PlayerAttriModel playerModel;
    LoginControl loginControl;
    public DoSDKLog()
    {
        loginControl = ControlManager.GetControl<LoginControl>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
    }

    /// <summary>
    /// Builds a 13-entry list in a fixed order. It starts with server time as yyyy-MM-dd HH:mm:ss,
    /// session id, player id, device MAC address, a literal "-9", server name and channel source
    /// name. Then come grade and VIP level, then player id, grade and VIP level again, and it ends
    /// with an empty string.
    /// </summary>
    List<string> GetHead()
    {
        return new List<string>() 
        {NetTime.GetCurTime().ToString("yyyy-MM-dd HH:mm:ss")
        ,Singleton<PlatformManager>.Instance.platform.SessionID
        ,playerModel.GetPlayerId().ToString()
        ,Utils.GetDeviceMacAddress()
        ,"-9"
        ,playerModel.GetServerName()
        ,Singleton<PlatformManager>.Instance.platform.GetChannalSourceName(ConfigData.eACSType)
        ,playerModel.GetPlayerGrade().ToString()
       ,playerModel.GetPlayerVipLevel().ToString()
        ,playerModel.GetPlayerId().ToString()
        ,playerModel.GetPlayerGrade().ToString()
        ,playerModel.GetPlayerVipLevel().ToString()
        ,String.Empty };
    }

    /// <summary>
    /// Changes the caller's dictionary in place. Any of type_id, event_id, status or value that is
    /// missing gets "1", and keys already present are kept. For example, {event_id:"5"} becomes
    /// {event_id:"5", type_id:"1", status:"1", value:"1"}, which is then sent with status "1", type
    /// "212" and level "info".
    /// </summary>
    public void Log_Custom(Dictionary<string, string> dic, string module)//不能为null
    {
        if (!dic.ContainsKey(EDoSDKParam.type_id.ToString()))
        {
            dic.Add(EDoSDKParam.type_id.ToString(), "1");
        }
        if (!dic.ContainsKey(EDoSDKParam.event_id.ToString()))
        {
            dic.Add(EDoSDKParam.event_id.ToString(), "1");
        }
        if (!dic.ContainsKey(EDoSDKParam.status.ToString()))
        {
            dic.Add(EDoSDKParam.status.ToString(), "1");
        }
        if (!dic.ContainsKey(EDoSDKParam.value.ToString()))
        {
            dic.Add(EDoSDKParam.value.ToString(), "1");
        }

        Log_Custom(dic, module, "1", "212", "info");
    }

    /// <summary>
    /// Serializes the whole dictionary to JSON as the log body. The StringBuilder holds only that
    /// one string. The record goes through the PlatformManager's current platform, so it reaches
    /// DoSDK.SendLog_SDK when that is the active platform.
    /// </summary>
    public void Log_Custom(Dictionary<string, string> dicLog, string module, string Istatus, string logType, string logLevel)
    {
        StringBuilder sbSendLog = new StringBuilder();
        sbSendLog.Append(LitJson.JsonMapper.ToJson(dicLog));

        SendLogBase baseLog = new SendLogBase();
        baseLog.logLevel = logLevel;
        baseLog.logType = logType;
        baseLog.status = Istatus;
        baseLog.module = module;
        baseLog.log = sbSendLog.ToString();
        Singleton<PlatformManager>.Instance.platform.SendLog_SDK(baseLog);
    }
}
