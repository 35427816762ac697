/// <summary>
/// State of a container slot; values above Ready mean it is being opened.
/// </summary>
public enum EContainerStatus
{
    EContainerStatus_Empty = 0,
    EContainerStatus_Locked,
    EContainerStatus_Ready,
}
