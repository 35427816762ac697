/// <summary>
/// Racing is 1 and Elimination is 2. Timer is set to 8, so Max evaluates to 9.
/// </summary>
public enum ECustomPVP
{
	All = 0,
    Racing,//飙车
    Elimination,//淘汰赛
	
    Timer = 8,
    Max,
}
