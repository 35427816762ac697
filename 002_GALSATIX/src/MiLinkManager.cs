/*
 * Receives MiLink broadcast events from the game's EventManager, logs them, sends each callback
 * payload to a handler chosen by its BroadCastType, and then passes the same event on to the chat
 * panel if one is open. The component registers in Start and unregisters in OnDestroy, so it only
 * hears broadcasts between those two calls. Text and audio messages are decoded from UTF-8 into a
 * MiLinkExtraMsg and added to a GameChatModel that is fetched lazily and cached. History batches
 * are rewrapped as single receive items and go through the same path. Failed sends are reported to
 * the same model, and reaching the Logined status triggers requests for group and user history.
 * Audio-record callbacks only log, and some of them also show a warning dialog.
 */
using UnityEngine;
using MiMsgSDK;
using LitJson;

public class MiLinkManager : MonoBehaviour, EventManager.EventProcessInterface
{
    public static string GameObjectName = "MiLinkManagerCenter";

    /// <summary>
    /// Cached chat model, null until GetChatDataModel first runs. Methods that write chat data fill
    /// it through that method before using it.
    /// </summary>
    private GameChatModel _chatModel;

    public MiLinkManager()
    {
        
    }

	private void Awake()
	{
	}

	// Use this for initialization
	void Start () 
    {
        // Subscribes in Start, not in the constructor or Awake, so no broadcast is delivered
        // before Start. OnDestroy removes the matching registration.
        EventManager.RegisterEvent(eEventDefine.EventType_MiLinkBroadcast, this);
	}

    void OnDestroy()
    {
        // Unregisters with the same event type and instance used in Start, so EventManager stops
        // calling ProcessEvent on a destroyed component.
        EventManager.UnRegisterEvent(eEventDefine.EventType_MiLinkBroadcast, this);
    }


    /// <summary>
    /// Entry point called by EventManager. The model is fetched first so that RefreshChatData and
    /// the send-failure path find it already cached. Only EventType_MiLinkBroadcast is unpacked;
    /// any other event type skips the switch but still reaches the chat panel at the end.
    /// </summary>
    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        GetChatDataModel();
        if (evt == eEventDefine.EventType_MiLinkBroadcast)
        {
            // Precondition: for this event type, param must be a MiLinkBroadCast, because msg is
            // used directly after this line.
            MiMsgSDK.MiLinkBroadCast msg = param as MiMsgSDK.MiLinkBroadCast;
            CAppLogPrint.InfoFormat(msg.print);

            // Each case casts CallBackData to the item class paired with its broadcast type. The
            // pairing is set by whatever raises the broadcast, and the 'as' cast gives null on a
            // mismatch.
            switch (msg.BroadCastType)
            {
                case eMiLinkBroadCastType.MILINK_MsgInitResult:
                    {
                        MiLinkMsgInitResultItem item = msg.CallBackData as MiLinkMsgInitResultItem;
                        // A retCode of zero counts as success and any other value as failure.
                        // Either way the result is only logged, with no retry or state change.
                        if (item.retValue.retCode == 0)
                        {
                            CAppLogPrint.InfoFormat("米聊引擎初始化成功....");
                        }
                        else
                        {
                            CAppLogPrint.InfoFormat("米聊引擎初始化失败....");
                        }                    
                    }
                    break;

                case eMiLinkBroadCastType.MILINK_MsgReceiveMessage:
                    {
                        MiLinkMsgReceiveMessageItem item = msg.CallBackData as MiLinkMsgReceiveMessageItem;
                        // Live messages take the same path as the history cases below, which
                        // rewrap each stored message into this item type.
                        DealWithReceiveMessageItem(item);
                    }
                    break;

                case eMiLinkBroadCastType.MILINK_MsgReceiveOldUserMessage:
                    {
                        MiLinkMsgReceiveOldUserItem item = msg.CallBackData as MiLinkMsgReceiveOldUserItem;
                        DealWithReceiveOldUserMessageItem(item);
                    }
                    break;

                case eMiLinkBroadCastType.MILINK_MsgReceiveOldGroupMessage:
                    {
                        MiLinkMsgReceiveOldGroupItem item = msg.CallBackData as MiLinkMsgReceiveOldGroupItem;
                        DealWithReceiveOldGroupMessageItem(item);
                    }
                    break;

                case eMiLinkBroadCastType.MILINK_MsgDataSendResponse:
                    {
                        MiLinkMsgDataSendResponseItem item = msg.CallBackData as MiLinkMsgDataSendResponseItem;
                        DealWithDataSendResponseItem(item);
                    }
                    break;

                case eMiLinkBroadCastType.MILINK_MsgConnectionStateChanged:
                    {
                        MiLinkMsgConnectStateChangedItem item = msg.CallBackData as MiLinkMsgConnectStateChangedItem;
                        DealWithConnectStateChangedItem(item);
                    }
                    break;

                // Upload, download and the voip cases further down are accepted without action
                // here. The chat panel still receives them through the forwarding call after the
                // switch.
                case eMiLinkBroadCastType.MILINK_MsgUploadVideoResponse:
                    break;

                case eMiLinkBroadCastType.MILINK_MsgDownloadMediaFileResponse:
                    break;

                #region audionRecord and play

                // Each audio callback maps one-to-one onto a DealWith handler below. These
                // handlers log and sometimes show a dialog, but they keep no state.
                case eMiLinkBroadCastType.MILINK_AudioRecordInitFailed:
                    {
                        MiLinkAudioRecordInitFailedItem item = msg.CallBackData as MiLinkAudioRecordInitFailedItem;
                        DealWithAudioRecordInitFailed(item);
                    }
                    break;

                case eMiLinkBroadCastType.MILINK_AudioRecordInitSucceed:
                    {
                        MiLinkAudioRecordInitSucceedItem item = msg.CallBackData as MiLinkAudioRecordInitSucceedItem;
                        DealWithAudioRecordInitSucceed(item);
                    }
                    break;

                case eMiLinkBroadCastType.MILINK_AudioRecordInitCancelled:
                    {
                        MiLinkAudioRecordInitCancelledItem item = msg.CallBackData as MiLinkAudioRecordInitCancelledItem;
                        DealWithAudioRecordInitCancelled(item);
                    }
                    break;

                case eMiLinkBroadCastType.MILINK_AudioOnRecordFailed:
                    {
                        MiLinkAudioOnRecordFailedItem item = msg.CallBackData as MiLinkAudioOnRecordFailedItem;
                        DealWithOnRecordFailed(item);
                    }
                    break;

                case eMiLinkBroadCastType.MILINK_AudioOnRecordStart:
                    {
                        MiLinkAudioOnRecordStartItem item = msg.CallBackData as MiLinkAudioOnRecordStartItem;
                        DealWithOnRecordStart(item);
                    }
                    break;

                case eMiLinkBroadCastType.MILINK_AudioOnRecordFinished:
                    {
                        MiLinkAudioOnRecordFinishedItem item = msg.CallBackData as MiLinkAudioOnRecordFinishedItem;
                        DealWithOnRecordFinished(item);
                    }
                    break;

                case eMiLinkBroadCastType.MILINK_AudioOnEndingRecord:
                    {
                        MiLinkAudioOnEndingRecordItem item = msg.CallBackData as MiLinkAudioOnEndingRecordItem;
                        DealWithOnEndingRecord(item);
                    }
                    break;

                case eMiLinkBroadCastType.MILINK_AudioOnPlayBegin:
                    {
                        MiLinkAudioOnPlayBeginItem item = msg.CallBackData as MiLinkAudioOnPlayBeginItem;
                        DealWithOnPlayBegin(item);
                    }
                    break;

                case eMiLinkBroadCastType.MILINK_AudioOnPlayEnd:
                    {
                        MiLinkAudioOnPlayEndItem item = msg.CallBackData as MiLinkAudioOnPlayEndItem;
                        DealWithOnPlayEnd(item);
                    }
                    break;

                case eMiLinkBroadCastType.MILINK_AudioOnRmsChanged:
                    {
                        MiLinkAudioOnRmsChangedItem item = msg.CallBackData as MiLinkAudioOnRmsChangedItem;
                        DealWithOnRmsChanged(item);
                    }
                    break;

                #endregion

                #region voip

                case eMiLinkBroadCastType.MILINK_VoipOnJoinRes:
                    break;

                case eMiLinkBroadCastType.MILINK_VoipOnWriteLog:
                    break;

                case eMiLinkBroadCastType.MILINK_VoipOnUserJoin:
                    break;

                case eMiLinkBroadCastType.MILINK_VoipOnUserLeave:
                    break;

                case eMiLinkBroadCastType.MILINK_VoipOnSpeakers:
                    break;

                case eMiLinkBroadCastType.MILINK_VoipOnUserMute:
                    break;

                case eMiLinkBroadCastType.MILINK_VoipOnJoinConferenceFailed:
                    break;
                #endregion
                // Types with no case, such as MILINK_MsgFavourReceiveOldMessage and
                // MILINK_AudioCoderInitialzationFailed, fall through to here and are ignored.
                default:
                    break;
            }
        }
        // Runs after the switch for every event, so the panel gets the raw broadcast whether or
        // not a case handled it.
        MsgTransmitChatPanel(evt, param);
    }

    /// <summary>
    /// Turns one SDK message into chat data. The body bytes of a text or audio message are decoded
    /// as UTF-8 and parsed by MiMsgSdkMgr.AnalyExtraMsg. A null parse result drops the message, and
    /// other body types are only logged. The history handlers also call this method once per
    /// message.
    /// </summary>
    public void DealWithReceiveMessageItem(MiMsgSDK.MiLinkMsgReceiveMessageItem receiveMsgItem)
    {
        MiMsgSDK.MiMessage item = receiveMsgItem.message;

        CAppLogPrint.InfoFormat("收到来自SDK消息：类型-{0}，id-{1}，from-{2}，to-{3}", item.bodyType, item.msgId, item.@from, item.to);
        if (item.bodyType == (int)MiMsgBody.BodyType.TEXT)
        {
            // The null check below covers a missing body. A body of another class would make this
            // explicit cast throw instead.
            TextBody bodypat = (TextBody)item.body;
            if (bodypat == null)
            {
                CAppLogPrint.InfoFormat("MiLinkMangager---->转换TextBody失败");
                return;
            }
            if (bodypat.getContent() == null)
            {
                CAppLogPrint.InfoFormat("MiLinkMangager---->TextBody内容空");
                return;
            }
            // The content bytes are read as UTF-8 and handed to AnalyExtraMsg. Only a non-null
            // result reaches the model.
            string realmessage = System.Text.Encoding.UTF8.GetString(bodypat.getContent());
            MiLinkExtraMsg oriGinMsg = Singleton<MiMsgSdkMgr>.Instance.AnalyExtraMsg(realmessage);

            if (oriGinMsg != null)
            {
                // The SDK's channel int is cast straight to eMsgChannelType, so its numbers must
                // match that enum.
                RefreshChatData((eMsgChannelType)receiveMsgItem.channel, receiveMsgItem.message, oriGinMsg);
            }
        }
        else if (item.bodyType == (int)MiMsgBody.BodyType.AUDIO)
        {
            // Audio messages use the same decoding as text, with the body content read as the
            // extra-message string. Unlike the text branch, a null body or null content returns
            // without writing a log line.
            AudioBody bodypat = (AudioBody)item.body;
            if (bodypat == null || bodypat.getContent() == null)
                return;
            string realmessage = System.Text.Encoding.UTF8.GetString(bodypat.getContent());
            MiLinkExtraMsg oriGinMsg = Singleton<MiMsgSdkMgr>.Instance.AnalyExtraMsg(realmessage);

            if (oriGinMsg != null)
            {
                RefreshChatData((eMsgChannelType)receiveMsgItem.channel, receiveMsgItem.message, oriGinMsg);
            }
        }
    }

    /// <summary>
    /// Handles the SDK's answer to a send. With retCode 0, nothing reaches the model from this
    /// method. With any other code, the error is logged and the message is rebuilt as a GameChat
    /// and passed to ChatSendFailed.
    /// </summary>
    public void DealWithDataSendResponseItem(MiLinkMsgDataSendResponseItem dataSendResItem)
    {
        eMsgChannelType channel = (eMsgChannelType)dataSendResItem.channel;
        RetValue retValue = dataSendResItem.retValue;
        MiMessage message = dataSendResItem.message;

        if (retValue.retCode == 0)
        {
            MiLinkMsgReceiveMessageItem item = new MiLinkMsgReceiveMessageItem();
            item.channel = (int)channel;
            item.message = message;
        }
        else//发送消息失败
        {
            CAppLogPrint.ErrorFormat("发送消息失败:{0}", retValue.retMsg);

            // Fetched again because this method is public and may be called outside ProcessEvent,
            // where the cache could still be null.
            GetChatDataModel();
            GameChat gameChat = new GameChat();
            // The GameChat is filled from the channel and the original SDK message before it goes
            // to the model.
            gameChat.UpdateFromMisMsg(channel,message);
            _chatModel.ChatSendFailed(gameChat);
        }
    }

    /// <summary>
    /// Replays each fetched one-to-one history message through DealWithReceiveMessageItem by
    /// wrapping it as a receive item on CHANNEL_ONETOONE. This way history and live messages are
    /// stored alike. An empty array adds nothing and logs a count of 0.
    /// </summary>
    public void DealWithReceiveOldUserMessageItem(MiLinkMsgReceiveOldUserItem recOldUserItem)
    {
        MiMessage[] items = recOldUserItem.message;
        for (int i = 0; i < items.Length; i++)
        {
            MiLinkMsgReceiveMessageItem item = new MiLinkMsgReceiveMessageItem();
            item.channel = (int)eMsgChannelType.CHANNEL_ONETOONE;
            item.message = items[i];
            DealWithReceiveMessageItem(item);
        }
        CAppLogPrint.InfoFormat("MiLinkMgr-----> 接收单人历史消息:数量-{0}", items.Length);
    }

    /// <summary>
    /// Works like the user history, with every message placed on CHANNEL_GROUP. The groupId is only
    /// logged and is not passed on, so history from any group goes to the one group channel.
    /// </summary>
    public void DealWithReceiveOldGroupMessageItem(MiLinkMsgReceiveOldGroupItem recOldGroupItem)
    {
        string groupId = recOldGroupItem.groupId;
        MiMessage[] items = recOldGroupItem.message;

        eMsgChannelType channelType = eMsgChannelType.CHANNEL_GROUP;
        CAppLogPrint.InfoFormat("MiMsgSDK---> groupId :{0}, channelType:{1}", groupId, channelType.ToString());
        for (int i = 0; i < items.Length; i++)
        {
            MiLinkMsgReceiveMessageItem item = new MiLinkMsgReceiveMessageItem();
            item.channel = (int)channelType;
            item.message = items[i];
            DealWithReceiveMessageItem(item);
        }
        CAppLogPrint.InfoFormat("MiLinkMgr-----> 接收群历史消息:数量-{0},groupId:{1}", items.Length, groupId);
    }

    /// <summary>
    /// Logs each status change at error level and stores the new status on MiMsgSdkMgr. Then, only
    /// when the status is Logined, it requests history. The stored value is what the Logined test
    /// below reads.
    /// </summary>
    public void DealWithConnectStateChangedItem(MiLinkMsgConnectStateChangedItem stateChangedItem)
    {
        ConnectionStatus status = stateChangedItem.status;
        CAppLogPrint.ErrorFormat("MiLinkMgr-----> 链接状态发生改变：{0}", status.ToString());
        switch (status)
        {
            case ConnectionStatus.Disconnected:
                break;
            case ConnectionStatus.Connecting:
                break;
            case ConnectionStatus.Connected:
                break;
            case ConnectionStatus.Logining:
                break;
            case ConnectionStatus.Logined:
                break;
        }
        Singleton<MiMsgSdkMgr>.Instance.status = status;

        // Every Logined status that arrives triggers both history pulls again, not only the first
        // one.
        if (Singleton<MiMsgSdkMgr>.Instance.status == ConnectionStatus.Logined)
        {
            // 拉取群历史消息         
            bool isOldGroupmsgCheck = Singleton<MiMsgSdkMgr>.Instance.PullOldGroupMessage(Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel, 0).ToString(), 0L, 20);
            // The flag only shows whether the request call returned true. No messages are handled
            // here.
            CAppLogPrint.InfoFormat("UIChatPanel---->OnShow:拉取世界历史消息" + (isOldGroupmsgCheck ? "成功" : "失败"));


            //拉取个人历史消息
            isOldGroupmsgCheck = Singleton<MiMsgSdkMgr>.Instance.PullOldUserMessage(0L, 20);
            CAppLogPrint.InfoFormat("UIChatPanel---->OnShow:拉取个人历史消息" + (isOldGroupmsgCheck ? "成功" : "失败"));
        }

    }

    /// <summary>
    /// Recorder init failure and cancellation, and recording errors, each show a warning dialog to
    /// the player as well as logging. The success, start, finish, stop and playback callbacks only
    /// log.
    /// </summary>
    public void DealWithAudioRecordInitFailed(MiLinkAudioRecordInitFailedItem recordInitFailedItem)
    {
        UIPublicManager.OpenDialogWarnText("录音控件初始化失败");
        CAppLogPrint.InfoFormat("MiLinkMgr-----> 录音控件初始化失败");
    }

    public void DealWithAudioRecordInitSucceed(MiLinkAudioRecordInitSucceedItem recordInitSucceedItem)
    {
        CAppLogPrint.InfoFormat("MiLinkMgr-----> 录音控件初始化成功");
    }

    public void DealWithAudioRecordInitCancelled(MiLinkAudioRecordInitCancelledItem recordInitCancelledItem)
    {
        UIPublicManager.OpenDialogWarnText("录音控件初始化取消");
        CAppLogPrint.InfoFormat("MiLinkMgr-----> 录音控件初始化取消");
    }

    public void DealWithOnRecordFailed(MiLinkAudioOnRecordFailedItem onRecordFailedItem)
    {
        UIPublicManager.OpenDialogWarnText("录音错误");
        CAppLogPrint.InfoFormat("MiLinkMgr-----> 录音错误");
    }

    public void DealWithOnRecordStart(MiLinkAudioOnRecordStartItem onRecordStartItem)
    {
        CAppLogPrint.InfoFormat("MiLinkMgr-----> 准备开始录音");
    }

    /// <summary>
    /// Logs the recorded file's local path and length. Nothing here sends, stores or deletes the
    /// file.
    /// </summary>
    public void DealWithOnRecordFinished(MiLinkAudioOnRecordFinishedItem onRecordFinishedItem)
    {
        string localPath = onRecordFinishedItem.localPath;
        long length = onRecordFinishedItem.length;
        CAppLogPrint.InfoFormat("MiLinkMgr-----> 录音成功结束，录音文件的本地路径：{0}, 录音文件长度：{1}", localPath, length);
    }

    public void DealWithOnEndingRecord(MiLinkAudioOnEndingRecordItem onEndingRecordItem)
    {
        CAppLogPrint.InfoFormat("MiLinkMgr-----> 用户停止录音，准备释放录音设备");
    }

    public void DealWithOnPlayBegin(MiLinkAudioOnPlayBeginItem onPlayBeginItem)
    {
        string localPath = onPlayBeginItem.localPath;
        CAppLogPrint.InfoFormat("MiLinkMgr-----> 播放音频地址:{0}", localPath);
    }

    public void DealWithOnPlayEnd(MiLinkAudioOnPlayEndItem onPlayEndItem)
    {
        string localPath = onPlayEndItem.localPath;
        bool isSuccess = onPlayEndItem.isSuccess;
        CAppLogPrint.InfoFormat("MiLinkMgr-----> 停止播放音频, 地址:{0}, 是否成功:{1}", localPath, isSuccess);
    }

    /// <summary>
    /// Called during recording with the current level. Each call writes one log line, so the volume
    /// of log output follows how often the SDK reports.
    /// </summary>
    public void DealWithOnRmsChanged(MiLinkAudioOnRmsChangedItem onRmsChangedItem)
    {
        int rms = onRmsChangedItem.rms;
        CAppLogPrint.InfoFormat("MiLinkMgr-----> 录音过程中音量变化:{0}", rms);
    }

    /// <summary>
    /// Looks up the chat panel through GUIManager. If GetPanel returns null, the event is not
    /// forwarded. Otherwise the panel gets the same evt and param and can run its own handling on
    /// the broadcast.
    /// </summary>
    public void MsgTransmitChatPanel(eEventDefine evt, EventManager.EventParamInterface param)
    {
        UIChatPanel chatPanel = Singleton<GUIManager>.Instance.GetPanel<UIChatPanel>();
        if (chatPanel != null)
        {
            chatPanel.ProcessEvent(evt, param);
        }
    }

    #region 聊天数据

    /// <summary>
    /// Lazy fetch that asks ModelManager only while the cache is null. If the lookup returns null,
    /// the next call asks again.
    /// </summary>
    public void GetChatDataModel()
    {
        if (_chatModel == null)
        {
            _chatModel = ModelManager.GetModel<GameChatModel>();
        }
    }

    /// <summary>
    /// Adds one parsed message to the model, first filling the cache if it is still null.
    /// </summary>
    public void RefreshChatData(eMsgChannelType channelType, MiMessage message, MiLinkExtraMsg miExtraMsg)
    {
        if (_chatModel != null)
        {
            _chatModel.AddNewGameChat(channelType, message, miExtraMsg);
        }
        else
        {
            GetChatDataModel();
            _chatModel.AddNewGameChat(channelType, message, miExtraMsg);
        }
    }
    #endregion
}
