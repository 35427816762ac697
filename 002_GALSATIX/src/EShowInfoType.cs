/// <summary>
/// Pages of the player info panel; the tab index is the value (info_0 to info_3), Max marks none.
/// </summary>
public enum EShowInfoType
{
    BaseInfo = 0,
    Career = 1,
    Achievement = 2,
    CallingCard = 3,
    Max,
}
