/// <summary>
/// Side of a dialog's speaker: 0 is left, any other value right.
/// </summary>
public enum eTalkPos
{
    Left = 0,
}
