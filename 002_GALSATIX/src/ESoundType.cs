/// <summary>
/// Kind of a TriggerSound; Operate sounds are throttled and stay silent during the guide.
/// </summary>
public enum ESoundType
{
    Operate = 1,
}
