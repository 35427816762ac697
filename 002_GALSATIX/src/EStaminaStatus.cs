/// <summary>
/// State of a stamina match, as the server's State sends it.
/// </summary>
public enum EStaminaStatus
{
    NoStart = 0,
    Process,
    Finish,
    Received,
    Delete,
}
