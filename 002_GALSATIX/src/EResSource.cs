/// <summary>
/// Where resources load from: asset bundles, Resources, Resources without bundles, or local files.
/// </summary>
public enum EResSource
{
    Res_Res = 0,
    Res_Ab,
    Res_NoAB,
    Res_LocalRes,
}
