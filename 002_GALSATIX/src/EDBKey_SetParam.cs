/// <summary>
/// 数据库中,设置参数字段
/// </summary>
public enum EDBKey_SetParam
{
    /// <summary>
    /// Field indexes 0 to 2 of a saved settings entry.
    /// </summary>
    ulId = 0,     // ulId
    Name,          //名称
    Param       //参数
}
