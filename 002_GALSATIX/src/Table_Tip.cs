/// <summary>
/// Tip row: table id, level and content string.
/// </summary>
public class Table_Tip : Table_DataBase
{
    public int _iTableId { get; set; }
    public int _iLevel { get; set; }
    public string _sContent { get; set; }
}
