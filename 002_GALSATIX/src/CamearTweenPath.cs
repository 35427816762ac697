/// <summary>
/// Holds string constants naming camera tween paths, such as Def_Loosks, Looks_paint and
/// Looks_tags.
/// </summary>
public class CamearTweenPath
{
    /// <summary>
    /// 常规相机动画
    /// </summary>
    public const string MainToWaiGuan = "Def_Loosks";                                  
    public const string WaiGuanToColor = "Looks_paint";
    public const string WaiGuanToEquip = "Looks_tags";
}
