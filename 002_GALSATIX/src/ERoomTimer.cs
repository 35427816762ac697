/// <summary>
/// Timer state of a PvP room host.
/// </summary>
public enum ERoomTimer
{
    Wait = 0,
    Lock,
}
