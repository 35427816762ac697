
/// <summary>
/// PVP entrance row: id, mode, name, state, title texts, image path, visibility flag and
/// function-open type.
/// </summary>
public class Table_PvpEntrance : Table_DataBase
{
	public int			tableId;
	public int			model;
	public string		name;
	public int			state;
	public string		stateText;
	public string		title;
	public string		titleText;
	public string		imgPath;
	public bool			isShow;
	public EFuncOpen	funcType;
}
