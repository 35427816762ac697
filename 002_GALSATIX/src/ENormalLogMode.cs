/// <summary>
/// Kind of a NormalLogInfo record written by PVPLog.
/// </summary>
public enum ENormalLogMode
{
    NET = 1,
}
