/// <summary>
/// Tween group states of a normal level icon (UILevelIconNormal.SetCurState).
/// </summary>
public enum EUILevelState
{
    Lock,
    Open,
    CurLevel,
}
