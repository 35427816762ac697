/*
 * Bridges the game to the MiMsgSDK messaging, voice-message, voice-chat and speech-recognition
 * engines on Android and iOS, and turns the SDK's callbacks back into game events. On Android it
 * keeps the Unity activity's Java handles and one lazily created MsgSdkManager, and every call
 * goes through that manager. On iOS it serializes a small JSON dictionary with a "milinkmsg_id"
 * value and hands it to the native Unity_2_iOS_MiLink entry point. Other platforms only log. Init
 * must run before the other Android init calls because they all need rootJavaClass and
 * rootJavaObject. Every SDK callback wraps its arguments in a callback item and goes out through
 * PostMiLinkEvent as a single event type. Message bodies carry sender details as a JSON string
 * built by GetMsgExtraInfo and read back by AnalyExtraMsg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using BestHTTP;
using LitJson;
using MiMsgSDK;
using UnityEngine;
using System.Text;
using Random = UnityEngine.Random;

/// <summary>
/// Reached through Singleton&lt;MiMsgSdkMgr&gt;, so the Java handles, the manager, the init flags
/// and the last recorded audio are shared by every caller in the game.
/// </summary>
public class MiMsgSdkMgr : Singleton<MiMsgSdkMgr>
{
    /// <summary>
    /// Both handles are filled only by Init. Each Android init path checks that both are non-null
    /// before it touches the SDK.
    /// </summary>
    public AndroidJavaClass rootJavaClass;
    public AndroidJavaObject rootJavaObject;

    /// <summary>
    /// Created on first need by InitGlobalData, InitMiLink, InitAudio, InitVoip or InitASR, always
    /// from rootJavaObject, and reused after that. Reset does not clear it.
    /// </summary>
    private MsgSdkManager mMiMsgMgr;

    // 判断msgEngine是否初始化
    public bool isMsgEngineInit;

    /// <summary>
    /// isAudioEngineInit follows the record-initialization callbacks further down: true after
    /// onRecordInitializationSucceed, false after a failure or a cancel.
    /// </summary>
    public bool isAudioEngineInit;
    public bool isVoipEngineInit;
    public bool isASREngineInit;

    /// <summary>
    /// In milliseconds. It is the default timeout argument of SendMessage.
    /// </summary>
    private const int TIME_OUT = 3000; //默认超时时间是3s

    /// <summary>
    /// RESULTS_RECOGNITION is the bundle key whose string value parseJsonData parses as JSON.
    /// JSON_NBEST, JSON_RESULT and JSON_HID are the keys it then reads inside that JSON.
    /// </summary>
    public const string RESULTS_RECOGNITION = "results_recognition";
    public const string JSON_NBEST = "nbest";
    public const string JSON_RESULT = "result";
    public const string JSON_CONFIDENCE = "confidence";
    public const string JSON_URL = "url";
    public const string JSON_CODE = "code";
    public const string JSON_HID = "hid";

    // 音频的长度
    public long audioLength;
    //保存的音频路径
    public string audioUrlSvaed = string.Empty;
    //要播放的音频路径
    private string audioPlayUrl = string.Empty;

    // 链接状态
    public ConnectionStatus status { get; set; }

    // --- op stuff:

    public string gUid { get; set; }     // after login
    /// <summary>
    /// Initialize passes gUid, pubKey, b2Token and pubId to InitMiLink, with pubKey in the pSkey
    /// slot. It takes the app id from ConfigData.MiLinkAppId, not from appId.
    /// </summary>
    public string appId { get; set; }    // app id
    public string pubKey { get; set; }   // public key
    public string pubId { get; set; }    // uid in Mi
    public string b2Token { get; set; }  // miliao token in MiChat

    /// <summary>
    /// Only the four flags go back to false. The Java handles and mMiMsgMgr stay, so a later init
    /// call reuses the same manager instead of building a new one.
    /// </summary>
    public void Reset()
    {
        CAppLogPrint.InfoFormat("MiMsgSDK--->  mimsgSDK 重置。。。");
        isMsgEngineInit = false;
        isAudioEngineInit = false;
        isVoipEngineInit = false;
        isASREngineInit = false;
    }

    //ios平台需要的dll方法
    [System.Runtime.InteropServices.DllImport("__Internal")]
    protected static extern void Unity_2_iOS_MiLink(string param); //MiLink接口
    #region 初始化Milink

    /// <summary>
    /// 在启动登陆流程之前访问该方法 初始化参数 rootJavaClass 和 rootJavaObject
    /// </summary>
    public void Init()
    {
        // Android first tries the Java handles already held by PlatformManager. If any of them is
        // missing, it falls back to looking up the current Unity activity itself.
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            // All three references must be non-null. If the platform object exists but either Java
            // handle is null, the fallback branch runs.
            if (Singleton<PlatformManager>.instance.platform != null
                && Singleton<PlatformManager>.instance.platform._javaClass != null
                && Singleton<PlatformManager>.instance.platform._javaObj != null)
            {
                CAppLogPrint.InfoFormat("MiMsgSDK---> android平台, platform _javaClass _javaObj...");
                this.rootJavaClass = Singleton<PlatformManager>.instance.platform._javaClass;
                this.rootJavaObject = Singleton<PlatformManager>.instance.platform._javaObj;
                // int.Parse throws FormatException or OverflowException if ConfigData.MiLinkAppId
                // is not a decimal number that fits in an int, and nothing here catches it.
                InitGlobalData(int.Parse(ConfigData.MiLinkAppId));
            }
            else
            {
                // UnityPlayer.currentActivity is the standard way a Unity Android build reaches
                // its activity. rootJavaClass is set before the activity check, so it can stay set
                // even when the activity is missing.
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                if (jc == null)
                {
                    CAppLogPrint.ErrorFormat("MiMsgSDK---> 找不到unityPlayer ");
                    return;
                }
                rootJavaClass = jc;
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                if (jo == null)
                {
                    CAppLogPrint.ErrorFormat("MiMsgSDK---> 找不到activity ");
                    return;
                }
                rootJavaObject = jo;

                if (rootJavaClass != null && rootJavaObject != null)
                    InitGlobalData(int.Parse(ConfigData.MiLinkAppId));
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> ios平台初始化交互的东西");
            // On iOS the dictionary holds only the id, with no Java handles or app id. Native code
            // has to do its own setup from that message.
            Dictionary<string, object> dicDict = new Dictionary<string, object>();
            dicDict.Add("milinkmsg_id", 100);
            string dictJson = LitJson.JsonMapper.ToJson(dicDict);

            Unity_2_iOS_MiLink(dictJson);
        }
        else
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 当前运行平台尚没有接入米聊...");
        }
    }

    /// <summary>
    /// Android only. Without the handles from Init it logs an error and does nothing.
    /// </summary>
    public void InitGlobalData(int appid)
    {
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            if (rootJavaClass != null && rootJavaObject != null)
            {
                // The lambda runs later on the Android UI thread, not in this call. mMiMsgMgr can
                // therefore still be null when InitMiLink runs right after Init, which is why
                // InitMiLink checks for null and creates the manager itself.
                rootJavaObject.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    GlobalData.initialize(rootJavaObject, appid);
                    // The null check also sits inside the UI-thread callback. If another init path
                    // already built the manager by the time this runs, that instance is kept.
                    if (mMiMsgMgr == null)
                    {
                        mMiMsgMgr = new MsgSdkManager(rootJavaObject);
                    }
                }));
            }
            else
            {
                CAppLogPrint.ErrorFormat("MiMsgSDK---> 找不到rootJavaClass或者rootJavaObject...");
            }
        }
        else
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 当前运行平台尚没有接入米聊...");
        }
    }

    /// <summary>
    /// 初始化MiLink引擎
    /// </summary>
    public void InitMiLink(string gUid, string pSkey, string appId, string b2Token, string pId)
    {
        // Starts the message engine with the login credentials. isMsgEngineInit is not set here;
        // it changes only when the SDK reports back through OnInitResult.
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            if (rootJavaClass != null && rootJavaObject != null)
            {
                CAppLogPrint.InfoFormat("MiMsgSDK---> 初始化msgEngine...");
                // This check only logs. The next one creates the manager, so by the init call
                // below mMiMsgMgr is never null.
                if (mMiMsgMgr == null)
                {
                    CAppLogPrint.InfoFormat("MiMsgSDK---> mimsgmanager 为空...");
                }

                if (mMiMsgMgr == null)
                {
                    mMiMsgMgr = new MsgSdkManager(rootJavaObject);
                }


                // Logging the hash code lets the log show whether InitMiLink, InitAudio and later
                // calls are using the same manager instance.
                CAppLogPrint.InfoFormat("MiMsgSDK---> mimsgmanager 哈希值为:{0}", mMiMsgMgr.GetHashCode());
                // A new MsgListenerEntity is passed on every call, so calling InitMiLink again
                // hands the SDK a fresh listener object.
                mMiMsgMgr.init(gUid, pSkey, appId, b2Token, pId, new MsgListenerEntity());
            }
            else
            {
                CAppLogPrint.ErrorFormat("MiMsgSDK---> 找不到rootJavaClass或者rootJavaObject...");
                if (rootJavaClass == null)
                {
                    CAppLogPrint.ErrorFormat("MiMsgSDK---> 找不到rootJavaClass");
                }
                if (rootJavaObject == null)
                {
                    CAppLogPrint.ErrorFormat("MiMsgSDK---> 找不到rootJavaObject");
                }
                // Reached only when the handles are missing. It adds a log line when an earlier
                // OnInitResult had already reported success.
                if (isMsgEngineInit)
                {
                    CAppLogPrint.ErrorFormat("MiMsgSDK---> 已经初始化过");
                }
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> ios平台初始化米聊引擎。。。");
            // Credentials are sent as named fields next to the id. Null arguments go into the JSON
            // as nulls.
            Dictionary<string, object> dicDict = new Dictionary<string, object>();
            dicDict.Add("milinkmsg_id", 102);
            dicDict.Add("guid", gUid);
            dicDict.Add("pskey", pSkey);
            dicDict.Add("appid", appId);
            dicDict.Add("b2token", b2Token);
            dicDict.Add("pid", pId);
            string dictJson = LitJson.JsonMapper.ToJson(dicDict);
            Unity_2_iOS_MiLink(dictJson);
        }
        else
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 当前运行平台尚没有接入米聊...");
        }
    }

    /// <summary>
    /// 初始化Audio引擎, 为语音聊天录制、播放消息做准备
    /// </summary>
    public void InitAudio()
    {
        // Android needs the handles from Init. The audio engine's result comes back through the
        // onRecordInitialization callbacks, not as a return value.
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            if (rootJavaClass != null && rootJavaObject != null)
            {
                CAppLogPrint.InfoFormat("MiMsgSDK---> 初始化audioEngine...");
                if (mMiMsgMgr == null)
                {
                    mMiMsgMgr = new MsgSdkManager(rootJavaObject);
                }
                CAppLogPrint.InfoFormat("MiMsgSDK---> mimsgmanager 哈希值为:{0}", mMiMsgMgr.GetHashCode());
                // rootJavaObject is passed again here even though the manager was built from the
                // same object.
                mMiMsgMgr.audioMsgSdkInit(new AudioListenerEntity(), rootJavaObject);
            }
            else
            {
                CAppLogPrint.ErrorFormat("MiMsgSDK---> 找不到rootJavaClass或者rootJavaObject...");
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> ios平台初始化语音录制、播放的引擎");
            Dictionary<string, object> dicDict = new Dictionary<string, object>();
            dicDict.Add("milinkmsg_id", 103);
            string dictJson = LitJson.JsonMapper.ToJson(dicDict);
            Unity_2_iOS_MiLink(dictJson);
        }
        else
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 当前运行平台尚没有接入米聊...");
        }
    }


    // 暂时不开启
    public void InitVoip()
    {
        // Android only. iOS falls into the else branch and just logs.
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            if (rootJavaClass != null && rootJavaObject != null)
            {
                CAppLogPrint.InfoFormat("MiMsgSDK---> 初始化voipEngine...");
                if (mMiMsgMgr == null)
                {
                    mMiMsgMgr = new MsgSdkManager(rootJavaObject);
                }
                mMiMsgMgr.voipMsgSdkInit(new VoipCallbackEntity(), rootJavaObject);
            }
            else
            {
                CAppLogPrint.ErrorFormat("MiMsgSDK---> 找不到rootJavaClass或者rootJavaObject...");
            }
        }
        else
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 当前运行平台尚没有接入米聊...");
        }
    }

    /** 初始化语音识别引擎*/
    public void InitASR()
    {
        // Android only, like InitVoip. Results come back through onResults and onPartialResults,
        // which only log.
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            if (rootJavaClass != null && rootJavaObject != null)
            {
                CAppLogPrint.InfoFormat("MiMsgSDK---> 初始化ASREngine...");
                if (mMiMsgMgr == null)
                {
                    mMiMsgMgr = new MsgSdkManager(rootJavaObject);
                }
                mMiMsgMgr.ASRMsgSdkInit(new ASRListenerEntity(), rootJavaObject);
            }
            else
            {
                CAppLogPrint.ErrorFormat("MiMsgSDK---> 找不到rootJavaClass或者rootJavaObject...");
            }
        }
        else
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 当前运行平台尚没有接入米聊...");
        }
    }

    /// <summary>
    /// Runs the three init steps in the order they need, then asks MiChatControl to create a room.
    /// Each step goes through the singleton instance rather than this.
    /// </summary>
    public void Initialize()
    {
        Singleton<MiMsgSdkMgr>.Instance.Init();
        // On Android, InitMiLink can run before the UI-thread callback posted by Init. That is
        // covered because InitMiLink creates the manager if it is still missing.
        Singleton<MiMsgSdkMgr>.Instance.InitMiLink(gUid, pubKey, ConfigData.MiLinkAppId, b2Token, pubId);
        Singleton<MiMsgSdkMgr>.Instance.InitAudio();

        // 创建通话
        MiChatControl michatControl = ControlManager.GetControl<MiChatControl>();
        LoginControl loginControl = ControlManager.GetControl<LoginControl>();

        if (michatControl != null && loginControl != null)
        {
            // The room name is the stored GameChannel player preference turned into a string, with
            // 0 as the default. With no preference stored, the room requested is "0".
            CAppLogPrint.InfoFormat("create room :{0}", Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel, 0).ToString());

            // LoginControl.OnCreateRoom receives the room creation result, so both controls must
            // already be registered with ControlManager.
            michatControl.RequestCreateRoom(Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel, 0).ToString(),
                     loginControl.OnCreateRoom, MiChatControl.eMiChatRoomType.NORMAL);
        }
        else
        {
            // Missing controls are reported to the user, but the engine init calls above have
            // already been made.
            CAppLogPrint.ErrorFormat("MiMsgSDK---> 重新初始化米聊引擎，michatControl 为空或者 loginControl 为空...");
            UIPublicManager.OpenDialogWarnText("重新初始化米聊引擎失败");
        }
    }
    #endregion

    #region 发送消息
    /** 发送消息, timeout, 如果小于0则是默认超时处理*/
    public void SendMessage(eMsgChannelType channelType, MiMessage message, int timeout = TIME_OUT)
    {
        // Set to true when the Android or iOS send runs. It is not read anywhere in this method.
        bool sendFlag = false;
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            // On Android the only thing checked is that the manager exists. A message can be
            // handed to the SDK before OnInitResult has reported success.
            if (mMiMsgMgr != null)
            {
                mMiMsgMgr.sendMessage((int)channelType, message, timeout);
                sendFlag = true;
            }
            else if (!isMsgEngineInit)
            {
                // With no manager the message is dropped, not queued. The user is asked to resend
                // while Initialize rebuilds the engine and requests a room again.
                CAppLogPrint.InfoFormat("MiMsgSDK---> 没有初始化milink...");
                UIPublicManager.OpenDialogWarnText("没有初始化米聊引擎,请重新发送");
                Initialize();
            }
            else if (mMiMsgMgr == null)
            {
                CAppLogPrint.InfoFormat("MiMsgSDK---> mMiMsgMgr为空...");
                UIPublicManager.OpenDialogWarnText("没有初始化米聊引擎,请重新发送");
                Initialize();
            }
            else
            {
                UIPublicManager.OpenDialogWarnText("发送消息错误");
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> ios平台发送单人消息");
            Dictionary<string, object> dicDict = new Dictionary<string, object>();
            // Numeric fields such as timeout, msgId, msgSeq and sentTime are sent as strings,
            // channeltype stays an int, and the body is nested as its own JSON text from ToJson.
            // message.body must be non-null or ToJson throws.
            dicDict.Add("milinkmsg_id", 110);
            dicDict.Add("channeltype", (int)channelType);
            dicDict.Add("timeout", timeout.ToString());
            dicDict.Add("msgid", message.msgId.ToString());
            dicDict.Add("msgseq", message.msgSeq.ToString());
            dicDict.Add("senttime", message.sentTime.ToString());
            dicDict.Add("from", message.from);
            dicDict.Add("to", message.to);
            dicDict.Add("bodytype", message.bodyType);
            dicDict.Add("body", message.body.ToJson());
            string dictJson = LitJson.JsonMapper.ToJson(dicDict);

            Unity_2_iOS_MiLink(dictJson);

            sendFlag = true;
        }
        else
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 该平台没有接入SDK。。。");
        }
    }
    #endregion

    #region 拉取离线消息
    /** 同步群消息*/
    public bool SyncGroupMessage(String groupId)
    {
        // Android only. iOS and other platforms return false without doing anything. On Android
        // mMiMsgMgr must already exist because it is called without a check; the same holds for
        // SetSyncLimit and both PullOld methods.
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            return mMiMsgMgr.syncGroupMessage(groupId);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return false;
        }
        else
        {
            return false;
        }
    }

    /** 设置同步数目, 改数目影响单次拉取的消息数目*/
    public bool SetSyncLimit(int limit)
    {
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            // The limit is passed through unchanged. The returned bool is whatever the SDK
            // reports.
            return mMiMsgMgr.setSyncLimit(limit);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 从msgSeq开始拉取单人的消息
    /// </summary>
    public bool PullOldUserMessage(long msgSeq, int limit)
    {
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            // msgSeq is the sequence number the SDK starts pulling from, and limit caps how many
            // messages are requested.
            return mMiMsgMgr.pullOldUserMessage(msgSeq, limit);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 从msgSeq开始拉取群的消息
    /// </summary>
    public bool PullOldGroupMessage(String groupId, long msgSeq, int limit)
    {
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            return mMiMsgMgr.pullOldGroupMessage(groupId, msgSeq, limit);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return false;
        }
        else
        {
            return false;
        }
    }
    #endregion

    #region 录音的处理
    /**开始录音*/
    public void StartRecord()
    {
        // Android needs the manager from an init call, otherwise the user sees a warning. iOS
        // sends only an id. Other platforms do nothing and do not log.
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            if (mMiMsgMgr != null)
            {
                mMiMsgMgr.startRecord();
            }
            else
            {
                UIPublicManager.OpenDialogWarnText("没有初始化米聊引擎");
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> ios平台开始录音...");
            Dictionary<string, object> dicDict = new Dictionary<string, object>();
            dicDict.Add("milinkmsg_id", 130);
            string dictJson = LitJson.JsonMapper.ToJson(dicDict);
            Unity_2_iOS_MiLink(dictJson);
        }
    }
    /**结束录音*/
    public void StopRecord()
    {
        // Mirrors StartRecord. The recorded file's path and length are stored later in
        // onRecordFinished, not here.
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            if (mMiMsgMgr != null)
            {
                mMiMsgMgr.stopRecord();
            }
            else
            {
                UIPublicManager.OpenDialogWarnText("没有初始化米聊引擎");
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> ios平台结束录音...");
            Dictionary<string, object> dicDict = new Dictionary<string, object>();
            dicDict.Add("milinkmsg_id", 131);
            string dictJson = LitJson.JsonMapper.ToJson(dicDict);
            Unity_2_iOS_MiLink(dictJson);
        }
    }

    /// 播放语音的时候开启扬声器 使用手机的扬声器进行播放
    public void SetSpeakerphoneOn(bool on)
    {
        // The on flag travels as a JSON boolean on iOS and as a direct argument on Android.
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            if (mMiMsgMgr != null)
            {
                mMiMsgMgr.setSpeakerphoneOn(on);
            }
            else
            {
                UIPublicManager.OpenDialogWarnText("没有初始化米聊引擎");
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> ios平台是否开启扬声器...");
            Dictionary<string, object> dicDict = new Dictionary<string, object>();
            dicDict.Add("milinkmsg_id", 132);
            dicDict.Add("on", on);
            string dictJson = LitJson.JsonMapper.ToJson(dicDict);
            Unity_2_iOS_MiLink(dictJson);
        }
    }

    /// 音频播放 路径必须是本地地址(下载的录音地址)
    public void AudioPlay(String audioPath)
    {
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            // A null or empty path is only logged on Android. The iOS branch forwards audioPath
            // without checking it.
            if (!string.IsNullOrEmpty(audioPath))
            {
                if (mMiMsgMgr != null)
                {
                    mMiMsgMgr.playVoiceWithUrl(audioPath, new AudioDownloadListenerEntity());
                    // audioPlayUrl is updated only after the play call is made. onDownloadSuccess
                    // and onDownloadFailed log it and onDownloadFailed reports it, so they see the
                    // last path passed here.
                    audioPlayUrl = audioPath;
                }
                else
                {
                    UIPublicManager.OpenDialogWarnText("没有初始化米聊引擎");
                }
            }
            else
            {
                CAppLogPrint.InfoFormat("MiMsgSDK---> 录音文件不存在或者路径不正确...");
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> ios平台播放录音...");
            Dictionary<string, object> dicDict = new Dictionary<string, object>();
            dicDict.Add("milinkmsg_id", 133);
            dicDict.Add("audiopath", audioPath);
            string dictJson = LitJson.JsonMapper.ToJson(dicDict);
            Unity_2_iOS_MiLink(dictJson);
        }
    }

    public void AudioStop()  /**停止语音播放*/
    {
        // Only stops playback. audioPlayUrl keeps its last value.
        if (Application.platform == RuntimePlatform.Android)   //Android平台
        {
            if (mMiMsgMgr != null)
            {
                mMiMsgMgr.stopPlayVoice();
            }
            else
            {
                UIPublicManager.OpenDialogWarnText("没有初始化米聊引擎");
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> ios平台停止播放录音...");
            Dictionary<string, object> dicDict = new Dictionary<string, object>();
            dicDict.Add("milinkmsg_id", 134);
            string dictJson = LitJson.JsonMapper.ToJson(dicDict);
            Unity_2_iOS_MiLink(dictJson);
        }
    }
    #endregion

    /// <summary>
    /// Writes the conference id, uid and token into the MiMsgAccount singleton. It does not call
    /// the SDK.
    /// </summary>
    public void SetMiMsgAccount(long conferenceId, string uid, string token)
    {
        Singleton<MiMsgAccount>.Instance.setConferenceId(conferenceId);
        Singleton<MiMsgAccount>.Instance.setUid(uid);
        Singleton<MiMsgAccount>.Instance.setToken(token);
    }

    #region 语音聊天
    /** 进入房间, conferenceId 从服务器获得, uid为小米账号*/
    public void EnterConference(long conferenceId, String uid)
    {
        // The voice-chat wrappers from here to VoipDestroy have no platform branch and no null
        // check. They need an Android init step to have created mMiMsgMgr first, otherwise they
        // throw NullReferenceException.
        mMiMsgMgr.enterConference(conferenceId, uid);
    }

    public void MuteUser(string gUid, bool muted)
    {
        mMiMsgMgr.muteUser(gUid, muted);
    }

    // 开启提醒当前谁在说话
    public void EnableAudioVolumeIndication(int interval, int smooth = 3)
    {
        // interval is passed as given. smooth defaults to 3 when the caller leaves it out.
        // onSpeakers is the callback that reports who is speaking.
        mMiMsgMgr.enableAudioVolumeIndication(interval, smooth);
    }

    // 开启语音
    public void StartAudio()
    {
        mMiMsgMgr.startAudio();
    }

    // 关闭语音
    public void StopAudio()
    {
        mMiMsgMgr.stopAudio();
    }

    // 打开麦克风
    public void OpenMic()
    {
        mMiMsgMgr.openMic();
    }

    // 关闭麦克风
    public void CloseMic()
    {
        mMiMsgMgr.closeMic();
    }

    // 退出房间
    public void ExitConference()
    {
        mMiMsgMgr.exitConference();
    }
    #endregion

    // 销毁
    public bool VoipDestroy()
    {
        return mMiMsgMgr.VoipDestroy();
    }

    /// <summary>
    /// 返回版本号 渠道测试ID
    /// 如果没有指定渠道测试号返回 AA加上版本号如123456 返回 AA123456
    /// 如果指定渠道测试号返回 123456-999 比如指定渠道测试号为999 版本号为123456
    /// </summary>
    public string GetVersion(AndroidJavaObject context)
    {
        // Like the voice-chat wrappers, this needs mMiMsgMgr to exist. context is passed straight
        // to the SDK.
        return mMiMsgMgr.getVersion(context);
    }

    #region 语音识别
    /** 是否实时输出结果*/
    public void SetRealTimeOutput(bool realTime)
    {
        CAppLogPrint.InfoFormat("MiMsgSDK--->  是否实时输出结果: {0}", realTime);
        // The speech-recognition wrappers up to GetAudioDir only log and forward to mMiMsgMgr,
        // with the same need for an existing manager.
        mMiMsgMgr.setRealTimeOutput(realTime);
    }

    /** 开始录音并进行语音识别*/
    public void StartListening()
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 开始录音并进行语音识别");
        mMiMsgMgr.startListening();
    }

    /** 停止录音并停止识别*/
    public void StopListening()
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 停止录音并停止识别");
        mMiMsgMgr.stopListening();
    }

    /** 取消语音识别*/
    public void ASRCancel()
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 取消语音识别");
        mMiMsgMgr.ASRCancel();
    }

    /** 销毁语音识别的所有引用*/
    public void ASRDestroy()
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 销毁语音识别的所有引用");
        mMiMsgMgr.ASRDestroy();
    }

    /// <summary>
    /// 返回存储录音文件的文件夹
    /// </summary>
    public string GetAudioDir()
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 返回存储录音文件的文件夹");
        return mMiMsgMgr.getAudioDir();
    }
    #endregion

    #region 米聊的回调接口

    /// <summary>
    /// milink 初始化回调函数
    /// </summary>
    public void OnInitResult(RetValue retValue)
    {
        // A retCode of 0 means success. Any other code clears isMsgEngineInit and shows a warning,
        // and the event is posted either way so listeners can inspect retValue.
        CAppLogPrint.InfoFormat("MiMsgSDK--->  msgEngine 单例：初始化的返回结果 retCode :{0}, retMsg:{1}", retValue.retCode, retValue.retMsg);
        if (retValue.retCode == 0)
        {
            isMsgEngineInit = true;
        }
        else
        {
            isMsgEngineInit = false;
            UIPublicManager.OpenDialogWarnText("米聊初始化失败");
        }

        MiLinkMsgInitResultItem callbackItem = new MiLinkMsgInitResultItem();
        callbackItem.retValue = retValue;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_MsgInitResult);
    }

    /// <summary>
    /// 接收消息回调函数
    /// </summary>
    public bool OnReceiveMessage(int channel, MiMessage message)
    {
        // 返回true表示收到,后续将不再进行重试, 返回false则将继续投递

        MiLinkMsgReceiveMessageItem callbackItem = new MiLinkMsgReceiveMessageItem();
        // The channel value is passed through unchanged to listeners of MILINK_MsgReceiveMessage.
        // Returning true does not depend on any listener handling the event.
        callbackItem.channel = channel;
        callbackItem.message = message;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_MsgReceiveMessage);
        return true;
    }

    /// <summary>
    /// 连接状态回调函数 MiMsgSDK.ConnectionStatus
    /// </summary>
    public void OnConnectionStateChanged(ConnectionStatus status)
    {
        MiLinkMsgConnectStateChangedItem callbackItem = new MiLinkMsgConnectStateChangedItem();
        callbackItem.status = status;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_MsgConnectionStateChanged);
    }

    /// <summary>
    /// 拉取单人消息回调函数
    /// </summary>
    public bool OnReceiveOldUserMessage(MiMessage[] message)
    {
        // 返回true表示收到,后续将不再进行重试, 返回false则将继续投递
        MiLinkMsgReceiveOldUserItem callbackItem = new MiLinkMsgReceiveOldUserItem();
        callbackItem.message = message;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_MsgReceiveOldUserMessage);
        return true;
    }

    /// <summary>
    /// 拉取群消息回调函数
    /// </summary>
    public bool OnReceiveOldGroupMessage(String groupId, MiMessage[] message)
    {
        // 返回true表示收到,后续将不再进行重试, 返回false则将继续投递
        MiLinkMsgReceiveOldGroupItem callbackItem = new MiLinkMsgReceiveOldGroupItem();
        callbackItem.groupId = groupId;
        callbackItem.message = message;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_MsgReceiveOldGroupMessage);
        return true;
    }

    // 发送消息的响应回调函数
    public void OnDataSendResponse(Int32 channel, RetValue retValue, MiMessage message)
    {
        // channel 表示投递方式

        String printString = "";
        // msgId here is the Stopwatch timestamp set by genMessage, so listeners can match a
        // response to the message they sent. printString is built but not logged or posted.
        if (retValue.retCode != 0)
        {
            printString = "send message : " + message.msgId + " failed error msg is " + retValue.retMsg;
        }
        else
        {
            printString = "send message : " + message.msgId + " success";
        }

        MiLinkMsgDataSendResponseItem callbackItem = new MiLinkMsgDataSendResponseItem();
        callbackItem.channel = channel;
        callbackItem.retValue = retValue;
        callbackItem.message = message;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_MsgDataSendResponse);
    }


    public void OnUploadVideoResponse(RetValue retValue, VideoBody body)
    {
        MiLinkMsgUploadVideoResponseItem callbackItem = new MiLinkMsgUploadVideoResponseItem();
        callbackItem.retValue = retValue;
        callbackItem.body = body;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_MsgUploadVideoResponse);
    }

    /// <summary>
    /// messageType and retValue are forwarded as they are, and listeners choose what to do by
    /// messageType.
    /// </summary>
    public void OnDownloadMediaFileResponse(Int32 messageType, RetValue retValue)
    {
        // 根据消息类型获取响应的回调
        MiLinkMsgDownloadMediaFileResponseItem callbackItem = new MiLinkMsgDownloadMediaFileResponseItem();
        callbackItem.messageType = messageType;
        callbackItem.retValue = retValue;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_MsgDownloadMediaFileResponse);
    }

    //录音控件初始化失败
    public void onRecordInitializationFailed()
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 录音控件初始化失败...");
        // Clears isAudioEngineInit so callers can tell that recording is unavailable.
        isAudioEngineInit = false;

        MiLinkAudioRecordInitFailedItem callbackItem = new MiLinkAudioRecordInitFailedItem();
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_AudioRecordInitFailed);
    }
    //音频编码器初始化失败
    public void onAudioCoderInitializationFailed()
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 音频编码器初始化失败...");
        // Uses the same item class as a record-init failure but a different broadcast type.
        // isAudioEngineInit is left unchanged here.
        MiLinkAudioRecordInitFailedItem callbackItem = new MiLinkAudioRecordInitFailedItem();
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_AudioCoderInitialzationFailed);
    }
    //录音控件初始化成功
    public void onRecordInitializationSucceed()
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 录音控件初始化成功...");
        // The only place in this class that sets isAudioEngineInit to true.
        isAudioEngineInit = true;

        MiLinkAudioRecordInitSucceedItem callbackItem = new MiLinkAudioRecordInitSucceedItem();
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_AudioRecordInitSucceed);
    }
    //录音控件初始化取消
    public void onRecordInitializationCancelled()
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 录音控件初始化取消...");
        isAudioEngineInit = false;

        MiLinkAudioRecordInitCancelledItem callbackItem = new MiLinkAudioRecordInitCancelledItem();
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_AudioRecordInitCancelled);
    }
    //录音过程中遇到错误
    public void onRecordFailed()
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 录音过程中遇到错误...");
        // Shows a warning to the user before posting, so the user is told even when no listener
        // reacts.
        UIPublicManager.OpenDialogWarnText("录音失败");

        MiLinkAudioOnRecordFailedItem callbackItem = new MiLinkAudioOnRecordFailedItem();
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_AudioOnRecordFailed);
    }
    //开始录音
    public void onRecordStart()
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 开始录音...");
        MiLinkAudioOnRecordStartItem callbackItem = new MiLinkAudioOnRecordStartItem();
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_AudioOnRecordStart);
    }
    //录音成功
    public void onRecordFinished(String localPath, long length)
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 录音成功... localPath:{0}, length:{1}", localPath, length);
        // The path and length are stored before the event is posted, so a listener can read
        // audioUrlSvaed and audioLength straight away, for example to build a body with
        // GetAudioBody.
        setCurrentAudio(localPath, length);

        MiLinkAudioOnRecordFinishedItem callbackItem = new MiLinkAudioOnRecordFinishedItem();
        callbackItem.localPath = localPath;
        callbackItem.length = length;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_AudioOnRecordFinished);
    }
    //用户停止录音
    public void onEndingRecord()
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 用户停止录音，准备释放录音设备...");

        MiLinkAudioOnEndingRecordItem callbackItem = new MiLinkAudioOnEndingRecordItem();
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_AudioOnEndingRecord);
    }
    //正在播放录音
    public void onPlayBegin(String localPath)
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 正在播放录音，路径:{0}", localPath);

        MiLinkAudioOnPlayBeginItem callbackItem = new MiLinkAudioOnPlayBeginItem();
        callbackItem.localPath = localPath;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_AudioOnPlayBegin);
    }
    //录音播放完毕
    public void onPlayEnd(String localPath, bool isSuccess)
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> audio播放完毕,路径:{0}, 是否成功:{1}", localPath, isSuccess);

        MiLinkAudioOnPlayEndItem callbackItem = new MiLinkAudioOnPlayEndItem();
        callbackItem.localPath = localPath;
        callbackItem.isSuccess = isSuccess;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_AudioOnPlayEnd);
    }

    //录音过程中会返回音量
    public void onRmsChanged(int rms)
    {
        CAppLogPrint.InfoFormat("MiMsgSDK--->  录音过程中会返回音量:: rms:{0}", rms);

        MiLinkAudioOnRmsChangedItem callbackItem = new MiLinkAudioOnRmsChangedItem();
        callbackItem.rms = rms;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_AudioOnRmsChanged);
    }

    //跟新状态
    public void setAudioStatus(String audioStatus)
    {
        // Only logs the status string. No state changes and no event is posted.
        CAppLogPrint.InfoFormat("MiMsgSDK---> 更新音频状态:{0}", audioStatus);
    }

    //设置当前音频
    public void setCurrentAudio(String url, long length)
    {
        // Overwrites the previous recording. Only the latest path and length are kept.
        audioUrlSvaed = url;
        audioLength = length;
        CAppLogPrint.InfoFormat("MiMsgSDK---> 设置当前音频路径: url:{0}, length:{1}", url, length);
    }

    //音频下载成功
    public void onDownloadSuccess(String result)
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 音频下载成功：{0}, 音频路径:{1}", result, audioPlayUrl);

        // Plays the string the download reports by passing it to AudioPlay. That also overwrites
        // audioPlayUrl with it on Android.
        AudioPlay(result);
    }

    //音频下载失败
    public void onDownloadFailed(String result)
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 音频下载失败：{0}, 音频路径;{1}", result, audioPlayUrl);
        // A failed download is reported as a failed playback end for the last path given to
        // AudioPlay, not for result.
        onPlayEnd(audioPlayUrl, false);
    }

    //加入房间之后的描述（当前并没有使用）
    public void onJoinRes(MiObjMessage msg)
    {
        // msg.getObj() is only logged. The full message object goes to listeners.
        CAppLogPrint.InfoFormat("MiMsgSDK---> 加入房间之后的描述（当前并没有使用）:{0}", msg.getObj());

        MiLinkVoipOnJoinResItem callbackItem = new MiLinkVoipOnJoinResItem();
        callbackItem.msg = msg;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_VoipOnJoinRes);
    }

    //实时通话： 打印日志
    public void onWriteLog(MiObjMessage msg)
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 实时通话： 打印日志，日志信息:{0}", msg.getObj());

        MiLinkVoipOnWriteLogItem callbackItem = new MiLinkVoipOnWriteLogItem();
        callbackItem.msg = msg;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_VoipOnWriteLog);
    }

    //实时通话： 有人加入房间
    public void onUserJoin(string gUid)
    {
        // gUid is the identifier the SDK reports for the user who joined. It is forwarded without
        // checks; onUserLeave and onUserMute do the same.
        CAppLogPrint.InfoFormat("MiMsgSDK---> 实时通话： 有人加入房间");

        MiLinkVoipOnUserJoinItem callbackItem = new MiLinkVoipOnUserJoinItem();
        callbackItem.gUid = gUid;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_VoipOnUserJoin);
    }

    //实时通话： 有人离开房间
    public void onUserLeave(string gUid)
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 实时通话： 有人离开房间");

        MiLinkVoipOnUserLeaveItem callbackItem = new MiLinkVoipOnUserLeaveItem();
        callbackItem.gUid = gUid;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_VoipOnUserLeave);
    }

    //实时通话： 如果设置提醒当前谁在说话，每隔固定时间回调此函数
    public void onSpeakers(List<Speaker> speakers)
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 实时通话： 如果设置提醒当前谁在说话，每隔固定时间回调此函数");

        MiLinkVoipOnSpeakersItem callbackItem = new MiLinkVoipOnSpeakersItem();
        callbackItem.speakers = speakers;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_VoipOnSpeakers);
    }

    //实时通话： 当房间内有人静音/取消静音时回调此函数
    public void onUserMute(string gUid, bool isMute)
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 实时通话： 当房间内有人静音/取消静音时回调此函数");

        MiLinkVoipOnUserMuteItem callbackItem = new MiLinkVoipOnUserMuteItem();
        callbackItem.gUid = gUid;
        callbackItem.isMute = isMute;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_VoipOnUserMute);
    }

    //实时通话： 加入房间失败时回调此函数
    public void onJoinConferenceFailed(RetValue retValue)
    {
        CAppLogPrint.InfoFormat("MiMsgSDK---> 实时通话： 加入房间失败时回调此函数");

        // retValue carries the SDK's failure code and message for listeners of
        // MILINK_VoipOnJoinConferenceFailed.
        MiLinkVoipOnJoinConferenceFailed callbackItem = new MiLinkVoipOnJoinConferenceFailed();
        callbackItem.retValue = retValue;
        PostMiLinkEvent(callbackItem, eMiLinkBroadCastType.MILINK_VoipOnJoinConferenceFailed);
    }

    /// <summary>
    /// Speech-recognition callbacks with empty bodies do nothing, so their data is dropped.
    /// </summary>
    public void onASRRmsChanged(float rms)
    {
    }

    public void onResults(AndroidJavaObject results)
    {
        // The final recognition text is only logged, not posted as an event. An empty or null
        // result logs a separate message.
        string result = parseJsonData(results);
        if (!string.IsNullOrEmpty(result))
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 翻译的最终返回结果:{0}", result);
        }
        else
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 翻译的最终返回结果为空...");
        }
    }

    public void onASRRecordFinished(String path, long length)
    {
    }


    public void onReadyForSpeech(AndroidJavaObject preparams)
    {
        //监听到语音识别现在可以说话了
    }

    public void onPartialResults(AndroidJavaObject partialResults)
    {
        // Partial results go through the same parser as final ones and are also only logged.
        string result = parseJsonData(partialResults);
        if (!string.IsNullOrEmpty(result))
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 实时翻译时输出的中间结果:{0}", result);
        }
        else
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> 实时翻译的中间结果为空...");
        }

    }


    public void onError(int error)
    {
        //这个回调方法 不需要回调给client
    }



    public void onEndOfSpeech()
    {
        //这个回调方法 不需要返回回调
    }
    public void onBufferReceived(Byte[] buffer)
    {
    }


    public void onBeginOfSpeech()
    {
        //这个回调方法 不需要回调给client
    }


    public void onEvent(Int32 eventType, AndroidJavaObject preparams)
    {
    }
    #endregion

    //生成需要发送的消息格式
    public MiMessage genMessage(string from, string to, MiMsgBody body, int bodyType)
    {
        // Builds a message ready for SendMessage. msgSeq is not set here.
        MiMessage miMessage = new MiMessage();
        miMessage.from = from;
        miMessage.to = to;
        miMessage.body = body;
        miMessage.bodyType = bodyType;

        //设置消息的标识,用来查询是否已服务器返回(发送成功)
        miMessage.msgId = Stopwatch.GetTimestamp();
        // msgId is a Stopwatch tick count, which lets OnDataSendResponse responses be matched to
        // this message. sentTime is NetTime.uNetTime cast to int, so a value above int.MaxValue
        // would wrap.
        int nTime = (int)NetTime.uNetTime;
        miMessage.sentTime = nTime;

        return miMessage;
    }

    /// <summary>
    /// Every SDK callback ends here. The event type is always EventType_MiLinkBroadcast, and
    /// listeners tell callbacks apart by BroadCastType.
    /// </summary>
    public void PostMiLinkEvent(MiLinkCallbackItem callbackItem, eMiLinkBroadCastType broadCastType)
    {
        MiLinkBroadCast miLinkBroadCast = new MiLinkBroadCast();
        miLinkBroadCast.BroadCastType = broadCastType;
        miLinkBroadCast.CallBackData = callbackItem;
        miLinkBroadCast.print = string.Format("MiMsgSDK---> 米聊回调发送事件:{0}", broadCastType.ToString());
        EventManager.PostEvent(eEventDefine.EventType_MiLinkBroadcast, miLinkBroadCast);
    }

    /// <summary>
    /// Parses the recognition bundle string as JSON. A null bundle, a missing nbest array or a null
    /// first entry all give null. Otherwise it returns the first nbest entry's result field.
    /// </summary>
    public string parseJsonData(AndroidJavaObject bundle)
    {
        if (null != bundle)
        {
            // org.json's getString and getJSONArray throw when the key is missing. That reaches C#
            // as an exception from these calls, not as a null return.
            AndroidJavaObject json = new AndroidJavaObject("org.json.JSONObject", bundle.Call<String>("getString", RESULTS_RECOGNITION));
            AndroidJavaObject javaObject = json.Call<AndroidJavaObject>("getJSONArray", JSON_NBEST);
            String hid = json.Call<String>("getString", JSON_HID);

            // Only element 0 is used, the first entry in nbest. isNull(0) is also true for an
            // empty array, so an empty nbest returns null.
            if (null != javaObject && !javaObject.Call<Boolean>("isNull", 0))
            {
                AndroidJavaObject javaObj = javaObject.Call<AndroidJavaObject>("getJSONObject", 0);
                // optString returns an empty string, not null, when "result" is absent. Callers
                // treat both the same through IsNullOrEmpty.
                String result = javaObj.Call<String>("optString", JSON_RESULT);
                return result;
            }
            else
            {
                CAppLogPrint.InfoFormat("nbest is null or nbest.isNull(0) is true");
                return null;
            }
        }
        else
        {
            CAppLogPrint.InfoFormat("bundle is null");
            return null;
        }
    }


    /// <summary>
    /// Only the id "1" maps to CHANNEL_GROUP. Every other value, including null or "2", gives
    /// CHANNEL_UNKNOWN.
    /// </summary>
    public eMsgChannelType GetChannelType(String id)
    {
        eMsgChannelType channelType = eMsgChannelType.CHANNEL_UNKNOWN;
        switch (id)
        {
            case "1":
                channelType = eMsgChannelType.CHANNEL_GROUP;
                break;
        }
        return channelType;
    }

    /// <summary>
    /// 创建文本类型的消息，使用时要配置便于反序列化的发送方的相关信息 昵称,VIP,头像,头像框,消息内容,对应的数据格式写在AnalyExtraMsg(string jsonStr)
    /// </summary>
    /// <param name="content">消息内容</param>
    /// <param name="chatType">聊天类型</param>
    /// <returns></returns>
    public TextBody GetTextBody(string content, EChatType chatType, EChatPropType propType = EChatPropType.None)
    {
        // The plain text is stored with setText, and a JSON copy with the sender's details and the
        // same text goes into the byte content. AnalyExtraMsg reads that copy back.
        TextBody textBody = new TextBody();
        textBody.setText(content);

        PlayerAttriModel pam = ModelManager.GetModel<PlayerAttriModel>();
        string sendExtraStr = GetMsgExtraInfo(content, pam, chatType, propType);
        // The JSON is encoded as UTF-8, so receivers must decode the content as UTF-8 before
        // calling AnalyExtraMsg.
        textBody.setContent(System.Text.Encoding.UTF8.GetBytes(sendExtraStr));

        return textBody;
    }

    public AudioBody GetAudioBody(string url, long length, EChatType chatType, EChatPropType propType = EChatPropType.None)
    {
        // url and length are stored as given. length is used below as milliseconds for the display
        // text.
        AudioBody audioBody = new AudioBody();
        audioBody.setUrl(url);
        audioBody.setLength(length);

        PlayerAttriModel pam = ModelManager.GetModel<PlayerAttriModel>();
        // The Info field holds a short duration label, not the audio. For example, length 2600
        // gives 2.6, Mathf.RoundToInt gives 3, and that 3 is passed into the localized "{0}'"
        // string.
        string sendExtraStr = GetMsgExtraInfo(Language.ValueForKey("{0}'", Mathf.RoundToInt(length / 1000f)), pam, chatType, propType);
        audioBody.setContent(System.Text.Encoding.UTF8.GetBytes(sendExtraStr));

        return audioBody;
    }
    #region  发送消息时的额外处理
    /// <summary>
    /// 获取额外的消息,保留原来的需求 存储 图标，头像框,等级，VIP
    /// </summary>
    /// <param name="pam"></param>
    /// <returns></returns>
    public string GetMsgExtraInfo(string content, PlayerAttriModel pam, EChatType chatType, EChatPropType propType = EChatPropType.None)
    {
        // The player's icon, frame, name, grade and VIP level are read from PlayerAttriModel at
        // call time, so pam must not be null.
        MiLinkExtraMsg exMsg = new MiLinkExtraMsg();
        exMsg.Icon = pam.GetPlayerIconId().ToString();
        exMsg.IconFrame = pam.GetPlayerFrameId().ToString();
        exMsg.Name = pam.GetPlayerName();
        // The sender time is formatted as "yyyy-MM-dd HH:mm:ss" from NetTime, and AnalyExtraMsg
        // reads it back as plain text.
        exMsg.Time = NetTime.GetCurTime().ToString("yyyy-MM-dd HH:mm:ss");
        exMsg.Info = content;    //存储消息内容
        exMsg.Level = pam.GetPlayerGrade().ToString();
        exMsg.Vip = pam.GetPlayerVipLevel().ToString();
        // Stored as the enum name, for example "None" when no prop is used. chatType is stored as
        // the enum itself, and AnalyExtraMsg reads it back as an integer.
        exMsg.LoudSpeaker = propType.ToString();  //使用扩音器
        exMsg.chatType = chatType;                //聊天类型
        return exMsg.ToJsonString();
    }

    /// <summary>
    /// 解析额外的消息
    /// </summary>
    /// <param name="jsonStr"></param>
    /// <returns></returns>
    public MiLinkExtraMsg AnalyExtraMsg(string jsonStr)
    {
        // The shared dictionaries are cleared at the start of every call, so two calls must not
        // overlap.
        m_Dicdata.Clear();
        m_complexdata.Clear();
        MiLinkExtraMsg exMsg = null;
        try
        {
            exMsg = new MiLinkExtraMsg();
            JsonData data = JsonMapper.ToObject(jsonStr);
            analysisJson(data);
            // Every field is read with the indexer. A missing key throws KeyNotFoundException, the
            // catch below turns that into a null result, and the same happens for malformed JSON.
            exMsg.Icon = m_Dicdata["Icon"];
            exMsg.IconFrame = m_Dicdata["IconFrame"];
            exMsg.Name = m_Dicdata["Name"];
            exMsg.Time = m_Dicdata["Time"];
            exMsg.Info = m_Dicdata["Info"];
            exMsg.Level = m_Dicdata["Level"];
            exMsg.Vip = m_Dicdata["Vip"];
            exMsg.LoudSpeaker = m_Dicdata["LoudSpeaker"];
            // chatType is converted with Utils.ToInt32 before the enum cast. The enum cast does
            // not reject values that have no matching EChatType name.
            exMsg.chatType = (EChatType)Utils.ToInt32((m_Dicdata["chatType"]));
        }
        catch (Exception e)
        {
            CAppLogPrint.ErrorFormat("MiMsgSDK---> 解析额外数据错误：{0}", e.Message);
            exMsg = null;
        }
        return exMsg;
    }


    #region json 解析方法

    /// <summary>
    /// Scratch state for analysisJson. Scalar values go into m_Dicdata and nested objects or arrays
    /// into m_complexdata. Both are filled only after AnalyExtraMsg clears them.
    /// </summary>
    Dictionary<string, string> m_Dicdata = new Dictionary<string, string>();
    Dictionary<string, JsonData> m_complexdata = new Dictionary<string, JsonData>();
    /// <summary>
    /// Flattens one level of JSON into the two shared dictionaries. A string root is parsed again
    /// as JSON and then handled the same way.
    /// </summary>
    private void analysisJson(JsonData json)
    {
        if (json.IsObject)
        {
            foreach (KeyValuePair<string, JsonData> item in json.Keys.Select(k => new KeyValuePair<string, JsonData>(k, json[k])))
            {
                if (item.Value == null)
                {
                    // Null values use the indexer, but the other branches use Add, which throws
                    // ArgumentException on a key already in the dictionary.
                    m_Dicdata[item.Key] = string.Empty;
                }
                else
                {
                    if (item.Value.IsArray || item.Value.IsObject)
                    {
                        m_complexdata.Add(item.Key, item.Value);
                    }
                    else
                    {
                        // A scalar whose text Utils.IsJson accepts is parsed and put into
                        // m_complexdata instead of m_Dicdata. If a player's text in Info passed
                        // that test, AnalyExtraMsg's lookup of "Info" would fail and return null.
                        if (Utils.IsJson(item.Value.ToString()))
                        {
                            JsonData jd = JsonMapper.ToObject(item.Value.ToString());
                            m_complexdata.Add(item.Key, jd);
                        }
                        else
                        {
                            m_Dicdata.Add(item.Key, item.Value.ToString());
                        }
                    }
                }
            }
        }
        else if (json.IsArray)
        {
            // Array elements are stored under their index as text keys, "0", "1" and so on. Their
            // string values are not checked with IsJson.
            int len = json.Count;
            for (int i = 0; i < len; i++)
            {
                JsonData item = json[i];
                if (item == null)
                {
                    m_Dicdata.Add(i.ToString(), string.Empty);
                }
                else
                {
                    if (item.IsArray || item.IsObject)
                    {
                        m_complexdata.Add(i.ToString(), item);
                    }
                    else
                    {
                        m_Dicdata.Add(i.ToString(), item.ToString());
                    }
                }
            }
        }
        else if (json.IsString)
        {
            // JSON whose root is a string holding more JSON is unwrapped one level per recursion,
            // and the same dictionaries are filled.
            JsonData jd = JsonMapper.ToObject(json.ToString());
            analysisJson(jd);
        }
    }

    //解析给定的json
    public Dictionary<String, string> AnalysisJson(string jsonStr)
    {
        // A stand-alone flattener. Unlike analysisJson, it returns a new dictionary and keeps
        // nested objects and arrays as JSON text.
        Dictionary<string, string> KV = new Dictionary<string, string>();
        try
        {
            JsonData json = JsonMapper.ToObject(jsonStr);
            if (json.IsObject)
            {
                foreach (KeyValuePair<string, JsonData> item in json.Keys.Select(k => new KeyValuePair<string, JsonData>(k, json[k])))
                {
                    if (item.Value == null)
                    {
                        KV.Add(item.Key, string.Empty);
                    }
                    else
                    {
                        if (item.Value.IsArray || item.Value.IsObject)
                        {
                            // Nested values are turned back into JSON with ToJson, so a value of
                            // {"a":1} comes out as the text {"a":1}.
                            KV.Add(item.Key, item.Value.ToJson());
                        }
                        else
                        {
                            KV.Add(item.Key, item.Value.ToString());
                        }
                    }
                }
            }
            else if (json.IsArray)
            {
                int len = json.Count;
                for (int i = 0; i < len; i++)
                {
                    JsonData item = json[i];
                    if (item == null)
                    {
                        KV.Add(i.ToString(), string.Empty);
                    }
                    else
                    {
                        if (item.IsArray || item.IsObject)
                        {
                            KV.Add(i.ToString(), item.ToJson());
                        }
                        else
                        {
                            KV.Add(i.ToString(), item.ToJson());
                        }
                    }
                }
            }
            else if (json.IsString)
            {
                // A string root is parsed again, and its dictionary is returned straight away
                // without the log call below.
                return AnalysisJson(json.ToString());
            }
        }
        catch (System.Exception e)
        {
            // On a parse error, or on a duplicate key in Add, the dictionary keeps whatever was
            // added before the exception, which is empty for input that cannot be parsed at all.
            CAppLogPrint.ErrorFormat("MiMsgSDK---> 解析Json数据错误：{0}", e.Message);
        }
        // The resulting dictionary is logged on every path except the string-root recursion,
        // including after an error.
        CAppLogPrint.PrintDictionary(KV);
        return KV;
    }
    #endregion

    #endregion
}
