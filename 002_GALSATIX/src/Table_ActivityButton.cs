/// <summary>
/// Table row naming an activity button's normal, pressed and disabled states.
/// </summary>
public class Table_ActivityButton : Table_DataBase
{
    public int tableId;
    public string normalState;
    public string pressedState;
    public string disableState;
}
