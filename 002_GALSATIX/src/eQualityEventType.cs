/// <summary>
/// Which quality setting a QualityEvent reports.
/// </summary>
public enum eQualityEventType
{
    PixelLevelSetting,
    EffectLevelSetting,
}
