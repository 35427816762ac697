/// <summary>
/// Plain data holder with two public string fields and one integer field, and no logic of its own.
/// </summary>
public class StuntInfoUI
{
	public string name1;
	public string value1;
	public int money_num;
}
