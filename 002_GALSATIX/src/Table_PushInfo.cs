/// <summary>
/// Push notification row: id, time type, hour, minute, title, text and two platform strings.
/// </summary>
public class Table_PushInfo : Table_DataBase
{
	public int			_iTableId;
	public int			_iTimeType;
	public int			_iHour;
	public int			_iMin;
	public string		_sTitle;
	public string		_sContext;
	public string		_sAndtoid_int;
	public string		_sIos_int;
}
