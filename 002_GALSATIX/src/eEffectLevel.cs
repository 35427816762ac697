/// <summary>
/// Effect quality; the number is the GPU tier of the mobile table (1 to 3), and effects such as reflections need 3.
/// </summary>
public enum eEffectLevel
{
    Low = 1,
    High = 2,
    Fantastic = 3,
}
