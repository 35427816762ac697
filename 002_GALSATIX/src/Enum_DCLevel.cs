/// <summary>
/// Level event sent to the statistics service.
/// </summary>
public enum Enum_DCLevel
{
    EDCLevel_begin,
    EDCLevel_complete,
    EDCLevel_fail,
}
