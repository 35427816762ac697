/*
 * Receives string callbacks from native platform code on a Unity GameObject and routes each one to
 * game code. Most callbacks (init, exit, login, logout, pay, share, clipboard, device info,
 * memory) are forwarded unchanged to Singleton<PlatformManager>.Instance.platform when that object
 * exists. AppDownInfo instead parses a pipe-separated progress string and drives a download dialog
 * held in _dialogDown. MiLinkCallback flattens its JSON payload into the shared m_Dicdata map with
 * analysisJson, then reads typed fields from that map to build messages and results for
 * MiMsgSdkMgr. The two push handlers parse JSON into dictionaries and post the result through
 * EventManager as a MiPushBroadcast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace AltaRix
{
    public class AndroidCallbackManager : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// 获取到AndroidCallbackManager对象的名称
        /// </summary>
        public static string GameObjectName = "AppChannelManagerCenter";
		/// <summary>
		/// 获取当前运行的平台
		/// </summary>
		public UnityEngine.RuntimePlatform RunningPlatformType
		{
			// Reads Application.platform on every access; nothing is cached.
			get { return UnityEngine.Application.platform; }
		}
    
        /// <summary>
        /// Renames the GameObject to the GameObjectName value when the component wakes, replacing
        /// whatever name it was given in the scene.
        /// </summary>
        void Awake()
        {
            gameObject.name = GameObjectName;
        }

        /// <summary>
        /// Download dialog currently on screen; null means none is open. The first state-99
        /// callback with a positive total opens it and later ones update its progress. It is reset
        /// to null when the user picks the background option, when progress reaches 100%, or on
        /// state 97.
        /// </summary>
        UIDialogOkAndCancel _dialogDown = null;
        //透传app 下载
        public void AppDownInfo(string strString)
        {
            // Expects "state|current|total", for example "99|512|1024". State 99 with a positive
            // total shows or updates the download dialog, 98 reports a storage failure, 97 closes
            // the dialog, and any other state does nothing.
            CAppLogPrint.InfoFormat("AppDownInfo" + strString);
            string[] strArray = strString.SplitByChar('|');
            if (strArray.Length != 3)
            {
                CAppLogPrint.ErrorFormat("AppDownInfo --- is not 3 ");
            };
            int  nState = Utils.ToInt32(strArray[0]);
            // Sizes are parsed as 64-bit values so byte counts above 2 GB still fit;
            // Convert.ToInt64 throws FormatException on non-numeric text.
            Int64 nCurSize = Convert.ToInt64(strArray[1]);
            Int64 nTotalSize = Convert.ToInt64(strArray[2]);

            if(nState == 99)
            { 
                // A total of zero or less is ignored, which also keeps the ratio below from
                // dividing by zero.
                if(nTotalSize > 0)
                {
                    if(_dialogDown == null)
                    {
                        // The first progress callback only opens the dialog; its values are not
                        // shown until the next callback. The OK action calls SwitchBack on the
                        // platform and clears _dialogDown, so a later callback opens a fresh
                        // dialog. The cancel action is null.
                        _dialogDown = UIPublicManager.OpenDialogOKAndCancel(()=>{
                            CAppLogPrint.InfoFormat("切换后台！！！！！");
                            Singleton<PlatformManager>.Instance.platform.SwitchBack();
                            _dialogDown = null;
                            }, null, EDialog2.Download,
                            Language.ValueForKey("CommonText_noticeInfo"),
                            "正在下载最新版本安装包，需要较长时间，是否切换后台下载?");
                    }
                    else
                    {
                        if(_dialogDown != null)
                        {
                            // Float ratio of bytes so far to total, e.g. 512 / 1024 = 0.5; the
                            // label pairs both sizes as formatted by GetHumanReadSize.
                            float percentage = (float)nCurSize / (float)nTotalSize;
                            _dialogDown.SetDownloadProgress(percentage, Utils.GetHumanReadSize(nCurSize)+"\\"+Utils.GetHumanReadSize( nTotalSize),"");
                            // At 1.0 or more the dialog panel is removed through GUIManager and
                            // the field is cleared, so no further update targets it.
                            if(percentage >= 1.0f)
                            {
                                Singleton<GUIManager>.Instance.RemovePanel<UIDialogOkAndCancel>();
                                _dialogDown = null;
                            }
                        }
                    }
                }
            }
            else if(nState == 98)
            {
                // Shows an OK dialog saying storage space is insufficient and the download failed;
                // _dialogDown is left as it is.
                UIPublicManager.OpenDialogOK("存储空间不足  下载失败");
            }
            else if (nState == 97)
            {
                // Closes the progress dialog only if one is open.
                if (_dialogDown != null)
                {
                    Singleton<GUIManager>.Instance.RemovePanel<UIDialogOkAndCancel>();
                    _dialogDown = null;
                }
            }
        }

        /// <summary>
        /// 初始化回调方法。
        /// </summary>
        /// <param name="result">Result.</param>
        public void InitResult(string result)
        {           
            // Unlike the other forwarding callbacks, this one does not drop the result when
            // platform is null. It calls InitPlatform and then reads platform again to forward the
            // result.
            if (Singleton<PlatformManager>.Instance.platform != null)
            {
                Singleton<PlatformManager>.Instance.platform.InitResult(result);
            }
            else 
            {
                Singleton<PlatformManager>.Instance.InitPlatform();
                Singleton<PlatformManager>.Instance.platform.InitResult(result);
            }
        }


        /// <summary>
        /// 退出回调方法。
        /// </summary>
        /// <param name="result">Result.</param>
        public void ExitResult(string result)
        {
            // Logged before the null check, so the exit result is recorded even when no platform
            // object exists and the call is dropped.
            CAppLogPrint.InfoFormat("***************************************** exit sdk result :{0}", result);
            if (Singleton<PlatformManager>.Instance.platform != null)
            {
                Singleton<PlatformManager>.Instance.platform.ExitResult(result);
            }
        }

        /// <summary>
        /// 登录回调方法
        /// </summary>
        /// <param name="result">Result.</param>
        public void LoginResult(string result)
        {
            // Dropped silently when no platform object exists; the same null check guards each
            // forwarding callback below.
            if (Singleton<PlatformManager>.Instance.platform != null)
            {
                Singleton<PlatformManager>.Instance.platform.LoginResult(result);
            }
        }

        /// <summary>
        /// 登出回调方法。
        /// </summary>
        /// <param name="result">Result.</param>
        public void LogoutResult(string result)
        {
            if (Singleton<PlatformManager>.Instance.platform != null)
            {
                Singleton<PlatformManager>.Instance.platform.LogoutResult(result);
            }
        }

        /// <summary>
        /// 支付回调方法。
        /// </summary>
        /// <param name="result">Result.</param>
        public void PayResult(string result)
        {
            if (Singleton<PlatformManager>.Instance.platform != null)
            {
                Singleton<PlatformManager>.Instance.platform.PayResult(result);
            }
        }

        /// <summary>
        /// 退出游戏的回调方法。
        /// </summary>
        /// <param name="msg">Msg.</param>
        public void ExitGame(string msg)
        {
            // Nothing happens until the player model and its base info are loaded, so an exit
            // request before that point is ignored.
            PlayerAttriModel pm = ModelManager.GetModel<PlayerAttriModel>();
            if (pm == null || pm.m_baseInfo == null) 
            {
                return;
            }
        
            // Acts only while the main view is showing and a platform object exists.
            if (Singleton<GUIManager>.Instance.IsMainView() && Singleton<PlatformManager>.Instance.platform != null)
            { 
                //检测SDK是否提供了exit接口，如果提供了，则使用SDK提供的exit
                if(Singleton<PlatformManager>.Instance.platform.ISDefinedExit)
                {
                   Singleton<PlatformManager>.Instance.ExitSDK();
                }
                else
                {
                    // Builds the text for the platform's own exit dialog: four localized strings
                    // serialized with LitJson into one JSON object, e.g.
                    // {"exit_title":...,"exit_context":...,"exit_positivebtn":...,"exit_negativebtn":...}.
                    Dictionary<string, object> table = new Dictionary<string, object>();
                    table.Add("exit_title", Language.ValueForKey("Android_ExitGame_ExitTitle"));
                    table.Add("exit_context", Language.ValueForKey("Android_ExitGame_ExitContext"));
                    table.Add("exit_positivebtn", Language.ValueForKey("Android_ExitGame_ExitPositiveButton"));
                    table.Add("exit_negativebtn", Language.ValueForKey("Android_ExitGame_ExitNegativeButton"));
                    Singleton<PlatformManager>.Instance.platform.ExitGame(JsonMapper.ToJson(table));
                }
            }
        }
        
        /// <summary>
        /// 分享方法。
        /// </summary>
        /// <param name="result">Result.</param>
        public void ShareResult(string result)
        {
            
            CAppLogPrint.InfoFormat("***************************************** share result :{0}", result);

            if (Singleton<PlatformManager>.Instance.platform != null)
            {
                Singleton<PlatformManager>.Instance.platform.ShareResult(result);
            }
        }

        public void CopyToClipboardResult(string result)
        {
            CAppLogPrint.InfoFormat("***************************************** copytoclipboard result :{0}", result);

            if (Singleton<PlatformManager>.Instance.platform != null)
            {
                Singleton<PlatformManager>.Instance.platform.CopyToClipboardResult(result);
            }
        }

        public void GetBasicDeviceResult(string result)
        {
            CAppLogPrint.InfoFormat("***************************************** GetBasicDeviceResult result :{0}", result);

            if (Singleton<PlatformManager>.Instance.platform != null)
            {
                Singleton<PlatformManager>.Instance.platform.GetBasicDeviceResult(result);
            }
        }

        /// <summary>
        /// 内存回调。
        /// </summary>
        /// <param name="result">Result.</param>
        public void IOSAliveMemoryCallback(string result)
        {
            if (Singleton<PlatformManager>.Instance.platform != null)
			{
                Singleton<PlatformManager>.Instance.platform.IOSAliveMemoryCallback(result);
            }
        }

        #region milink callback
        public void MiLinkCallback(string result)
        {
            // Null or empty payloads are logged and ignored before any parsing.
            if (string.IsNullOrEmpty(result))
            {
                CAppLogPrint.ErrorFormat("MiLinkSDK---> 米聊回调的结果为空!");
                return;
            }
            CAppLogPrint.InfoFormat("MiMsgSDK---> ios米聊返回数据：{0}" ,result);
            // m_Dicdata is shared across calls, and analysisJson adds keys with Dictionary.Add,
            // which throws on an existing key, so the map has to be emptied before each payload.
            m_Dicdata.Clear();
            JsonData data = JsonMapper.ToObject(result);
            analysisJson(data);
            // Every payload must carry milinkmsg_id, because the Dictionary indexer throws
            // KeyNotFoundException for an absent key. Its integer value is cast to eMiLinkID, and
            // a value with no matching case falls to default and does nothing.
            int id = Utils.ToInt32(m_Dicdata["milinkmsg_id"]);
            eMiLinkID mMiId = (eMiLinkID)id;
            switch(mMiId)
            {
                case eMiLinkID.eMiLinkID_Init:
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 米聊交互返回。。。");
                    break;
                    
                case eMiLinkID.eMiLinkID_InitGlobalData:
                    break;
                    
                case eMiLinkID.eMiLinkID_InitMiLink:
                    // Keys are case-sensitive: this branch reads retCode and retMsg, while the
                    // send branch reads retcode and retmsg.
                    string retCode = m_Dicdata["retCode"];
                    string retMsg = m_Dicdata["retMsg"];
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 米聊初始化返回结果, retcode:{0}, retmsg:{1}", retCode, retMsg);
                    MiMsgSDK.RetValue retVal = new MiMsgSDK.RetValue();
                    // int.Parse throws FormatException if retCode is not an integer, and
                    // OnInitResult is then not reached.
                    retVal.retCode = int.Parse(retCode);
                    retVal.retMsg = retMsg;
                    Singleton<MiMsgSdkMgr>.Instance.OnInitResult(retVal);
                    break;
                    
                case eMiLinkID.eMiLinkID_InitAudio:
                    break;
                    
                case eMiLinkID.eMiLinkID_InitVoip:
                    break;
                    
                case eMiLinkID.eMiLinkID_InitASR:
                    break;
                    
                case eMiLinkID.eMiLinkID_SendMessage:
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 米聊发送消息返回。。。");
                    // Each field arrives as the string analysisJson stored and is parsed back into
                    // its typed value here; the enum casts accept any integer, including ones with
                    // no named member.
                    MiMsgSDK.eMsgChannelType channelTypeSend = (MiMsgSDK.eMsgChannelType) Utils.ToInt32(m_Dicdata["channeltype"]);   //发送的通道类型
                    MiMsgSDK.eMsgBodyType bodyType = (MiMsgSDK.eMsgBodyType) Utils.ToInt32(m_Dicdata["bodytype"]);       //消息体的类型
                    int timeout = int.Parse(m_Dicdata["timeout"]);
                    long msgId = long.Parse(m_Dicdata["msgid"]);
                    long msgSeq = long.Parse(m_Dicdata["msgseq"]);
                    int sentTime = int.Parse(m_Dicdata["senttime"]);
                    string from = m_Dicdata["from"];
                    string to = m_Dicdata["to"];
                    string body = m_Dicdata["body"];
                    string retCodeSend = m_Dicdata["retcode"];
                    string retMsgSend = m_Dicdata["retmsg"];
                    MiMsgSDK.MiMessage msg = new MiMsgSDK.MiMessage();
                    msg.msgId = msgId;
                    msg.msgSeq = msgSeq;
                    msg.sentTime = sentTime;
                    msg.from = from;
                    msg.to = to;
                    msg.bodyType = (int)bodyType;
                    // The body string goes to the body class that matches bodytype: 0 gives
                    // CustomBody, followed by the text, audio and video types. Any other value
                    // leaves msg.body as the MiMessage constructor left it.
                    if((int)bodyType == 0)      //CustomBody 自定义类型
                    {
                        MiMsgSDK.CustomBody iBody = new MiMsgSDK.CustomBody();
                        iBody.init(body);  
                        msg.body = iBody;
                    }
                    else if(bodyType == MiMsgSDK.eMsgBodyType.BODY_TYPE_TEXT) //TextBody 文本类型
                    {
                        MiMsgSDK.TextBody iBody = new MiMsgSDK.TextBody();
                        iBody.init(body);  
                        msg.body = iBody;
                    }
                    else if(bodyType == MiMsgSDK.eMsgBodyType.BODY_TYPE_AUDIO)  //AudioBody 音频类型
                    {
                        MiMsgSDK.AudioBody iBody = new MiMsgSDK.AudioBody();
                        iBody.init(body);  
                        msg.body = iBody;
                    }
                    else if(bodyType == MiMsgSDK.eMsgBodyType.BODY_TYPE_VIDEO)  //VideoBody 视频类型
                    {
                        MiMsgSDK.VideoBody iBody = new MiMsgSDK.VideoBody();
                        iBody.init(body);  
                        msg.body = iBody;
                    }
                    
                    
                    // The SDK's return code and message are passed to OnDataSendResponse together
                    // with the rebuilt message and the channel type as an int.
                    MiMsgSDK.RetValue retValSend = new  MiMsgSDK.RetValue();
                    retValSend.retCode = int.Parse(retCodeSend);
                    retValSend.retMsg = retMsgSend;
                    
                    Singleton<MiMsgSdkMgr>.Instance.OnDataSendResponse((int) channelTypeSend,retValSend, msg);
                    break;
                    
                case eMiLinkID.eMiLinkID_SyncGroupMessage:
                    break;
                    
                case eMiLinkID.eMiLinkID_SetSyncLimit:
                    break;
                    
                case eMiLinkID.eMiLinkID_PullOldUserMessage:
                    break;
                    
                case eMiLinkID.eMiLinkID_PullOldGroupMessage:
                    break;
                    
                case eMiLinkID.eMiLinkID_StartRecord:
                    break;
                    
                case eMiLinkID.eMiLinkID_StopRecord:
                    break;
                    
                case eMiLinkID.eMiLinkID_SetSpeakerphoneOn:
                    break;
                    
                case eMiLinkID.eMiLinkID_AudioPlay:
                    break;
                    
                case eMiLinkID.eMiLinkID_AudioStop:
                    break;
                    
                case eMiLinkID.eMiLinkID_SetMiMsgAccount:
                    break;
                    
                case eMiLinkID.eMiLinkID_EnterConference:
                    break;
                    
                case eMiLinkID.eMiLinkID_MuteUser:
                    break;
                    
                case eMiLinkID.eMiLinkID_EnableAudioVolumeIndication:
                    break;
                    
                case eMiLinkID.eMiLinkID_StartAudio:
                    break;
                    
                case eMiLinkID.eMiLinkID_StopAudio:
                    break;
                    
                case eMiLinkID.eMiLinkID_OpenMic:
                    break;
                    
                case eMiLinkID.eMiLinkID_CloseMic:
                    break;
                    
                case eMiLinkID.eMiLinkID_ExitConference:
                    break;
                    
                case eMiLinkID.eMiLinkID_VoipDestroy:
                    break;
                    
                case eMiLinkID.eMiLinkID_GetVersion:
                    break;
                    
                case eMiLinkID.eMiLinkID_SetRealTimeOutput:
                    break;
                    
                case eMiLinkID.eMiLinkID_StartListening:
                    break;
                    
                case eMiLinkID.eMiLinkID_StopListening:
                    break;
                    
                case eMiLinkID.eMiLinkID_ASRCancel:
                    break;
                    
                case eMiLinkID.eMiLinkID_ASRDestroy:
                    break;
                    
                case eMiLinkID.eMiLinkID_GetAudioDir:
                    break;
                    
                case eMiLinkID.eMiLinkID_OnReceiveMessage:
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 米聊接收消息。。。");
                    // Builds the received message the same way as the send branch, without the
                    // timeout or return-code fields.
                    MiMsgSDK.eMsgChannelType channelTypeRecv = (MiMsgSDK.eMsgChannelType) Utils.ToInt32(m_Dicdata["channeltype"]);   //发送的通道类型
                    MiMsgSDK.eMsgBodyType bodyTypeRecv = (MiMsgSDK.eMsgBodyType) Utils.ToInt32(m_Dicdata["bodytype"]);       //消息体的类型
                    long msgIdRecv = long.Parse(m_Dicdata["msgid"]);
                    long msgSeqRecv = long.Parse(m_Dicdata["msgseq"]);
                    int sentTimeRecv = int.Parse(m_Dicdata["senttime"]);
                    string fromRecv = m_Dicdata["from"];
                    string toRecv = m_Dicdata["to"];
                    string bodyRecv = m_Dicdata["body"];
                    MiMsgSDK.MiMessage msgRecv = new MiMsgSDK.MiMessage();
                    msgRecv.msgId = msgIdRecv;
                    msgRecv.msgSeq = msgSeqRecv;
                    msgRecv.sentTime = sentTimeRecv;
                    msgRecv.from = fromRecv;
                    msgRecv.to = toRecv;
                    msgRecv.bodyType = (int)bodyTypeRecv;
                    if((int)bodyTypeRecv == 0)      //CustomBody 自定义类型
                    {
                        MiMsgSDK.CustomBody iBody = new MiMsgSDK.CustomBody();
                        iBody.init(bodyRecv);  
                        msgRecv.body = iBody;
                    }
                    else if(bodyTypeRecv == MiMsgSDK.eMsgBodyType.BODY_TYPE_TEXT) //TextBody 文本类型
                    {
                        MiMsgSDK.TextBody iBody = new MiMsgSDK.TextBody();
                        iBody.init(bodyRecv);  
                        msgRecv.body = iBody;
                    }
                    else if(bodyTypeRecv == MiMsgSDK.eMsgBodyType.BODY_TYPE_AUDIO)  //AudioBody 音频类型
                    {
                        MiMsgSDK.AudioBody iBody = new MiMsgSDK.AudioBody();
                        iBody.init(bodyRecv);  
                        msgRecv.body = iBody;
                    }
                    else if(bodyTypeRecv == MiMsgSDK.eMsgBodyType.BODY_TYPE_VIDEO)  //VideoBody 视频类型
                    {
                        MiMsgSDK.VideoBody iBody = new MiMsgSDK.VideoBody();
                        iBody.init(bodyRecv);  
                        msgRecv.body = iBody;
                    }
                    Singleton<MiMsgSdkMgr>.Instance.OnReceiveMessage((int) channelTypeRecv, msgRecv);
                    break;
                    
                case eMiLinkID.eMiLinkID_OnConnectionStateChanged:
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 米聊连接状态发生改变...");
                    // connectionstate is cast straight to ConnectionStatus with no range check.
                    MiMsgSDK.ConnectionStatus connectState = (MiMsgSDK.ConnectionStatus)Utils.ToInt32(m_Dicdata["connectionstate"]);
                    Singleton<MiMsgSdkMgr>.Instance.OnConnectionStateChanged(connectState);
                    break;
                    
                case eMiLinkID.eMiLinkID_OnRecordStart:
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 开始录音回调...");
                    // onRecordStart, onEndingRecord and onRecordFailed receive no payload data;
                    // the other record and playback branches pass only the fields named in each
                    // case.
                    Singleton<MiMsgSdkMgr>.Instance.onRecordStart();
                    break;
                    
                case eMiLinkID.eMiLinkID_OnRecordFinished:
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 录音成功结束回调...");
                    string recordPath = m_Dicdata["filepath"];
                    // duration is parsed as a long, and recordPath is passed on as the string
                    // stored under filepath.
                    long duration = long.Parse(m_Dicdata["duration"]);
                    Singleton<MiMsgSdkMgr>.Instance.onRecordFinished(recordPath, duration);
                    break;
                    
                case eMiLinkID.eMiLinkID_OnRecordEnd:
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 录音结束回调...");
                    Singleton<MiMsgSdkMgr>.Instance.onEndingRecord();
                    break;
                    
                case eMiLinkID.eMiLinkID_OnRecordFailed:
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 录音失败回调...");
                    Singleton<MiMsgSdkMgr>.Instance.onRecordFailed();
                    break;
                    
                case eMiLinkID.eMiLinkID_OnRmsChanged:
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 录音音量变化回掉...");
                    // The payload key is spelled volum.
                    int volum = int.Parse(m_Dicdata["volum"]);
                    Singleton<MiMsgSdkMgr>.Instance.onRmsChanged(volum);
                    break;
                    
                case eMiLinkID.eMiLinkID_OnPlayBegin:
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 播放录音回调...");
                    string playurlBegin = m_Dicdata["playurl"];
                    Singleton<MiMsgSdkMgr>.Instance.onPlayBegin(playurlBegin);
                    break;
                    
                case eMiLinkID.eMiLinkID_OnPlayEnd:
                    CAppLogPrint.InfoFormat("MiMsgSDK---> 播放录音结束回调...");
                    string playurl = m_Dicdata["playurl"];
                    bool isSuccess = Utils.ToBoolean(m_Dicdata["issuccess"]);
                    Singleton<MiMsgSdkMgr>.Instance.onPlayEnd(playurl, isSuccess);
                    break;
                    
                default:
                    break;
            }
        }
        #endregion

        #region mipush
        //接收小米推送消息
        public void RecvPushMessage(string pushMessage)
        {
            CAppLogPrint.InfoFormat("MiPush---> 服务器推送的消息:{0}", pushMessage);
            // Parses the payload with LitJson into a string-to-object map and copies eleven named
            // fields into a MiPushMessage through ToString. Nothing here catches exceptions, so a
            // malformed payload or a missing key propagates to the caller and no event is posted.
            JsonReader reader = new JsonReader(pushMessage);
            Dictionary<string,object> map = JsonMapper.ToObject<Dictionary<string,object>>(reader);
            CAppLogPrint.InfoFormat("MiPush---> 服务器推送的消息长度：{0}", map.Count);
            foreach(KeyValuePair<string,object> pair in map)
            {
                // Every field is logged first, so the whole payload is recorded even if a later
                // lookup fails.
                CAppLogPrint.InfoFormat("MiPush---> 推送消息： key：{0}, value:{1}", pair.Key,pair.Value.ToString());
            }
            MiPushMessage message = new MiPushMessage();
            message.alias = map["alias"].ToString();
            message.category = map["category"].ToString();
            message.content = map["content"].ToString();
            message.description = map["description"].ToString();
            message.messageId = map["messageId"].ToString();
            message.title = map["title"].ToString();
            message.topic = map["topic"].ToString();
            message.messageType = map["messageType"].ToString();
            message.notifyId = map["notifyId"].ToString();
            message.notifyType = map["notifyType"].ToString();
            message.passThrough = map["passThrough"].ToString();
            MiPushBroadcast broadcast = new MiPushBroadcast();
            broadcast.BroadcastType = eMiPushBroadcastType.PushMessage;
            broadcast.CallbackData = message;
            // Listeners of EventType_MiPushBroadcast receive this message with BroadcastType
            // PushMessage; command results use the same event type with CommandMessage.
            EventManager.PostEvent(eEventDefine.EventType_MiPushBroadcast, broadcast);
            
        }
        //接收小米推送返回的回调
        public void RecvCommandMessage(string commandMessage)
        {
            CAppLogPrint.InfoFormat("MiPush---> 服务器返回的命令结果：{0}", commandMessage);
            // Wrapped in try/catch: a parse error or a missing key is logged at info level, and no
            // broadcast is posted.
            try
            {
                JsonReader reader = new JsonReader(commandMessage);
                Dictionary<string,object> map = JsonMapper.ToObject<Dictionary<string,object>>(reader);
                CAppLogPrint.InfoFormat("MiPush---> 服务器返回的命令结果长度：{0}", map.Count);
                foreach(KeyValuePair<string,object> pair in map)
                {
                    CAppLogPrint.InfoFormat("MiPush---> 命令结果: key:{0}, value:{1}", pair.Key,pair.Value);
                }
                MiPushCommandMessage message = new MiPushCommandMessage();
                message.command = map["command"].ToString();
                message.resultCode = map["resultCode"].ToString();
                message.reason = map["reason"].ToString();
                message.arguments = map["arguments"].ToString();
                MiPushBroadcast broadcast = new MiPushBroadcast();
                broadcast.BroadcastType = eMiPushBroadcastType.CommandMessage;
                broadcast.CallbackData = message;
                EventManager.PostEvent(eEventDefine.EventType_MiPushBroadcast, broadcast);
            }
            catch(Exception e)
            {
                CAppLogPrint.InfoFormat("MiPush---> 解析服务器返回的命令结果错误：{0}", e.Message);
            }
            
        }
        #endregion
        
        /*************************************************************************************/
        private Dictionary<string, string> m_Dicdata = new Dictionary<string, string>();
        private Dictionary<string, JsonData> m_complexdata = new Dictionary<string, JsonData>();

        /// <summary>
        /// Flattens one level of JSON into m_Dicdata as string pairs. In an object, nested arrays
        /// or objects are stored as their JSON text, strings that Utils.IsJson accepts are reparsed
        /// and stored re-serialized, and other values are stored through ToString. For example,
        /// {"milinkmsg_id":3,"body":{"t":"hi"}} yields milinkmsg_id = "3" and body = {"t":"hi"}. An
        /// array is stored under the keys "0", "1" and so on. A string is parsed as JSON and
        /// processed again, and any other kind adds nothing.
        /// </summary>
        private void analysisJson(JsonData json)
        {
            if (json.IsObject == true)
            {
                // Each key is paired with its value through the JsonData indexer.
                foreach (KeyValuePair<string, JsonData> kvp in json.Keys.Select(k => new KeyValuePair<string, JsonData>(k, json[k])))
                {
                    if (kvp.Value == null)
                    {
                        // A null value is stored as an empty string through the indexer, which
                        // replaces an existing key instead of throwing.
                        m_Dicdata[kvp.Key] = string.Empty;
                    }
                    else if (kvp.Value.IsArray == true || kvp.Value.IsObject == true)
                    {
                        m_Dicdata.Add(kvp.Key, kvp.Value.ToJson());
                    }
                    else if (Utils.IsJson(kvp.Value.ToString()))
                    {
                        JsonData data = JsonMapper.ToObject(kvp.Value.ToString());
                        m_Dicdata.Add(kvp.Key,data.ToJson());
                    }
                    else
                    {
                        m_Dicdata.Add(kvp.Key, kvp.Value.ToString());
                    }
                }
            }
            else if (json.IsArray == true)
            {
                int count = json.Count;
                for (int i = 0; i < count; i++)
                {
                    JsonData data = json[i];
                    if (data == null)
                    {
                        m_Dicdata.Add(i.ToString(), string.Empty);
                    }
                    else if (data.IsArray == true || data.IsObject == true)
                    {
                        m_Dicdata.Add(i.ToString(), data.ToJson());
                    }
                    else
                    {
                        m_Dicdata.Add(i.ToString(), data.ToString());
                    }
                }
            }
            else if (json.IsString == true)
            {
                // A string that holds JSON is parsed and handled by a recursive call, so a doubly
                // encoded payload is unwrapped.
                JsonData data = JsonMapper.ToObject(json.ToString());
                analysisJson(data);
            }
        }
    }
}
