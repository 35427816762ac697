/// <summary>
/// Result of the resource update check.
/// </summary>
public enum EUpdateType
{
    EUpdate_Succeed = 0,
    EUpdate_Failed,
}
