using System.Collections.Generic;

/// <summary>
/// Links a PvP type to its match rows and map groups.
/// </summary>
public class Table_PvpType : Table_DataBase
{
	/// <summary>
	/// 可用ID
	/// </summary>
	public int iTableId;
	
	/// <summary>
	/// PVP匹配表
	/// </summary>
	public List<int> listMatch;
	
	/// <summary>
	/// 场景组
	/// </summary>
	public List<int> listMapGroup;
}
