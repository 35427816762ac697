/// <summary>
/// Kind of a PVPLogInfo record written by PVPLog; 1 is a network fault, as PVPManagerControl logs it.
/// </summary>
public enum EPVPLogMode
{
    NET = 1,
}
