/// <summary>
/// How a window blocks the UI under it: None adds no collider; the others add one (UIBase.CreateCollider).
/// </summary>
public enum UIWindowColliderMode
{
    None,
    Normal,     //只有碰撞
    WithBg,     //碰撞加背景
    BgAndAnim,  //碰撞、背景加动画
}
