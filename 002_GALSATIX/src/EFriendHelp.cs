//已助力，未助力
public enum EFriendHelp
{
    CanHelp,
    HaveHelp,
    /// <summary>
    /// Max is 2, one past HaveHelp, the number of help states.
    /// </summary>
    Max
}
