/// <summary>
/// Event payload for camera path playback: the path type, the Start or End kind, the clip index and
/// a last-clip flag; PrintInfo logs all four.
/// </summary>
public class CamPathEvent : EventManager.EventParamInterface
{
    public eCamPathType CamPathType = eCamPathType.Max;
    public eCamPathEventType EventType = eCamPathEventType.Max;
    public int PlayingIndex = -1;
    public bool IsLastOne = false;

    public void PrintInfo()
    {
        CAppLogPrint.InfoFormat("CamPathType = {0},EventType={1},PlayingIndex={2},IsLastOne={3}", CamPathType, EventType, PlayingIndex, IsLastOne);
    }
}
