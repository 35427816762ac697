/// <summary>
/// Side of the speaking guide portrait.
/// </summary>
public enum Enum_Position
{
    None,
    Left,
    Right,
}
