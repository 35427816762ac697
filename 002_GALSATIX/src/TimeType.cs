/// <summary>
/// What drives a TimerSelectorItem: the game's frames or a System.Threading timer.
/// </summary>
public enum TimeType
{
    TimeTypeUnity = 0,
    TimeTypeSystem = 1,
}
