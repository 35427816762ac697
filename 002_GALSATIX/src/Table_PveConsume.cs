/*
 * PVE consume row: two times values, each with an int-to-int cost dictionary, plus a max cost
 * dictionary.
 */
using System.Collections.Generic;

public class Table_PveConsume : Table_DataBase
{
	public int iTableId;

	public int iTimes1;
	public Dictionary<int,int> dicConsume1;

	public int iTimes2;
	public Dictionary<int,int> dicConsume2;

	public Dictionary<int,int> dicMaxConsume;
}
