/// <summary>
/// Rank change shown after a ranked match; compared with the ERankedType number.
/// </summary>
public enum RankedUpDownType
{
    Down = 2,
}
