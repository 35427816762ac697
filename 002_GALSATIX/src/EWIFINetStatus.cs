/// <summary>
/// Quality of the player's connection during a PVP race (Status1 good, Status3 poor).
/// </summary>
public enum EWIFINetStatus
{
    Status1 = 1,
    Status2,
    Status3,
}
