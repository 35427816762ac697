/*
 * Builds a car from a list of item IDs. It picks out the car's table ID and its colour and decal
 * choices, reads the car's TreeData text asset into node paths, and creates one part item for each
 * parent-node name. There are two ways to build one. The data-only constructor makes parts without
 * loading them, so GetAllDependices can list asset paths. The root-object constructor is what
 * CreateMeshCombinedCar uses: it then merges the body LOD meshes and hands the body textures to an
 * atlas merger, whose SetTexture callback applies textures, decal, cubemap, colour and dirt, frees
 * the separate body parts and raises bisLoadCarFinish. Shadows switch between the SwiftShadow
 * component and a realtime UniqueShadow focus built on a copy of the body collider.
 */
using UnityEngine;
using System;
using AssetBundles;
using System.Collections.Generic;
using WelreVio.MeshCombine;
using LostPolygon.SwiftShadows;
using Resource;

/// <summary>
/// AppendingTypeToPath maps each value below MaxValue to a node under AppendNodes/.
/// GetCurrentDependices walks the integer values 0 up to MaxValue-1, so MaxValue is only a loop
/// bound and never a node.
/// </summary>
public enum eGameCarAppendNodeType
{ 
	GlowLight = 0,
	Flare,
	Shadow,
    ReflectionGlass,
    BrakeDisk_FL,
    BrakeDisk_FR,
    BrakeDisk_BL,
    BrakeDisk_BR,
    MaxValue,
}

public class GameCarItem
{
	/// <summary>
	/// Holds mixed item IDs (car, colour, applique, facade parts), each classed through
	/// ItemManager. The combine constructor stores the caller's list reference rather than a copy,
	/// so the Clear in Dispose also empties the caller's list.
	/// </summary>
	public List<int> PartsIDList = new List<int>();
    public int CarTableID;
	/// <summary>
	/// Keyed by part subtype. InitAllParts fills it with Add, so a second InitAllParts on the same
	/// item throws on the first key that is already present.
	/// </summary>
	public Dictionary<eGameCarPartSubType, GameCarPartItem> CarPartItems = new Dictionary<eGameCarPartSubType, GameCarPartItem>();
    /// <summary>
    /// Body lines from TreeData as they stand; each wheel line appears once per wheel position key
    /// (see ReadTreeData).
    /// </summary>
    public List<string> PartTreeList = new List<string>();
    /// <summary>
    /// Looked up from TableInit.CarDataInfo by CarTableID; its _strHOMName names the folder and the
    /// prefabs of every asset path built here.
    /// </summary>
    private TableCarData CarData;
    /// <summary>
    /// Ends with a slash, so names such as "TreeData" or "AppendNodes/" are appended directly.
    /// </summary>
    public string CarRootPath = string.Empty;
	//mesh combined item
    public Transform CarCenterTransform;
    /// <summary>
    /// Only the combine constructor sets this; in the data-only car it stays null, and InitAllParts
    /// then gives parts a null ParentTransform.
    /// </summary>
    public Transform CarRoot;
    /// <summary>
    /// Combined body LOD objects are re-parented under this node.
    /// </summary>
    public Transform CarBody;
    public Transform CarRfxCenterTransform;
    /// <summary>
    /// Filled by ParseInitData from the colour item's config key; copied into every part and used
    /// when deserializing colour on the combined LODs.
    /// </summary>
    public string BodyColorKey = string.Empty;
    /// <summary>
    /// 0 when the list has no applique item; it is also used directly as an index into
    /// TableInit.Applique.
    /// </summary>
    public int DecalID = 0;
    /// <summary>
    /// For another player's car (false), UpdateCombinedResults uses scales 4 and 8 instead of 1 and
    /// 2; it is also passed to each part and to the atlas merger.
    /// </summary>
    public bool IsSelf = true;
    /// <summary>
    /// A name containing "_cube" is loaded as a cubemap asset type, any other name as a car
    /// texture; in garage mode each part gets "Garage_cube" instead.
    /// </summary>
    public string CubeMapTexName = string.Empty;
    /// <summary>
    /// One entry per LOD index that produced a combined object, so positions here can fall behind
    /// LOD indexes when a level yields nothing.
    /// </summary>
    public List<GameLODItem> CombinedLODItems = new List<GameLODItem>();
    /// <summary>
    /// Found only in CombineMode; it gives the body size and is the mesh copied to cast the
    /// realtime shadow.
    /// </summary>
    public MeshCollider SimpleModeMeshCollider;
    public eGameCarPartModeType CarModeType = eGameCarPartModeType.MaxValue;
    /// <summary>
    /// Keys run from 0, with key 0 standing for GameCarPartItem.MinLODIndex.
    /// </summary>
    public Dictionary<int, GameMeshCombineItem> ToCombinedMeshFilters = new Dictionary<int, GameMeshCombineItem>();
    /// <summary>
    /// World-space bounds size of each wheel's first LOD renderer, written by SetCarWheelSize.
    /// </summary>
    public Dictionary<eGameCarPartSubType, Vector3> CarWheelSizeDic = new Dictionary<eGameCarPartSubType, Vector3>();
	/// <summary>
	/// In CombineMode all four wheels share this one material, created by the first wheel part;
	/// Dispose and Clear destroy it.
	/// </summary>
	public Material matCarWheel = null;
    /// <summary>
    /// Placeholder until the combine constructor sets half the collider mesh size; the realtime
    /// shadow radius is taken from it.
    /// </summary>
    public Vector3 CarBodyHalfSize = new Vector3(4, 1, 3);
	public bool IsUsingRealTimeShadow = false;
	/// <summary>
	/// Index of this car's focus in UniqueShadow.shadowFoci, which is the list count just before
	/// the Add; -1 until realtime shadow is turned on.
	/// </summary>
	public int nRealtimeShadowID = -1;
	/// <summary>
	/// Created once on the first SetRealTimeShadow call; while it is non-null the renderer setup is
	/// skipped.
	/// </summary>
	private Material matShadow = null;
	private GameObject _realTimeShadowCastObj = null;
	/// <summary>
	/// Last positive shadow size saved before hiding, restored on show; starts at 0.
	/// </summary>
	private float _saveSwiftShadowSize;
	private GameCarAtlasMerge _atlasMerge;

	//creat type - car item
	public GameCarItem(eGameCarPartModeType modeType,List<int> idList)
	{
		// Errors are logged and not rethrown, so the caller gets a partly filled item, for example
		// one whose CarPartItems is empty.
		try
		{
			CarModeType = modeType;
			// Returns 0 when no ID in the list is a car item, and 0 is then used as the table key.
			CarTableID = TryParseCarID(idList);
			CarData = TableInit.CarDataInfo[CarTableID];
			//part id list
			PartsIDList.AddRange(idList);
			//create folder & tree path
			CarRootPath = "CarData/" + CarData._strHOMName + "/";   
			// Both ReadTreeData and ParseInitData must run before InitAllParts, because each part
			// copies PartTreeList, DecalID and BodyColorKey when it is created; parts are made
			// with updatePart false, so nothing is loaded.
			ReadTreeData();
			ParseInitData();
			//creat part item
            InitAllParts(false);
		}
		catch (Exception e)
		{
			CAppLogPrint.logicAnomalyFormatToNet(e, "Get car data for id: {0} error!",CarTableID);
		}
	}

	//meshcombine car item
	public GameCarItem(eGameCarPartModeType modeType, GameObject rootCarGo, int carTableID, List<int> idList, string cubeMapName = "", bool isSelf = true)
	{
		// Unlike the data-only constructor, this one rethrows after logging, so
		// CreateMeshCombinedCar's catch returns null.
		try
		{
            // Stays false until the atlas merger's SetTexture callback has applied the body
            // textures.
            bisLoadCarFinish = false;
			//mode type
			CarModeType = modeType;
			//car root
			CarRoot = rootCarGo.transform;
			CarBody = CarRoot.Find("CarBody");
            CarCenterTransform = CarRoot.Find("AnchorCenter");
            // Example: if Utils.GetMeshSize returns (4, 1.4, 9), CarBodyHalfSize becomes (2, 0.7,
            // 4.5), and the realtime shadow radius later becomes max(2, 4.5) * 2 = 9.
            if (modeType == eGameCarPartModeType.CombineMode)
            {
                SimpleModeMeshCollider = CarRoot.Find("MeshCollider").GetComponent<MeshCollider>();
                CarBodyHalfSize = Utils.GetMeshSize(SimpleModeMeshCollider.transform) / 2;
            }
			//car table id
			CarTableID = carTableID;
			CarData = TableInit.CarDataInfo[CarTableID];
			//part id list
			PartsIDList = idList;
            // Must be set before InitAllParts, which copies IsSelf into every part.
            IsSelf = isSelf;
			//cube map path
			CubeMapTexName = cubeMapName;
			//create folder & tree path
			CarRootPath = "CarData/" + CarData._strHOMName + "/";
			//create tree
			ReadTreeData();
			// Parts are built with updatePart true here, so their LOD meshes and renderers exist
			// before wheel sizes are read and the wheels are mirrored.
			ParseInitData();
			//creat part item
			InitAllParts(true);
			//Set Wheel Size;
			SetCarWheelSize();
			MirrorLeftRightWheelsPosition();
			//rfx center
			SetCarRfxCenterTransform();
		}
		catch (Exception e)
		{
			CAppLogPrint.logicAnomalyFormatToNet(e, "Get car data for id: {0} error!", carTableID);
			// Rethrown so the factory method can log it and return null.
			throw;
		}
	}

	//ceate mesh combined car
	public static GameCarItem CreateMeshCombinedCar(string cubeMapName, List<int> idList, bool isSelf)
	{
		// Worked out outside the try so the catch can log the ID.
		var carTableID = TryParseCarID(idList);
		try
		{
			var carData = TableInit.CarDataInfo[carTableID];
            // Example: a _strHOMName of "X" gives "CarData/X/X_InGame".
            string prefabPath = "CarData/" + carData._strHOMName + "/" + carData._strHOMName + "_InGame";
            var carGo = ResourceManager.LoadResource<GameObject>(prefabPath, LoadedAssetType.AssetType_CommonCar);
			// The loaded asset is a template; the car works on its instance.
			carGo = Utils.InstantiateGameObject(carGo);
			GameCarItem carItem = new GameCarItem(eGameCarPartModeType.CombineMode, carGo, carTableID, idList, cubeMapName, isSelf);
			// Needs the LOD items loaded by the constructor's InitAllParts(true); the textures are
			// applied later through the SetTexture callback that AtlasMerge registers, so
			// bisLoadCarFinish tells callers when the car is complete.
			carItem.CombineCarBody();
			carItem.AtlasMerge();
			return carItem;
		}
		catch (Exception e)
		{
			CAppLogPrint.logicAnomalyFormatToNet(e, "Create MeshCombined Car for id: {0} error!", carTableID);
		}
		return null;
	}

	//release all prefabs after create combined prefab
    protected virtual void ReleaseCombinedSepratedParts()
	{
        // Removes the atlas merger object that AtlasMerge put under CarRoot.
        if (null != _atlasMerge)
        {
            Utils.SafeDestroyGameObject(_atlasMerge.gameObject);
        }
        //release car body spearated part prefab, leave wheels
        foreach (var carPartItem in CarPartItems)
		{
            // Only body parts are released; wheels stay as separate meshes and keep their LOD
            // items and textures.
            if (carPartItem.Value.IsCarBodyPart())
            {
                carPartItem.Value.ReleaseLODItems();
				if (!string.IsNullOrEmpty(carPartItem.Value.strBaseTexName))
				{
					// Each bundle is found through the MD5 path for the asset name and its type,
					// which must match the type used to load it.
					AssetBundleManager.UnloadAssetBundle(ResourceManager.GetLocalResMD5Path(carPartItem.Value.strBaseTexName, LoadedAssetType.AssetType_CarTexture).Value, false);
				}
				if (!string.IsNullOrEmpty(carPartItem.Value.strMaskTexName))
				{
					AssetBundleManager.UnloadAssetBundle(ResourceManager.GetLocalResMD5Path(carPartItem.Value.strMaskTexName, LoadedAssetType.AssetType_CarTexture).Value, false);
				}
				if (!string.IsNullOrEmpty(carPartItem.Value.strCarSoloMeshData))
				{
					AssetBundleManager.UnloadAssetBundle(ResourceManager.GetLocalResMD5Path(carPartItem.Value.strCarSoloMeshData, LoadedAssetType.AssetType_CarAsset).Value, false);
				}
            }
        }
		// Only every third call really unloads and collects (see CollectMemeory).
		CollectMemeory();
	}
	//update combined texture
    protected virtual void UpdateCombinedResults()
    {
        // Example: another player's car gives baseScale 4 and maskScale 8; the player's own car
        // gives 1 and 2.
        int baseScale = IsSelf ? 1 : 4; int maskScale = IsSelf ? 2 : baseScale * 2;
        base_tp = new TexturePacker(1024, 1024, baseScale, CarData._strHOMName + "_Body"); 
        mask_tp = new TexturePacker(1024, 1024, maskScale, CarData._strHOMName + "_Mask"); 
        
        //copy textures
        foreach (var carPartItem in CarPartItems)
        {
            // Each body part's texture goes into the two shared dynamic textures; its static type
            // (0–5 from GetStaticType) identifies the part to the packer item.
            if (carPartItem.Value.IsCarBodyPart())
            {
                GameTexturePackerSubItem tpItem = new GameTexturePackerSubItem(GetStaticType(carPartItem.Key));
                tpItem.LoadTexture(carPartItem.Value.GetBaseTexturePath());
                tpItem.CopyTextureData(base_tp.DynamicTex2D, mask_tp.DynamicTex2D,new Vector2(1024, 1024));
            }
        }
        // Runs once after every part's data has been copied.
        base_tp.ApplyCopy();
		mask_tp.ApplyCopy();
		foreach (var lodItem in CombinedLODItems)
		{
            lodItem.ShaderName = CarDataConfig.CarBodyShader();
            lodItem.SetTextures(base_tp.DynamicTex2D, mask_tp.DynamicTex2D, null);
            // With no applique row for DecalID the path is empty and the LOD gets a null decal
            // texture.
            string appliquePath = (null != TableInit.Applique[DecalID]) ? (CarRootPath + "DecalSystem/" + TableInit.Applique[DecalID]._strTex2dName) : string.Empty;
			Texture2D tex2D = string.IsNullOrEmpty(appliquePath) ? null : ResourceManager.LoadResource<Texture2D>(appliquePath, LoadedAssetType.AssetType_CarTexture);
			lodItem.SetDecalTexture(tex2D);
			Texture cubeTex = null;
			if (CubeMapTexName.Contains("_cube"))
			{
				cubeTex = ResourceManager.LoadResource<Texture>("CarData/Common/CubeMaps/" + CubeMapTexName, LoadedAssetType.AssetType_Cubemap);
			}
			else
			{
				cubeTex = ResourceManager.LoadResource<Texture>("CarData/Common/CubeMaps/" + CubeMapTexName, LoadedAssetType.AssetType_CarTexture);
			}
			lodItem.SetCubeMap("reflectionMap", cubeTex);
			lodItem.DeserializeColorSetting(BodyColorKey, CarModeType);
		}
		// Textures must be in place on the combined LODs before the separate body parts and their
		// bundles are released.
		SetDirtyMap();
        ReleaseCombinedSepratedParts();
    }

	/// <summary>
	/// Loads the "TextureMerge" prefab, places an instance under CarRoot, and gives it the base
	/// texture of each body part; when rendering is done the merger calls SetTexture.
	/// </summary>
	protected virtual void AtlasMerge()
	{
		GameObject prefab = ResourceManager.LoadResource<GameObject>("TextureMerge", LoadedAssetType.AssetType_TextureMerge);
		var atlasMergeGo = Utils.InstantiateGameObject( prefab, parentNode:CarRoot );
		_atlasMerge = atlasMergeGo.GetComponent<GameCarAtlasMerge>();

		List<GameTexturePackerSubItem> srcItems = new List<GameTexturePackerSubItem>();
		foreach (var carPartItem in CarPartItems)
        {
			if( carPartItem.Value.IsCarBodyPart() )
			{
				GameTexturePackerSubItem tpItem = new GameTexturePackerSubItem(GetStaticType(carPartItem.Key));
				tpItem.LoadTexture(carPartItem.Value.GetBaseTexturePath());
				srcItems.Add(tpItem);
			}
		}
		_atlasMerge.Init(srcItems, IsSelf);
        _atlasMerge.WaitRenderToTexture(SetTexture);
	}

    /// <summary>
    /// Callback from the atlas merger: the two textures are kept so Dispose can destroy them, every
    /// combined LOD gets the same shader, textures, decal, cubemap and colour, and then the
    /// separate body parts are released.
    /// </summary>
    private void SetTexture(Texture2D mainTex, Texture2D normalTex)
    {
        _mainTex2D = mainTex;
        _normalTex2D = normalTex;
        foreach (var lodItem in CombinedLODItems)
        {
            lodItem.ShaderName = CarDataConfig.CarBodyShader();
            lodItem.SetTextures(_mainTex2D, _normalTex2D, null);
            string appliquePath = (null != TableInit.Applique[DecalID]) ? (CarRootPath + "DecalSystem/" + TableInit.Applique[DecalID]._strTex2dName) : string.Empty;
            Texture2D tex2D = string.IsNullOrEmpty(appliquePath) ? null : ResourceManager.LoadResource<Texture2D>(appliquePath, LoadedAssetType.AssetType_CarTexture);
            lodItem.SetDecalTexture(tex2D);
            Texture cubeTex = null;
            if (CubeMapTexName.Contains("_cube"))
            {
                cubeTex = ResourceManager.LoadResource<Texture>("CarData/Common/CubeMaps/" + CubeMapTexName, LoadedAssetType.AssetType_Cubemap);
            }
            else
            {
                cubeTex = ResourceManager.LoadResource<Texture>("CarData/Common/CubeMaps/" + CubeMapTexName, LoadedAssetType.AssetType_CarTexture);
            }
            lodItem.SetCubeMap("reflectionMap", cubeTex);
            lodItem.DeserializeColorSetting(BodyColorKey, CarModeType);
        }
        SetDirtyMap();
        ReleaseCombinedSepratedParts();
        // Set last, so anyone polling the flag sees a car with textures applied and separate parts
        // freed.
        bisLoadCarFinish = true;
    }

    /// <summary>
    /// Unregistering and then registering again makes the component pick up a new material or
    /// sprite before it is enabled.
    /// </summary>
    public virtual void UpdateSwiftShadow()
	{
        //swift shadow
        SwiftShadow carShadow = CarRoot.GetComponentInChildren<SwiftShadow>();
        if (null != carShadow)
		{
            carShadow.UnregisterShadow();
            carShadow.RegisterShadow();
            carShadow.enabled = true;
        }
	}
	/// <summary>
	/// Disables the component; SetSwiftShadowVisible instead keeps it enabled and sets its size to
	/// zero.
	/// </summary>
	public void HideSwiftShadow()
	{
		SetSwiftShadow(false);
	}

	//Real Time Shadow, Just When MeshCombined And ShadowLightType is High
	public void SetRealTimeShadow(bool isEnable)
	{
        //check camera
        var sceneCamera = SingletonManagers.InGameMainCamera;
        // Takes the first Light found in the scene; with no main camera or no light the method
        // returns before changing any material or layer.
        var carLight = GameObject.FindObjectOfType<Light>();
        if (null == sceneCamera || null == carLight)
        {
            return;
        }

        // The shadow material is switched to the realtime or simple one even when isEnable is
        // false.
        SetCarSwiftShadowMaterial(isEnable ? CarData._sRealTimeSwiftShadowMatName : CarData._sSimpleSwiftShadowMatName);

        // Made once, as a copy of the body collider object with its colliders removed, on the
        // RealTimeShadow layer; later calls reuse it.
        if(null == _realTimeShadowCastObj)
        {
            _realTimeShadowCastObj = Utils.InstantiateGameObjectToParentNode(SimpleModeMeshCollider.gameObject, CarRoot);
            Utils.ClearComponent<Collider>(_realTimeShadowCastObj);
            _realTimeShadowCastObj.layer = LayerMask.NameToLayer("RealTimeShadow");
            _realTimeShadowCastObj.name = "RealTimeShadowCast";
        }

        // The renderer is set up only on the first call; it is left disabled and is given to the
        // shadow focus below rather than drawn by the camera.
        var shadowMeshRender = Utils.AddComponentIfNotExist<MeshRenderer>(_realTimeShadowCastObj);
        if (null == matShadow)
        {   
            shadowMeshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            shadowMeshRender.receiveShadows = false;
            shadowMeshRender.motionVectors = false;
            shadowMeshRender.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
            shadowMeshRender.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
            matShadow = new Material(Shader.Find(CarDataConfig.CarShadowShader()));
            shadowMeshRender.material = matShadow;
        }
        shadowMeshRender.enabled = false;

		//camera reset
		int LayerRealTimeShadow = 1 << LayerMask.NameToLayer("RealTimeShadow");
        int itemMask = sceneCamera.cullingMask;
        // Clears that bit so the main camera never draws the shadow-cast copy.
        itemMask &= ~LayerRealTimeShadow;
		sceneCamera.cullingMask = itemMask;

		//unique shadow
		var uniqueShadowSun = Utils.AddComponentIfNotExist<UniqueShadowSun>(carLight.gameObject);
		// Enabling or disabling these two components is what turns the realtime shadow on or off.
		uniqueShadowSun.enabled = isEnable;
		var uniqueShadow = Utils.AddComponentIfNotExist<UniqueShadow>(sceneCamera.gameObject);
		uniqueShadow.enabled = isEnable;
        if (isEnable)
        {
			uniqueShadow.useSceneCapture = false;
			uniqueShadow.inclusionMask = LayerRealTimeShadow;
			uniqueShadow.m_fpsGameCamera = sceneCamera;
			UniqueShadow.FocusSetup fos = new UniqueShadow.FocusSetup();
			fos.autoFocus = false;
			fos.autoFocusRadiusBias = 1.5f;
			fos.target = SimpleModeMeshCollider.transform;
			fos.offset = Vector3.zero;
			// Twice the larger horizontal half-extent; a half-size of (2, 0.7, 4.5) gives a radius
			// of 9.
			fos.radius = Mathf.Max(CarBodyHalfSize.x, CarBodyHalfSize.z) * 2;
			fos.depthBias = 0;
			fos.sceneCaptureDistance = 0;
            fos.shadowMeshRender = shadowMeshRender;
            // Each call with isEnable true appends one more focus to shadowFoci, and this ID
            // records the index of the newest one.
            nRealtimeShadowID = uniqueShadow.shadowFoci.Count;
			uniqueShadow.shadowFoci.Add(fos);
			// The shadow camera renders only the RealTimeShadow layer, that is, the collider copy.
			uniqueShadow.m_shadowCamera.cullingMask = LayerRealTimeShadow;
        }
	}

    public void UsingRealtimeShadow()
    {
        // When quality settings do not allow realtime shadows, the car falls back to the swift
        // shadow and the flag stays false.
        if (!QualityManager.OpenRealtimeShadow())
        {
            UseSwiftShadow();
            return;
        }
        SetRealTimeShadow(true);
        IsUsingRealTimeShadow = true;
    }

	public void UseSwiftShadow()
	{
		// Turns realtime shadow off, enables the swift shadow component and sets the global shader
		// value shadowLerpValue to 1.
		IsUsingRealTimeShadow = false;
        SetRealTimeShadow(false);
		SetSwiftShadow(true);
		Shader.SetGlobalFloat("shadowLerpValue", 1);
	}

    private void SetSwiftShadow(bool isEnable)
    {
        SwiftShadow carShadow = CarRoot.GetComponentInChildren<SwiftShadow>();
        if (null != carShadow)
        {
            carShadow.enabled = isEnable;
        }
    }
	
	/// <summary>
	/// Hide saves the current size only when it is positive, so hiding twice does not overwrite the
	/// saved size with 0; showing before any hide sets size 0.
	/// </summary>
	public void SetSwiftShadowVisible(bool isVisible)
	{
		SwiftShadow carShadow = CarRoot.GetComponentInChildren<SwiftShadow>();
		if (null != carShadow)
		{
			if (isVisible)
			{
				carShadow.ShadowSize = _saveSwiftShadowSize;
			}
			else
			{
				if (carShadow.ShadowSize > 0)
				{
					_saveSwiftShadowSize = carShadow.ShadowSize;
				}
				carShadow.ShadowSize = 0;
			}
		}
	}

    private void SetCarSwiftShadowMaterial(string matName)
    {
        // Does nothing when the name is empty or when car resources load from asset bundles
        // (Res_Ab).
        if (string.IsNullOrEmpty(matName) || ResourceManager.GetResLoad_Type(LoadedAssetType.AssetType_Car_Begin) == EResSource.Res_Ab)
            return;
        try
        {
            var shadowMat = ResourceManager.LoadResource<Material>(matName, LoadedAssetType.AseetType_CommonCarShadow);
            SwiftShadow carShadow = CarRoot.GetComponentInChildren<SwiftShadow>();
            if (null != carShadow)
            {
                carShadow.Material = shadowMat;
                // The sprite covers the whole _MainTex texture with a centred pivot; if the
                // texture is not a Texture2D the resulting exception is logged by the catch.
                Texture2D shadowTex2D = shadowMat.GetTexture("_MainTex") as Texture2D;
                carShadow.Sprite = Sprite.Create(shadowTex2D, new Rect(0, 0, shadowTex2D.width, shadowTex2D.height), new Vector2(0.5f, 0.5f));
                UpdateSwiftShadow();
            }
        }
        catch (Exception e)
        {
            CAppLogPrint.logicAnomalyFormatToNet(e, "Get matetial for shadow {0} error!", matName);
        }
    }

	//pre set before creat part item
	protected void ParseInitData()
	{
		// If the list holds several colour or applique items, the last one wins.
		foreach (var itemID in PartsIDList)
		{
			switch (Singleton<ItemManager>.Instance.GetItemSortByTableID(itemID))
			{
                case EItem_Sort.EItem_Sort_CarColour:
                    BodyColorKey = TableInit.Colour[itemID]._strConfigkey;
                    break;

                case EItem_Sort.EItem_Sort_CarApplique:
					DecalID = itemID;
					break;
			}
		}
	}

	//init all part item
	protected void InitAllParts(bool updatePart = true)
	{
		// The array index becomes the part subtype, so PartParentNodeNameArray must follow the
		// order of eGameCarPartSubType.
		for (int i=0; i < CarDataConfig.PartParentNodeNameArray.Length; i++)
		{
			var parentGNodeName = CarDataConfig.PartParentNodeNameArray[i];
			GameCarPartItem carpartItem = new GameCarPartItem();
			carpartItem.ParentGroupNodeName = parentGNodeName;
            // Null in the data-only car, where CarRoot is not set.
            carpartItem.ParentTransform = null != CarRoot ? CarRoot.Find(parentGNodeName) : null;
            carpartItem.CarPartSubType = (eGameCarPartSubType)i;
            carpartItem.CarPartModeType = CarModeType;
            //body part
            if (parentGNodeName.StartsWith(CarDataConfig.CarBodyStartString))
            {
                carpartItem.CarPartMainType = eGameCarPartMainType.Body;
            }
			//wheel parts
			else if (parentGNodeName.StartsWith(CarDataConfig.CarWheelStartString))
            {
                carpartItem.CarPartMainType = eGameCarPartMainType.Wheel;
                // Wheel position is chosen by substring, checked front-left, front-right,
                // back-left, back-right in that order.
                if (parentGNodeName.Contains(CarDataConfig.CarFrontLeftString))
                {
                    carpartItem.CarPartPositionType = eGameCarPartPositionType.FrontLeft;
                }
                else if (parentGNodeName.Contains(CarDataConfig.CarFrontRightString))
                {
                    carpartItem.CarPartPositionType = eGameCarPartPositionType.FrontRight;
                }
                else if (parentGNodeName.Contains(CarDataConfig.CarBackLeftString))
                {
                    carpartItem.CarPartPositionType = eGameCarPartPositionType.BackLeft;
                }
                else if (parentGNodeName.Contains(CarDataConfig.CarBackRightString))
                {
                    carpartItem.CarPartPositionType = eGameCarPartPositionType.BackRight;
                }
				//Creat unique material
				if (CarModeType == eGameCarPartModeType.CombineMode && null == matCarWheel)
				{
					matCarWheel = new Material(Shader.Find(CarDataConfig.CarWheelShader()));
				}
				carpartItem.mWheelMaterial = matCarWheel;
			}
			carpartItem.CarDataPath = CarRootPath;
            // The equipped facade item for this slot, or 0 when none matches.
            carpartItem.TableID = GetPartTableID(carpartItem.CarPartSubType);
            carpartItem.StaticType = GetStaticType(carpartItem.CarPartSubType);
            carpartItem.DecalID = this.DecalID;
            carpartItem.BodyColorKey = this.BodyColorKey;
			carpartItem.StrHOMName = CarData._strHOMName;
            carpartItem.CubeMapTexName = CarModeType == eGameCarPartModeType.GarageMode ? "Garage_cube" : CubeMapTexName;
            // Parts that need scaling take the car table's wheel scale.
            if (carpartItem.IsNeedSetScale())
			{
                carpartItem.LocalScale = CarData._vWheelScale;
			}

			//combine mesh name "CarBody/Hull"
            carpartItem.ReadAlternateNodeName(PartTreeList);
            carpartItem.IsSelf = IsSelf;
			// False only fills in data, which is enough for listing dependencies; true loads the
			// part's assets.
			if( updatePart )
			{
                carpartItem.UpdatePart();
			}
            // A repeated subtype would make Add throw; the ordering above ensures one entry per
            // array index.
            this.CarPartItems.Add(carpartItem.CarPartSubType, carpartItem);
        }
	}
	//combine car body
    protected void CombineCarBody()
    {
		// One combined mesh per LOD level from MinLODIndex to MaxLODIndex; for example, if those
		// were 1 and 3, keys 0, 1 and 2 would hold LODs 1, 2 and 3.
		ToCombinedMeshFilters.Clear();
		int combinedIndex = 0;
		for (int i=GameCarPartItem.MinLODIndex; i<=GameCarPartItem.MaxLODIndex; ++i)
		{
			if (!ToCombinedMeshFilters.ContainsKey(combinedIndex))
			{
				ToCombinedMeshFilters.Add(combinedIndex, new GameMeshCombineItem());
			}
			GameMeshCombineItem meshCombineItem = ToCombinedMeshFilters[combinedIndex];
			meshCombineItem.LODIndex = combinedIndex;
            foreach (var carPartItem in CarPartItems)
			{
                // Wheels, null parts and parts with no LOD items are skipped, so wheels stay
                // separate objects.
                if (null == carPartItem.Value || !carPartItem.Value.IsCarBodyPart() || Utils.IsListNullOrEmpty(carPartItem.Value.LODItems))
					continue;
                GameLODItem lodItem = carPartItem.Value.LODItemWithIndex(i);
				// A part without a mesh at this LOD level is simply left out of that level.
				if (null == lodItem || null == lodItem.TheMeshFliter)
				{
					continue;
				}
                meshCombineItem.ToCombinedMeshFilters.Add(lodItem.TheMeshFliter);
			}
            // Can return null, in which case this level adds nothing to CombinedLODItems but
            // combinedIndex still advances.
            GameLODItem combinedlod = meshCombineItem.CreateCombinedGameObject();
            if (null != combinedlod)
            {
                // Named "<HOM>_cb_body_lod<n>", where n is the 0-based combined index.
                combinedlod.TheMeshFliter.gameObject.name = CarData._strHOMName + "_cb_body_lod" + combinedIndex;
				Utils.SetTransformToParent(combinedlod.TheMeshFliter.transform, CarBody);
                this.CombinedLODItems.Add(combinedlod);    
            }
			combinedIndex++;
		}
    }
	//read ident tree text
    protected void ReadTreeData()
    {
        // Reads "<CarRootPath>TreeData" and splits it on newlines. Body lines are kept as they
        // are. Each wheel line is repeated once per wheel position key, with the key inserted
        // after the first slash; for example "CarWheelGroup/Rim" with key "F_L" becomes
        // "CarWheelGroup/F_L/Rim". Lines matching neither prefix, or wheel lines with no slash,
        // are dropped.
        string assetPath = CarRootPath + "TreeData";
        try
        {
            // Cleared first, so reading again does not duplicate entries; on an error the list is
            // left as far as it got and the error is logged.
            this.PartTreeList.Clear();
            var tAsset = ResourceManager.LoadResource<TextAsset>(assetPath, LoadedAssetType.AssetType_CarText);
            string[] partStrs = tAsset.text.SplitByChar('\n');
            foreach (var treeLine in partStrs)
            {
                //body part
                if (treeLine.StartsWith(CarDataConfig.CarBodyStartString))
                {
                    this.PartTreeList.Add(treeLine);
                }
                //wheel part
                else if (treeLine.StartsWith(CarDataConfig.CarWheelStartString))
                {
                    foreach (var positionStr in CarDataConfig.CarWheelPositionKey)
                    {
                        int firstSlashIndex = treeLine.IndexOf("/");
                        if (firstSlashIndex != -1)
                        {
                            string newStr = treeLine.Insert(firstSlashIndex + 1, positionStr + "/");
                            this.PartTreeList.Add(newStr);
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
			CAppLogPrint.logicAnomalyFormatToNet(e, "Read car tree data for id: {0} ---- {1} error!", CarTableID, assetPath);
        }
    }

	//try to parse out part type we need part id by
	public int GetPartTableID( eGameCarPartSubType subType )
	{
		// Returns the first facade-equipment ID whose slot fits the subtype: body kit for
		// Surrounding, air inlet for Inlet, empennage for Tail, wheel hub for any of the four
		// outer wheels, front panel for MotorCover. Returns 0 when none fits or the list is empty.
		if(Utils.IsListNullOrEmpty<int>(this.PartsIDList))
			return 0;
		
			foreach (var itemID in this.PartsIDList)
			{
				EItem_Sort eItemSort = Singleton<ItemManager>.Instance.GetItemSortByTableID(itemID);
				if (EItem_Sort.EItem_Sort_EquipFacade == eItemSort)
				{
					TableFacadeEquipmentData facadeEquip = TableInit.FacadeEquipments[itemID];
					if (null != facadeEquip)
					{
						//sur,tail,inline
						if (eGameCarPartSubType.Surrounding == subType && EEquipFacade_Slot.EFacadeSlot_BodyKit == facadeEquip._Slot )
						{
							return itemID;
						}
						else if (eGameCarPartSubType.Inlet == subType && EEquipFacade_Slot.EFacadeSlot_AirInlet == facadeEquip._Slot)
						{
							return itemID;
						}
						else if (eGameCarPartSubType.Tail == subType && EEquipFacade_Slot.EFacadeSlot_Empennage == facadeEquip._Slot)
						{
							return itemID;
						}
						//wheel hub
						else if (eGameCarPartSubType.WheelOuter_FL <= subType && subType <= eGameCarPartSubType.WheelOuter_BR 
						         && EEquipFacade_Slot.EFacadeSlot_WheelHub == facadeEquip._Slot)
						{
							return itemID;
						}
						//motorcover
						else if (eGameCarPartSubType.MotorCover == subType && EEquipFacade_Slot.EFacadeSlot_CarFrontPanel == facadeEquip._Slot)
						{
							return itemID;
						}
					}
				}
			}
		
		return 0;
	}

	/// <summary>
	/// Fixed codes: Surrounding 0, Inlet 1, Tail 2, outer wheels 3, MotorCover 4, CarBody 5,
	/// anything else -1; the wheel range depends on WheelOuter_FL to WheelOuter_BR being contiguous
	/// in the enum.
	/// </summary>
	public int GetStaticType( eGameCarPartSubType subType )
	{
		if (eGameCarPartSubType.Surrounding == subType)
		{
			return 0;
		}
		else if (eGameCarPartSubType.Inlet == subType)
		{
			return 1;
		}
		else if (eGameCarPartSubType.Tail == subType)
		{
			return 2;
		}
		else if (eGameCarPartSubType.WheelOuter_FL <= subType && subType <= eGameCarPartSubType.WheelOuter_BR )
		{
            return 3;
		}
		else if (eGameCarPartSubType.MotorCover == subType)
		{
			return 4;
		}
		else if (eGameCarPartSubType.CarBody == subType)
		{
			return 5;
		}
		return -1;
	}
    #region car appending effect
    /// <summary>
    /// Returns null in CombineMode or when the type maps to no node. The prefab's own world
    /// position is reused as the local position under the chosen parent.
    /// </summary>
    public GameObject AddAppendingNode(eGameCarAppendNodeType appendNodeType)
    {
		if (CarModeType == eGameCarPartModeType.CombineMode)
			return null;
		string nodeName = string.Empty;
		Transform parTrans = CarRoot;
		// Overwrites parTrans with CarRoot, or with the parent found from the node path.
		string path = AppendingTypeToPath(appendNodeType, out nodeName, out parTrans);
        if (string.IsNullOrEmpty(path))
            return null;
        try
        {
            var go = ResourceManager.LoadResource<GameObject>(path, LoadedAssetType.AssetType_CommonCar);
            var originPos = go.transform.position;
            go = Utils.InstantiateGameObjectToParentNode(go, parTrans);
            // When the parent node was not found, the instance is passed to UIUtils.Destory.
            if (null == parTrans)
				UIUtils.Destory(go);
            if (null != go)
            {
                go.transform.localPosition = originPos;
                go.name = nodeName.GetSimpleNodeName();
                // A Shadow node also gets the simple swift shadow material.
                if (appendNodeType == eGameCarAppendNodeType.Shadow)
                {
                    SetCarSwiftShadowMaterial(CarData._sSimpleSwiftShadowMatName);
                }
            }
			return go;
        }
        catch (Exception e)
        {
			CAppLogPrint.logicAnomalyFormatToNet(e, "Add Appending Prefab error!");
        }
        return null;
    }
    /// <summary>
    /// Builds "&lt;CarRootPath&gt;AppendNodes/&lt;nodeName&gt;". GlowLight, Flare and Shadow hang
    /// under CarRoot; the others hang under the parent of their own path, for example BrakeDisk_FL
    /// under "CarWheelGroup/F_L/Brake_Disk". Any other value gives an empty path.
    /// </summary>
    private string AppendingTypeToPath(eGameCarAppendNodeType appendNodeType, out string nodeName, out Transform parTrans)
    {
        string path = CarRootPath + "AppendNodes/";
		nodeName = string.Empty;
		parTrans = CarRoot;
        switch (appendNodeType)
        {
            case eGameCarAppendNodeType.GlowLight:
                nodeName = "GlowLight";
                break;
            case eGameCarAppendNodeType.Flare:
                nodeName = "FlareSetup";
                break;
            case eGameCarAppendNodeType.Shadow:
                nodeName = "Shadow";
                break;
			case eGameCarAppendNodeType.ReflectionGlass:
				nodeName = "CarBody/Car_Rearview_Group/Car_Rearview_000";
				parTrans = GetAppendParentNode(nodeName);
				break;
			case eGameCarAppendNodeType.BrakeDisk_FL:
				nodeName = "CarWheelGroup/F_L/Brake_Disk/Static_Car_Brake_Disk_LOD0";
				parTrans = GetAppendParentNode(nodeName);
				break;
            case eGameCarAppendNodeType.BrakeDisk_FR:
				nodeName = "CarWheelGroup/F_R/Brake_Disk/Static_Car_Brake_Disk_LOD0";
				parTrans = GetAppendParentNode(nodeName);
                break;
			case eGameCarAppendNodeType.BrakeDisk_BL:
				nodeName = "CarWheelGroup/B_L/Brake_Disk/Static_Car_Brake_Disk_LOD0";
				parTrans = GetAppendParentNode(nodeName);
                break;
			case eGameCarAppendNodeType.BrakeDisk_BR:
				nodeName = "CarWheelGroup/B_R/Brake_Disk/Static_Car_Brake_Disk_LOD0";
				parTrans = GetAppendParentNode(nodeName);
                break;
		}
		if (string.IsNullOrEmpty(nodeName))
			return string.Empty;
        path += nodeName;
        return path;
    }
	/// <summary>
	/// Drops the part after the last slash; a name with no slash looks up the name itself.
	/// </summary>
	private Transform GetAppendParentNode(string name)
	{
		int lSlashIndex = name.LastIndexOf("/");
		string parName = lSlashIndex != -1 ? name.Substring(0, lSlashIndex) : name;
		return CarRoot.Find(parName);
	}
    #endregion
    #region Insert Combine
    /// <summary>
    /// Only the parts' colour changes; this item's BodyColorKey and the combined LOD materials are
    /// not touched here.
    /// </summary>
    public void UpdateCarBodyColor(string colorKey)
    {
        foreach (var partItem in CarPartItems)
        {
            if (partItem.Value.IsCarBodyPart())
            {
                partItem.Value.BodyColorKey = colorKey;
                partItem.Value.UpdateColor();
            }
        }
    }
    /// <summary>
    /// Changes decals on the parts that report they need it; this item's DecalID is left as it was.
    /// </summary>
    public void UpdateDecal(int decalID)
    {
        foreach (var partItem in CarPartItems)
        {
            if (partItem.Value.ShouldUpdateDedal())
            {
                partItem.Value.DecalID = decalID;
                partItem.Value.UpdateDecal();
            }
        }
    }
	/// <summary>
	/// Every part whose slot matches gets the new ID, its static type again, and a reload.
	/// </summary>
	public void UpdatePart(EEquipFacade_Slot slotType, int partID)
	{
        foreach (var partItem in CarPartItems)
        {
			if( partItem.Value.ConvertSubTypeToSlotType() == slotType )
			{
				partItem.Value.TableID = partID;
                partItem.Value.StaticType = GetStaticType(partItem.Key);
				partItem.Value.UpdatePart();
			}    
        }
	}
    #endregion
    #region Wheel Control
    /// <summary>
    /// Renderer.bounds is a world-space box, so sizes include the car's rotation and scale; entries
    /// already present are overwritten.
    /// </summary>
    public void SetCarWheelSize()
	{
		foreach (var carPartItem in CarPartItems)
		{
			if (carPartItem.Value.IsWheel() && carPartItem.Value.LODItems.Count > 0
            	 	&& null != (carPartItem.Value.LODItems[0].TheMeshRender))
			{
				var bounds = carPartItem.Value.LODItems[0].TheMeshRender.bounds;
				if (CarWheelSizeDic.ContainsKey(carPartItem.Key))
				{
					CarWheelSizeDic[carPartItem.Key] = bounds.size;
				}
				else
				{
					CarWheelSizeDic.Add(carPartItem.Key, bounds.size);
				}
			}
		}
	}

	/// <summary>
	/// Right wheels are set to the left wheels' world position with x negated, mirroring across
	/// world x = 0: a front-left wheel at x -0.8 puts the front-right at 0.8. A missing node
	/// throws, and the exception is logged after any earlier step has already run.
	/// </summary>
	public void MirrorLeftRightWheelsPosition()
	{
		try
		{
			//front
			Transform FLWheel = CarRoot.Find(CarDataConfig.CarWheelStartString + "/" + CarDataConfig.CarFrontLeftString);
			Transform FRWheel = CarRoot.Find(CarDataConfig.CarWheelStartString + "/" + CarDataConfig.CarFrontRightString);
			FRWheel.position = new Vector3(-FLWheel.position.x, FLWheel.position.y, FLWheel.position.z);
			//back
			Transform BLWheel = CarRoot.Find(CarDataConfig.CarWheelStartString + "/" + CarDataConfig.CarBackLeftString);
			Transform BRWheel = CarRoot.Find(CarDataConfig.CarWheelStartString + "/" + CarDataConfig.CarBackRightString);
			BRWheel.position = new Vector3(-BLWheel.position.x, BLWheel.position.y, BLWheel.position.z);
		}
		catch (Exception e)
		{
			CAppLogPrint.logicAnomalyFormatToNet(e, "Mirror Left&Right Wheels Position Error!");
		}
	}
	#endregion
    #region Car Rfx Center
    /// <summary>
    /// Reuses an existing "RefAnchorCenter" node; otherwise it creates one at CarRoot's origin,
    /// turned 90 degrees about x.
    /// </summary>
    public void SetCarRfxCenterTransform()
    {
		//try to find node
		this.CarRfxCenterTransform = CarRoot.Find("RefAnchorCenter");
		if (null == this.CarRfxCenterTransform)
		{
			GameObject go = new GameObject("RefAnchorCenter");
			go.transform.parent = CarRoot.transform;
			go.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			go.transform.localRotation = Quaternion.Euler(90, 0, 0);
			this.CarRfxCenterTransform = go.transform;
		}
    }
    #endregion
	#region Dirt
	/// <summary>
	/// Sets "_dirtTex" on the combined body LODs and on every wheel LOD material; returns without
	/// change if the dirt texture does not load.
	/// </summary>
	public void SetDirtyMap()
	{
		Texture2D dirtTex = ResourceManager.LoadResource<Texture2D>("CarData/Common/CarTextures/car_dirt_dust", LoadedAssetType.AssetType_CarTexture);
		if (null == dirtTex)
			return;

		foreach (var lodItem in CombinedLODItems)
		{
			if (null != lodItem.TheMaterial)
				lodItem.TheMaterial.SetTexture("_dirtTex", dirtTex);
		}

		foreach (var itemPart in CarPartItems )
		{
			if (itemPart.Value.IsWheel())
			{
				foreach (var lod in itemPart.Value.LODItems)
				{
					if (null != lod.TheMaterial)
						lod.TheMaterial.SetTexture("_dirtTex", dirtTex);
				}
			}
		}
	}
	#endregion
	#region some inloc function
	//parse out car_id
	public static int TryParseCarID( List<int> fullIDList )
	{
		// First ID classed as a car, or 0 when there is none.
		foreach (var itemID in fullIDList)
		{
			EItem_Sort eItemSort = Singleton<ItemManager>.Instance.GetItemSortByTableID( itemID );
			if (EItem_Sort.EItem_Sort_Car == eItemSort)
			{
				return itemID;
			}
		}
		return 0;
	}
    #endregion
    #region Dispose
    #region IDisposable Support
	/// <summary>
	/// Set false by the combine constructor and true at the end of SetTexture.
	/// </summary>
	public bool bisLoadCarFinish =false;
    private bool disposedValue = false;
    private TexturePacker base_tp;
    private TexturePacker mask_tp;
	private Texture2D _mainTex2D;
	private Texture2D _normalTex2D;
	
	/// <summary>
	/// With disposing true it also disposes parts, combined LODs, mesh-combine items and packers,
	/// and destroys the merged textures; the references and lists are cleared on both paths, and
	/// disposedValue makes every later call a no-op.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (!disposedValue)
		{
			if (disposing)
			{
                if (null != PartTreeList)
				{
					foreach (var carPart in CarPartItems)
					{
						if (carPart.Value != null)
						{
							carPart.Value.Dispose();
						}
					}
				}

				Utils.DisposeList(CombinedLODItems);

				if (null != ToCombinedMeshFilters)
				{
					foreach (var meshItem in ToCombinedMeshFilters)
					{
						if (meshItem.Value != null)
						{
							meshItem.Value.Dispose();
						}
					}
				}

				if (null != base_tp)
				{
					base_tp.Dispose();
				}
				if (null != mask_tp)
				{
					mask_tp.Dispose();
				}

				Utils.SafeDestroyGameObject(_mainTex2D);
				Utils.SafeDestroyGameObject(_normalTex2D);
            }
			CarData = null;
			if (null != PartsIDList)
                PartsIDList.Clear();
            if (null != PartTreeList)
                PartTreeList.Clear();
            CarCenterTransform = null;
            CarRoot = null;
            CarBody = null;
            CarRfxCenterTransform = null;
            if (null != PartTreeList)
                PartTreeList.Clear();
            if (null != CombinedLODItems)
                CombinedLODItems.Clear();
            if (null != ToCombinedMeshFilters)
                ToCombinedMeshFilters.Clear();
            if (null != CarWheelSizeDic)
                CarWheelSizeDic.Clear();
            SimpleModeMeshCollider = null;
            Utils.SafeDestroyGameObject(matCarWheel);
            matCarWheel = null;

            disposedValue = true;

            base_tp = null;
            mask_tp = null;
            _mainTex2D = null;
            _normalTex2D = null;
		}
	}

	~GameCarItem()
	{
		Dispose(false);
	}

	/// <summary>
	/// Suppresses the finalizer because the managed cleanup has already run.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
    }
    #endregion
    #endregion
	//acticity item
	public void Clear()
	{
        Utils.SafeDestroyGameObject(matCarWheel);
		Utils.SafeDestroyGameObject(matShadow);
    }
    
    //package it
    public Dictionary<string, eGameCarLoaderType> GetCurrentDependices()
	{
        // Collects the body prefab (suffix chosen by mode), the TreeData text, each body and wheel
        // part's dependencies (the first loader type seen for a path is kept) and, in garage mode,
        // every append-node prefab.
        Dictionary<string, eGameCarLoaderType> allPathList = new Dictionary<string, eGameCarLoaderType>();
		string body_path = "CarData/" + CarData._strHOMName + "/" + CarData._strHOMName + (CarModeType == eGameCarPartModeType.GarageMode ? "_Garage" : "_InGame");
        allPathList.Add(body_path, eGameCarLoaderType.Common);

        string ini_path = this.CarRootPath + "TreeData";
        allPathList.Add(ini_path, eGameCarLoaderType.ConfigTxt);

		foreach (var partItem in this.CarPartItems)
		{
			if(partItem.Value.IsCarBodyPart() || partItem.Value.IsWheel())
			{
				var dependicesList = partItem.Value.GetAllDependices();
				foreach (var dependicesPath in dependicesList)
				{
					if( allPathList.ContainsKey(dependicesPath.Path) )
						continue;
					allPathList.Add(dependicesPath.Path, dependicesPath.LoaderType);
				}
			}
		}

        //additional nodes for garage mode
        if (CarModeType == eGameCarPartModeType.GarageMode)
        {
            // Covers each append type below MaxValue; each gives a distinct path.
            for (int typeValue = 0; typeValue< (int)eGameCarAppendNodeType.MaxValue; ++ typeValue )
            {
				string nodeName = string.Empty;
				Transform parTrans = CarRoot;
				string appendPath = AppendingTypeToPath((eGameCarAppendNodeType)typeValue, out nodeName, out parTrans);
                if (!string.IsNullOrEmpty(appendPath))
                {
					allPathList.Add(appendPath, eGameCarLoaderType.Common);
				}
            }
        }
		return allPathList;
	}

	//pacakge it
	public static Dictionary<string, eGameCarLoaderType> GetAllDependices(List<int> fullIDList, eGameCarPartModeType modeType)
	{
		// Builds a temporary data-only car, so nothing is instantiated and no part is loaded, then
		// lists the same paths as GetCurrentDependices except TreeData and the append nodes, and
		// disposes it.
		Dictionary<string, eGameCarLoaderType> allPathList = new Dictionary<string, eGameCarLoaderType>();

		var testTempCarItem = new GameCarItem(modeType, fullIDList);
		string modePostfix = modeType == eGameCarPartModeType.GarageMode ? "_Garage" : "_InGame";
		string body_path = "CarData/" + testTempCarItem.CarData._strHOMName + "/" + testTempCarItem.CarData._strHOMName + modePostfix;
		allPathList.Add(body_path, eGameCarLoaderType.Common);

		foreach (var partItem in testTempCarItem.CarPartItems)
		{
			if(partItem.Value.IsCarBodyPart() || partItem.Value.IsWheel())
			{
				var dependicesList = partItem.Value.GetAllDependices();
				foreach (var dependicesPath in dependicesList)
				{
					if( allPathList.ContainsKey(dependicesPath.Path) )
						continue;
					allPathList.Add(dependicesPath.Path, dependicesPath.LoaderType);
				}
			}
		}

		testTempCarItem.Dispose();
		testTempCarItem = null;

		return allPathList;
	}

    #region Methods
    /// <summary>
    /// The counter is static, so calls from every car add to it. Calls one and two only count; the
    /// third runs Resources.UnloadUnusedAssets and GC.Collect and resets the count to 0.
    /// </summary>
    public static void CollectMemeory()
    {
        _CallGC_Count++;
        if (_CallGC_Count >= 3)
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            _CallGC_Count = 0;
        }
    }
	#endregion

    
	//it takes to much time while unloading assetbundle. do this at scene transition
	public static int _CallGC_Count = 0;
}
