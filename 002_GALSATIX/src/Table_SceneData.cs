/*
 * CameraPathItem describes one camera path: a prefab name, move speed, fade-in and fade-out
 * normalized times, and an anchor point name. Table_SceneData holds a scene row with path
 * direction, start and end waypoints, spawn points, scenery and countdown camera path lists,
 * ending anchors, mini-map name, effect and dynamic load lists, PVP theme and nitro data name.
 */
using System;
using System.Collections.Generic;
using GALSATIX;

[System.Serializable]
public class CameraPathItem
{
    public string strCamPathPrefab;
    public float MoveSpeed;
    public float FadeInNormalizedTime;
    public float FadeOutNormalizedTime;
    public string AnchorPointName;

    
    /// <summary>
    /// Strings start empty rather than null and numbers start at zero, so an item created without
    /// data still has usable fields.
    /// </summary>
    public CameraPathItem()
    {
        strCamPathPrefab = string.Empty;
        MoveSpeed = 0.0f;
        FadeInNormalizedTime = 0.0f;
        FadeOutNormalizedTime = 0.0f;
        AnchorPointName = string.Empty;
    }
};

public class Table_SceneData : Table_DataBase 
{
	#region Property
	public int _iId { get; set; }
	public string _strDebug { get; set; }
	public GALSATIX.ePathDirection _ePathDirection { get; set; }
	public string _strStartWayPointName { get; set; }
	public string _strEndWayPointName { get; set; }
	public string _strSpwanPoints { get; set; }
	public string _strCarEnvTexture { get; set; }
	/// <summary>
	/// The camera path lists are properties with no initializer and stay null until assigned, while
	/// the effect, skill and dynamic load lists below start empty.
	/// </summary>
	public List<CameraPathItem> _listSceneryCamPath { get; set; }
	public int _iSceneryCamPathRandomCount { get; set; }
	public List<CameraPathItem> _listCountDownCamPathList { get; set; }
	public string _strEndingDriftingAnchorPoint { get; set; }
	public string _strEndingCameraAnchorPoint { get; set; }
	public int _nDayTime { get; set; }
	
	public string _strMiniMapName { get; set; }
	public int _nCheckPointFXIndex { get; set; }
	public string _sIconPath {get; set; }
	public string _strSceneAmbientSFX { get; set; }
	#endregion
	
	public string					_sRouteName;
	public List<EffectInfo>         _listEffectInfo			= new List<EffectInfo>();
	public string          			_sSceneName { get; set; }	//场景名字（路段，不关卡名字）
	public List<int>                _sceneSkillList			= new List<int>();
	public List<string>				_dynamicLoadList		= new List<string>();

	public List<string>				_dynamicFxList			= new List<string>();
	
	public string		            _sPVP_theme;
	
	/// <summary>
	/// 名
	/// </summary>
	public string                  _sNameId;                //GAMEOBJECT

    /// <summary>
    /// 金钱
    /// </summary>
    public string                  _sItem_Source { get; set; }

	public int                          diff;

	/// <summary>
	/// 使用的氮气模式，不为空则启用对应的表数据，为空则使用原有模式
	/// </summary>
	public string					_sNitroDataName { get; set; }
}
