/*
 * PVP reward row: a table id and a list of reward items.
 */
using System.Collections.Generic;

public class Table_PVPReward : Table_DataBase
{
	public int					_iTableId { get; set; }

	public List<AddItemInfo>	_listItem		= new List<AddItemInfo>();
}
