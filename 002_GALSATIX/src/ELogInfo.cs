/// <summary>
/// 日志类别: the key of LogInfoModel's records.
/// </summary>
public enum ELogInfo
{
}
