/// <summary>
/// Email states numbered 0 to 2: Process, then Finish, then Reward.
/// </summary>
public enum EEmailStatus
{
    Process = 0,
	Finish,
    Reward,
}
