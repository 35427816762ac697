/// <summary>
/// Whether a key level icon is open.
/// </summary>
public enum EUILevelKeyStatus
{
    Lock,
    Open,
}
