/// <summary>
/// Style of the fixed top bar (UIViewTopPack.SetFixedStyle).
/// </summary>
public enum EViewTopType
{
    MainUI,
    GasUI,
}
