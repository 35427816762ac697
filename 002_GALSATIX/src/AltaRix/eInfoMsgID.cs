/*
 * Message identifiers for SDK requests; each is a multiple of one hundred, with -1 for an unknown
 * message.
 */
namespace AltaRix
{
    public enum eInfoMsgID
    {
        eInfoMsgID_Unknown = -1,
        eInfoMsgID_Init = 100,
        eInfoMsgID_Login = 200,
        eInfoMsgID_Exit = 300,
        eInfoMsgID_LogOut = 400,
        eInfoMsgID_DataUpLoad = 500,
        eInfoMsgID_Pay = 600,
        eInfoMsgID_Binging = 700,
        eInfoMsgID_SwitchAccount = 800,
        eInfoMsgID_AliveMemory = 900,
        eInfoMsgID_ShowBar = 1000,
        eInfoMsgID_HideBar = 1100,
        eInfoMsgID_EnterUserCenter = 1200,
        eInfoMsgID_EnterGameCenter = 1300,
        eInfoMsgID_LogUpload = 1400,
        eInfoMsgID_SendEmail = 1500,
        eInfoMsgID_FacebookShare = 1600,
        /// <summary>
        /// PushInfo is 1800 but is declared before IOSComment at 1700, so declaration order is not
        /// numeric order; compare these by value, not by position.
        /// </summary>
        eInfoMsgID_PushInfo = 1800,
        eInfoMsgID_IOSComment = 1700,
        eInfoMsgID_CopyToClipboard = 1900,
        eInfoMsgID_BasicDeviceMessage = 2000,
        eInfoMsgID_SetCurrentVersionGoOnline = 2100,
        eInfoMsgID_JPushSetAlias = 2200,
        eInfoMsgID_JPushSetTags = 2300,
    }
}
