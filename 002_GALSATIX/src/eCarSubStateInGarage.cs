/// <summary>
/// Screen of the garage that shows the car.
/// </summary>
public enum eCarSubStateInGarage
{
    Main,
    Modify,
    Part,
    Decal,
    Display,
    Modify2Main,
    Other2Modify,
}
