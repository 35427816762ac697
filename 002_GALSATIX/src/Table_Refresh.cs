/// <summary>
/// Refresh schedule row; sTime holds an hour and minute as text.
/// </summary>
public class Table_Refresh : Table_DataBase
{
    /// <summary>
    /// ID
    /// </summary>
    public int iTableId { get; set; }

    /// <summary>
    /// 应用模式
    /// </summary>
    public string sType { get; set; }

    /// <summary>
    /// 类型
    /// </summary>
    public int iTimeType { get; set; }

    /// <summary>
    /// HH：MMT
    /// </summary>
    public string sTime { get; set; }
}
