/*
 * Event payload holding one integer value in paramUint, 0 until set.
 */
using static EventManager;

public class UintParam : EventParamInterface
{
	public UintParam() {}

	public int paramUint 
	{
		get;
		set;
	}
};
