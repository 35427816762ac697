/// <summary>
/// Event payload naming which quality setting changed, carrying its new pixel or effect level.
/// </summary>
public class QualityEvent : EventManager.EventParamInterface
{
    public eQualityEventType EventType;

    public ePixelLevel PixelLvl;

    public eEffectLevel EffectLvl;

    public QualityEvent(eQualityEventType eventType)
    {
        EventType = eventType;
    }
}
