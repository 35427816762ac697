/// <summary>
/// Where a car is shown: the garage or a race.
/// </summary>
public enum eCarStateInScene
{
    InGarageScene,
    InGame,
}
