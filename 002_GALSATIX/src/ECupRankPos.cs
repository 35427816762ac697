/// <summary>
/// Cup ranking position kinds: None is -1, and the others run from 0 to 2.
/// </summary>
public enum ECupRankPos
{
    None = -1,

    Me = 0,

    Front = 1,

    Friend = 2,
}
