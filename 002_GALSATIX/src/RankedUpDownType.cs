/// <summary>
/// Kind of the previous ranked match, compared with the ERankedType number: from Down on the match
/// belonged to a series (promotion, decline or placement), which counts +1 or -1.
/// </summary>
public enum RankedUpDownType
{
    Down = 1,
}
