/// <summary>
/// Mail status as the server sends it; 0 is unread, as GameEmail.ReadEmail reads it.
/// </summary>
public enum EGameEmail_Status
{
    EGameEmail_Status_Nonread = 0,
}
