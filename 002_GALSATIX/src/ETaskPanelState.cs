/// <summary>
/// Tab of the task panel; the value is the index of its toggle, Max means none chosen.
/// </summary>
public enum ETaskPanelState
{
    Day = 0,
    Main,
    Reward,
    Level,
    Max,
}
