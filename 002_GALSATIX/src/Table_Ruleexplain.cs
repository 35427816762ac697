using System.Collections.Generic;

/// <summary>
/// Rule text row as string-to-string pairs.
/// </summary>
public class Table_Ruleexplain : Table_DataBase
{
	/// <summary>
	/// ID
	/// </summary>
	public int iTableId;
	
	/// <summary>
	/// 规则
	/// </summary>
	public Dictionary<string,string> dicRule;
}
