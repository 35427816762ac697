/// <summary>
/// 旗帜类型的解析类型
/// </summary>
public enum EExtraType
{
    /// <summary>
    /// Values 0 to 2.
    /// </summary>
    None,
    Ratio,
    EXP
};
