/// <summary>
/// Event payload pairing a camera path type with a group-finished flag.
/// </summary>
public class CamPathReachedPointParam : EventManager.EventParamInterface
{
    public bool _bIsGroupFinish = false;
    public eCamPathType _eCamPathType;
} 
