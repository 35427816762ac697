/*
 * PVP level reward row: for each level, four quick-finish dictionaries and one quick-failed
 * dictionary, all int to int.
 */
using System.Collections.Generic;

public class Table_PvpLevelReward:Table_DataBase
{
	public int level;
	
	public Dictionary<int,int> dicQuickFinish1;
	public Dictionary<int,int> dicQuickFinish2;
	public Dictionary<int,int> dicQuickFinish3;
	public Dictionary<int,int> dicQuickFinish4;
	public Dictionary<int,int> dicQuickFailed1;
}
