/*
 * A Singleton<LightMapManager> with separate LightmapData arrays and render-setting and
 * light-map-info strings for a daytime garage, a night-time garage and the map. Its public methods
 * switch between those modes for a transform hierarchy, deserialize or disable data given as a
 * string, and release.
 */
using UnityEngine;

/// <summary>
/// 光照图管理器，用来修正因为物体Scale被改变而导致的贴图被错误拉伸的问题
/// </summary>
public class LightMapManager : Singleton<LightMapManager>
{
    /// <summary>
    /// Each of the three modes has its own array, and all start null.
    /// </summary>
    private LightmapData[] mDayLightMapGarage = null;
    private LightmapData[] mNightLightMapGarage = null;
    private LightmapData[] mLightMapMap = null;

    private string mDayRenderSettingGarage;
    private string mDayLightMapGarageInfo;

    private string mNightRenderSettingGarage;
    private string mNightLightMapGarageInfo;

    private string mRenderSettingMap;
    private string mLightMapMapInfo;

    private void InitLightMapData()
    {
    }
    public void SwitchToGarageLightMapModeForDay(Transform parTransform)
    {
    }
    public void SwitchToGarageLightMapModeForNight(Transform parTransform)
    {
    }
    public void SwitchToMapLightMapMode(Transform parTransform)
    {
    }
    public void DisableLightMapData(string serString, Transform parTransform)
    {
        string[] ui = null;
    }
    public void DeserializeLightMapData(string serString, Transform parTransform)
    {
        string[] ui = null;
    }
    public void Release()
    {
    }
}
