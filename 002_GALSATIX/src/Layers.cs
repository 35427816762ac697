/*
 * Names of Unity layers as constants. WallLayerMask holds the layer index that
 * LayerMask.NameToLayer gives for "wall", which is -1 when no such layer exists.
 */
using UnityEngine;

public class Layers
{
    public const string ClickEventLayerName = "ClickEventLayer";
    public const string UILayerName = "UI";
    public const string TipsUILayerName = "Tips";
    public const string DefaultLayerName = "Default";
    public const string WallLayerName = "wall";
    public const string NitroLayerName = "Nitro";
    public const string CarLayerName = "cars";
    public const string ObstacleLayerName = "Obstacle";
    public const string UtilityCarLayerName = "UtilityCar";
    public const string RealTimeShadowLayerName = "RealTimeShadow";
    public static int WallLayerMask = LayerMask.NameToLayer(WallLayerName);
}
