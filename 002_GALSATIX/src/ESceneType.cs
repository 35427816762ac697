/// <summary>
/// Kind of scene last left.
/// </summary>
public enum ESceneType
{
    None = 0,
    LoginScene,
    HallScene,
    GameScene,
}
