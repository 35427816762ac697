/*
 * Event payload holding one integer in paramInt, 0 until set.
 */
using static EventManager;

public class IntParam : EventParamInterface
{
	public IntParam() {}

	public int paramInt 
	{
		get;
		set;
	}
};
