/// <summary>
/// Mail status names as the mail screen writes them, standing for the values of EEmailStatus that
/// GameEmail.m_status holds: status 0 (Process) is unread, as GameEmail.ReadEmail reads it.
/// </summary>
public static class EGameEmail_Status
{
    public const EEmailStatus EGameEmail_Status_Nonread = EEmailStatus.Process;
}
