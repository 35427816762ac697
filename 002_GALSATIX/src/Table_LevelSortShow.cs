/// <summary>
/// Table row pairing an id with a name and a resource path.
/// </summary>
public class Table_LevelSortShow : Table_DataBase 
{
	public int tableId;
	public string name;
	public string resPath;
}
