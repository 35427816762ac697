/*
 * Event payload holding one string; the parameterless constructor sets it to an empty string.
 */
using static EventManager;

public class StringParam : EventParamInterface
{
	public StringParam()
	{
		paramString = string.Empty;
	}

    public StringParam(string str)
    {
        paramString = str;
    }

	public string paramString 
	{
		get;
		set;
	}
};
