public enum EFriendOperatePattern
{
    /// <summary>
    /// Explicit modes 0 to 2.
    /// </summary>
    FOP_Normal = 0,      //正常模式
    FOP_VS = 1,       //对战模式
    FOP_BrowseVideo = 2,       //回放浏览
}
