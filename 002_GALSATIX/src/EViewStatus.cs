/// <summary>
/// Page of the equipment strengthen panel (args[2]).
/// </summary>
public enum EViewStatus
{
    Main,
    Strengthen,
    Advanced,
}
