/// <summary>
/// Index of a background track for SoundManager.PlayUIBGMMusic (0 is the start screen).
/// </summary>
public enum Enum_BgMusic
{
    BG_Paiweisai = 2,
}
