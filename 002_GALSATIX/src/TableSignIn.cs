/*
 * Sign-in table row: id, type, times and month properties, plus a list of reward items.
 */
using System.Collections.Generic;

public class TableSignIn : Table_DataBase
{
	#region Property
	public int _iId { get; set; }
	public int _iType { get; set; }
	public int _iTimes { get; set; }
	public int _iMonth { get; set; }
	#endregion

	public List<AddItemInfo> _iListJiangLi = new List<AddItemInfo>();
}
