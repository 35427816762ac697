/// <summary>
/// Tween group states of a key level icon (UILevelIconKey.SetCurState).
/// </summary>
public enum EUILevelKeyState
{
    Lock,
    Open,
    CurLevel,
}
