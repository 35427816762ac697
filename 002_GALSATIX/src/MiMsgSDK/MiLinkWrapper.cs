/*
 * Declares the broadcast types the MiLink engine raises and the payload classes carried for them
 * in MiLinkBroadCast.CallBackData. A receiver switches on BroadCastType and casts CallBackData to
 * the matching item class. For that reason each enum value and its item class must stay paired
 * with whatever raises the broadcast. Every payload class here derives from the empty
 * MiLinkCallbackItem.
 */
using System;
using System.Collections.Generic;

namespace MiMsgSDK
{
    /** MiLink引擎广播事件类型 **/
    public enum eMiLinkBroadCastType : int
    {
        /// <summary>
        /// Values are implicit and numbered from 0 in declaration order, so inserting a member
        /// shifts every later value. Any code that stores or passes these as ints must change with
        /// it.
        /// </summary>
        MILINK_MsgInitResult,
        MILINK_MsgReceiveMessage,
        MILINK_MsgReceiveOldUserMessage,//拉取时，收到的单人历史消息
        MILINK_MsgReceiveOldGroupMessage,//拉取时，收到的群历史消息
        MILINK_MsgDataSendResponse,
        MILINK_MsgConnectionStateChanged,

        MILINK_MsgUploadVideoResponse,
        MILINK_MsgDownloadMediaFileResponse,
        MILINK_MsgFavourReceiveOldMessage,

        MILINK_AudioRecordInitFailed,
        MILINK_AudioRecordInitSucceed,
        MILINK_AudioRecordInitCancelled,
        MILINK_AudioOnRecordFailed,
        MILINK_AudioOnRecordStart,
        MILINK_AudioOnRecordFinished,
        MILINK_AudioOnEndingRecord,
        MILINK_AudioOnPlayBegin,
        MILINK_AudioOnPlayEnd,
        MILINK_AudioOnRmsChanged,

        MILINK_VoipOnJoinRes,
        MILINK_VoipOnWriteLog,
        MILINK_VoipOnUserJoin,
        MILINK_VoipOnUserLeave,
        MILINK_VoipOnSpeakers,
        MILINK_VoipOnUserMute,
        MILINK_VoipOnJoinConferenceFailed,
        MILINK_AudioCoderInitialzationFailed
    }

    /**用于UI层接收处理广播事件的类*/
    public class MiLinkBroadCast : EventManager.EventParamInterface
    {
        /// <summary>
        /// Selects which item class CallBackData holds.
        /// </summary>
        public eMiLinkBroadCastType BroadCastType;
        /// <summary>
        /// Typed as object, so receivers must cast it. A cast with 'as' gives null when the class
        /// does not match BroadCastType.
        /// </summary>
        public object CallBackData;
        /// <summary>
        /// Log text that MiLinkManager writes for every broadcast it receives.
        /// </summary>
        public string print;
    }


    /// <summary>
    /// Empty base class shared by every payload class below. It adds no members.
    /// </summary>
    public class MiLinkCallbackItem
    {
    }

    #region MessageCallback

    public class MiLinkMsgInitResultItem : MiLinkCallbackItem
    {
        public RetValue retValue;
    }

    public class MiLinkMsgReceiveMessageItem : MiLinkCallbackItem
    {
        /// <summary>
        /// Raw channel number, which MiLinkManager casts to eMsgChannelType.
        /// </summary>
        public Int32 channel;
        public MiMessage message;
    }

    public class MiLinkMsgConnectStateChangedItem : MiLinkCallbackItem
    {
        public ConnectionStatus status;
    }

    public class MiLinkMsgReceiveOldUserItem : MiLinkCallbackItem
    {
        /// <summary>
        /// Messages returned by one history pull. MiLinkManager replays each one through its
        /// live-message handler on the one-to-one channel.
        /// </summary>
        public MiMessage[] message;
    }

    public class MiLinkMsgReceiveOldGroupItem : MiLinkCallbackItem
    {
        /// <summary>
        /// The group that the history belongs to. MiLinkManager only logs it.
        /// </summary>
        public String groupId;
        public MiMessage[] message;
    }

    public class MiLinkMsgUploadVideoResponseItem : MiLinkCallbackItem
    {
        public RetValue retValue;
        public VideoBody body;
    }

    public class MiLinkMsgDownloadMediaFileResponseItem : MiLinkCallbackItem
    {
        public Int32 messageType;
        public RetValue retValue;
    }

    public class MiLinkMsgDataSendResponseItem : MiLinkCallbackItem
    {
        /// <summary>
        /// Uses the same channel-number convention as MiLinkMsgReceiveMessageItem.
        /// </summary>
        public Int32 channel;
        /// <summary>
        /// MiLinkManager treats retCode 0 as a successful send and anything else as a failure.
        /// </summary>
        public RetValue retValue;
        public MiMessage message;
    }

    #endregion

    #region AudioCallback

    public class MiLinkAudioRecordInitFailedItem : MiLinkCallbackItem
    {
    }

    public class MiLinkAudioRecordInitSucceedItem : MiLinkCallbackItem
    {
    }

    public class MiLinkAudioRecordInitCancelledItem : MiLinkCallbackItem
    {
    }

    public class MiLinkAudioOnRecordFailedItem : MiLinkCallbackItem
    {
    }

    public class MiLinkAudioOnRecordStartItem : MiLinkCallbackItem
    {
    }

    public class MiLinkAudioOnRecordFinishedItem : MiLinkCallbackItem
    {
        /** 音频路径 **/
        public String localPath;
        public Int64 length;
    }

    public class MiLinkAudioOnEndingRecordItem : MiLinkCallbackItem
    {
    }

    public class MiLinkAudioOnPlayBeginItem : MiLinkCallbackItem
    {
        /** 音频路径 **/
        public String localPath;
    }

    public class MiLinkAudioOnPlayEndItem : MiLinkCallbackItem
    {
        /** 音频路径 **/
        public String localPath;
        /** 是否成功 **/
        public bool isSuccess;
    }

    public class MiLinkAudioOnRmsChangedItem : MiLinkCallbackItem
    {
        /** 当前音量 **/
        public Int32 rms;
    }
    #endregion

    #region VoipCallback
    /// <summary>
    /// Voip payloads match the voip broadcast types, but MiLinkManager's switch takes no action on
    /// them and only forwards them to the chat panel.
    /// </summary>
    public class MiLinkVoipOnJoinResItem : MiLinkCallbackItem
    {
        public MiObjMessage msg;
    }

    public class MiLinkVoipOnWriteLogItem : MiLinkCallbackItem
    {
        public MiObjMessage msg;
    }

    public class MiLinkVoipOnUserJoinItem : MiLinkCallbackItem
    {
        /** 当前用户的gUid **/
        public String gUid;
    }

    public class MiLinkVoipOnUserLeaveItem : MiLinkCallbackItem
    {
        /** 当前用户的gUid **/
        public String gUid;
    }

    public class MiLinkVoipOnSpeakersItem : MiLinkCallbackItem
    {
        public List<Speaker> speakers;
    }

    public class MiLinkVoipOnUserMuteItem : MiLinkCallbackItem
    {
        /** 当前用户的gUid **/
        public String gUid;
        /** 是否mute **/
        public bool isMute;
    }

    public class MiLinkVoipOnJoinConferenceFailed : MiLinkCallbackItem
    {
        public RetValue retValue;
    }
    #endregion

}
