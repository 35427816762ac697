/*
 * Event payload wrapping a List<T> by reference; the parameterless constructor leaves paramList
 * null.
 */
using System.Collections.Generic;
using static EventManager;

public class ListParam<T> : EventParamInterface
{
	public ListParam()
	{
		paramList = null;
	}

	public ListParam(List<T> list)
	{
		paramList = list;
	}

	public List<T> paramList 
	{
		get;
		set;
	}
};
