/// <summary>
/// Phase passed to a skill effect handler: apply or undo.
/// </summary>
public enum Enum_TriggerType
{
    Effect_Start,
    Effect_Stop,
}
