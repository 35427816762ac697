/// <summary>
/// Statistics row: id, name, and statistics type and category enums.
/// </summary>
public class Table_StatisticsData : Table_DataBase
{
	public int _iId { get; set; }
	public string _sName { get; set; }
	public ENUM_GameStatisticsType _iType { get; set; }
	public ENUM_GameStatisticsClassify _iCategory { get; set; }
}
