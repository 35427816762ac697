/// <summary>
/// Friend list kinds numbered 0 to 5; Max equals 6, the kind count.
/// </summary>
public enum EFriendType
{
    MyFriend = 0,
    Recommend, 
    RecvApplay, 
    SendApplay,
    BlackName,
	Search,
    Max
}
