/// <summary>
/// Event sent by a camera path item when it starts or ends; Max marks none.
/// </summary>
public enum eCamPathEventType
{
    Start,
    End,
    Max,
}
