/// <summary>
/// Main kind of a car part node.
/// </summary>
public enum eGameCarPartMainType
{
    Body,
    Wheel,
    MaxValue,
}
