/// <summary>
/// Type column of the stamina match table.
/// </summary>
public enum EStaminType
{
    eMatch = 1,
}
