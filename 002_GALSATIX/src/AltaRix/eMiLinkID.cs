/*
 * Fixes the numbers carried in milinkmsg_id. Members are grouped in blocks that start on multiples
 * of ten, with gaps between the blocks.
 */
namespace AltaRix
{
    /// <summary>
    /// "milinkmsg_id" of the chat and voice calls to the native plugin and of its callbacks. The
    /// numbers MiMsgSdkMgr sends (100, 102, 103, 110, 130 to 134) are kept; the native side must
    /// use the same ones.
    /// </summary>
    public enum eMiLinkID
    {
        /// <summary>
        /// Every value is written out, so reordering or inserting members changes no number. A
        /// duplicate value would still compile and make two names equal.
        /// </summary>
        eMiLinkID_Init = 100,
        eMiLinkID_InitGlobalData = 101,
        eMiLinkID_InitMiLink = 102,
        eMiLinkID_InitAudio = 103,
        eMiLinkID_InitVoip = 104,
        eMiLinkID_InitASR = 105,

        /// <summary>
        /// The block before this one ends at 105 and this one starts at 110, so 106 to 109 are
        /// unused; the other blocks leave room the same way.
        /// </summary>
        eMiLinkID_SendMessage = 110,
        eMiLinkID_SyncGroupMessage = 111,
        eMiLinkID_SetSyncLimit = 112,
        eMiLinkID_PullOldUserMessage = 113,
        eMiLinkID_PullOldGroupMessage = 114,
        eMiLinkID_SetMiMsgAccount = 115,

        eMiLinkID_StartRecord = 130,
        eMiLinkID_StopRecord = 131,
        eMiLinkID_SetSpeakerphoneOn = 132,
        eMiLinkID_AudioPlay = 133,
        eMiLinkID_AudioStop = 134,
        eMiLinkID_GetAudioDir = 135,

        eMiLinkID_EnterConference = 150,
        eMiLinkID_MuteUser = 151,
        eMiLinkID_EnableAudioVolumeIndication = 152,
        eMiLinkID_StartAudio = 153,
        eMiLinkID_StopAudio = 154,
        eMiLinkID_OpenMic = 155,
        eMiLinkID_CloseMic = 156,
        eMiLinkID_ExitConference = 157,
        eMiLinkID_VoipDestroy = 158,
        eMiLinkID_GetVersion = 159,

        eMiLinkID_SetRealTimeOutput = 170,
        eMiLinkID_StartListening = 171,
        eMiLinkID_StopListening = 172,
        eMiLinkID_ASRCancel = 173,
        eMiLinkID_ASRDestroy = 174,

        /// <summary>
        /// The callback members start at 200, above every number in the blocks before them.
        /// </summary>
        eMiLinkID_OnReceiveMessage = 200,
        eMiLinkID_OnConnectionStateChanged = 201,
        eMiLinkID_OnRecordStart = 210,
        eMiLinkID_OnRecordFinished = 211,
        eMiLinkID_OnRecordEnd = 212,
        eMiLinkID_OnRecordFailed = 213,
        eMiLinkID_OnRmsChanged = 214,
        eMiLinkID_OnPlayBegin = 215,
        eMiLinkID_OnPlayEnd = 216,
    }
}
