/// <summary>
/// Tab of the task panel; the value is the index of its toggle (Tab_0 to Tab_3), Max means none
/// chosen.
/// </summary>
public enum ETaskPanelState
{
    Reward = 0,
    Main,
    Day,
    Level,
    Max,
}
