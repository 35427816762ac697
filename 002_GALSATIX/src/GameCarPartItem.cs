/*
 * Represents one part of a car, such as a body panel, glass or a wheel, and keeps the LOD
 * renderers found or instantiated under ParentTransform. ReadAlternateNodeName and TableID or
 * StaticType must be set first, because the model name and every resource path derive from
 * ChildrenAlternateNodeName and from PartData, falling back to StaticData. UpdatePart then
 * rebuilds the LOD items from prefabs or loaded meshes and applies shader, textures, scale, paint,
 * cube map and decal to their materials. The Get…Dependices methods compute the same paths as
 * loader items without loading anything, so GetAllDependices can list a part's resources ahead of
 * time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// 赛车车体的零件项目
/// </summary>
public class GameCarPartItem : IDisposable
{
    #region CarAttrbutes
    /// <summary>
    /// Shared by all parts. GetToCombinedMeshedDependices raises it to the highest LOD index seen
    /// in any node name it scans.
    /// </summary>
    public static int MaxLODIndex;
    public static int MinLODIndex = 1;
    private int  _tableID;
    private int _staticType = -1;
    /// <summary>
    /// When set, PartData wins over StaticData wherever a model name or texture path is chosen.
    /// </summary>
    public TableFacadeEquipmentData PartData;
    public Table_StaticCarComponent StaticData;
    public string CarDataPath = string.Empty;
    public string StrHOMName = string.Empty;
    public string ParentGroupNodeName = string.Empty;
    public eGameCarPartMainType CarPartMainType = eGameCarPartMainType.MaxValue; // car body/wheel
	public eGameCarPartSubType CarPartSubType = eGameCarPartSubType.MaxValue; // 零部件类型 eEquipFacade_Slot
	public eGameCarPartPositionType CarPartPositionType = eGameCarPartPositionType.MaxValue; // 位置类型
	public eGameCarPartModeType CarPartModeType = eGameCarPartModeType.MaxValue;// 模型类型
	public List<GameLODItem> LODItems = new List<GameLODItem>();// 不同LOD等级的表现
	public Transform ParentTransform;// 当前零部件在组中的父节点
    public Vector3 LocalScale = Vector3.one;
    public Vector3 LocalPosition = Vector3.zero;
    /// <summary>
    /// Filled by ReadAlternateNodeName with the full node names under ParentGroupNodeName. It
    /// decides whether the part exists on this car and which LOD nodes get loaded.
    /// </summary>
    public List<string> ChildrenAlternateNodeName = new List<string>();
    public int DecalID = 0;
    public bool IsSelf = false; // 是否是本家车
    public string BodyColorKey = string.Empty;
    public string CubeMapTexName = string.Empty;
    public string strBaseTexName = string.Empty;
    public string strMaskTexName = string.Empty;
    public string strNormalTexName = string.Empty;
    public string strCarSoloMeshData = string.Empty;
    /// <summary>
    /// Shared wheel material; when set, wheel LODs reuse it instead of creating one material per
    /// LOD.
    /// </summary>
    public Material mWheelMaterial = null;
    public int TableID
    {
        get
        {
            return _tableID;
        }
        set
        {
            // Setting the id also replaces PartData with the equipment row for that id.
            _tableID = value;
            PartData = TableInit.FacadeEquipments[_tableID];
        }
    }

    public int StaticType
    {
        get
        {
            return _staticType;
        }

        set
        {
            _staticType = value;
            // Likewise replaces StaticData with the static component row for this type.
            StaticData = TableInit.StaticCarComponent.GetStaticCarComponentWithType(_staticType);
        }
    }
    #endregion
    #region CarFunctions
    public virtual bool NeedLoadRes()
    {
        // Glass, the rearview group and the subtypes from WinningCup to RideingSpray load nothing
        // and work with the children already under ParentTransform.
        if(this.CarPartSubType == eGameCarPartSubType.Glass || this.CarPartSubType == eGameCarPartSubType.Car_Rearview_Group || (this.CarPartSubType >= eGameCarPartSubType.WinningCup && this.CarPartSubType <= eGameCarPartSubType.RideingSpray))
        {
            return false;
        }

        return true;
    }

    public virtual bool NeedSetMaterial()
    {
        // Unlike NeedLoadRes, glass is not excluded here, so it still gets shader and colour
        // updates.
        if (this.CarPartSubType == eGameCarPartSubType.Car_Rearview_Group ||
            (this.CarPartSubType >= eGameCarPartSubType.WinningCup && this.CarPartSubType <= eGameCarPartSubType.RideingSpray))
        {
            return false;
        }

        return true;
    }
    // 遍历已经存在的LOD项目
    public virtual void TraverseExistedLODs()
    {
        List<Transform> children = Utils.GetChildren(this.ParentTransform);
        if(null != children)
        {
            foreach(Transform child in children)
            {
                // Each existing child becomes its own LOD group and keeps its renderer's material
                // instead of getting a new one.
                AddLODItems(child,false);
            }
        }
    }

    // 添加LOD项目
    public virtual void AddLODItems(Transform parNode,bool createNewMaterial)
    {
        if(null == parNode)
        {
            return;
        }
        // Example: group "G" and node "N" give the id "G/N". A group already listed is skipped, so
        // repeated calls add nothing.
        string groupID = this.ParentGroupNodeName + "/" + parNode.name;
        if(IsIncludeLODGroupID(groupID))
        {
            return;
        }

        MeshRenderer[] renderers = parNode.GetComponentsInChildren<MeshRenderer>();
        if(Utils.IsArrayNullOrEmpty( renderers))
        {
            return;
        }
        foreach(MeshRenderer childRender in renderers)
        {
            // The LOD level is parsed from the renderer's name, and the LOD id appends that name
            // so each renderer is unique within its group.
            int lodIndex = RegexUtils.GetLODIndex(childRender.name);
            AddOneLODItem(lodIndex,groupID,groupID + "/" + childRender.name,parNode,childRender.GetComponentInChildren<MeshFilter>(),childRender.GetComponentInChildren<MeshRenderer>(),createNewMaterial);
        }
    }

    public void AddOneLODItem(int lodIndex, string groupID, string lodID, Transform parNode, MeshFilter meshFliter, MeshRenderer meshRender, bool createNewMaterial)
    {
        // An LOD id already listed is ignored.
        if (IsIncludeLODID(lodID))
        {
            return;
        }

        GameLODItem lodItem = new GameLODItem();
        lodItem.LODIndex = lodIndex;
        lodItem.LODGroupID = groupID;
        lodItem.LODID = lodID;
        lodItem.ParentNodeTransform = parNode;
        lodItem.TheMeshFliter = meshFliter;
        lodItem.TheMeshRender = meshRender;

        // With no renderer, as for meshes loaded by LoadToCombinedMeshed, TheMaterial stays null
        // and the later texture, cube map and decal setters skip the item.
        if (null != lodItem.TheMeshRender)
        {
            if (createNewMaterial)
            {
                // Wheels reuse mWheelMaterial when it is set. Otherwise a new body material is
                // made and flagged so that GameLODItem.Dispose destroys it.
                if (this.CarPartMainType == eGameCarPartMainType.Wheel && this.mWheelMaterial != null)
                {
                    lodItem.TheMaterial = this.mWheelMaterial;
                }
                else
                {
                    lodItem.TheMaterial = new Material(Shader.Find("PuppetsShader/car/carMainBody_decal_cube"));
                    lodItem.IsMatCreatedByScript = true;
                }
                lodItem.TheMeshRender.sharedMaterial = lodItem.TheMaterial;
            } else
            {
                // Renderer.material gives this renderer its own material instance, so later shader
                // and texture changes affect only it.
                lodItem.TheMaterial = lodItem.TheMeshRender.material;
            }
        }
       
        this.LODItems.Add(lodItem);
    }
    // 获取对应的资源
    public List<GameCarLoaderItem> GetPrefabDependices()
    {
        List<GameCarLoaderItem> loaderItems = new List<GameCarLoaderItem>();
        // A part whose model name matches no alternate node yields no items.
        if (false == IsEffectiveNode())
        {
            return loaderItems;
        }

        List<string> createdPath = new List<string>();
        // Only prefab-mode parts and wheels are loaded as prefabs.
        if (eGameCarPartModeType.PrefabMode == CarPartModeType || eGameCarPartMainType.Wheel == CarPartMainType)
        {
            try
            {
                // If PartData and StaticData are both null this throws; the catch logs it and an
                // empty list is returned.
                string strTestPathMod = this.ParentGroupNodeName + "/" + (null != this.PartData ? this.PartData._strModel : this.StaticData._strModelName);
                // Wheels load "_Garage" variants in prefab mode and "_InGame" variants otherwise;
                // other parts get no suffix.
                string strWheelLoadType = eGameCarPartMainType.Wheel == CarPartMainType ? (eGameCarPartModeType.PrefabMode == CarPartModeType ? "_Garage" : "_InGame"):string.Empty;
                // Prefab mode accepts nodes at LOD0 or higher, and other modes at LOD1 or higher.
                int lodStart = eGameCarPartModeType.PrefabMode == CarPartModeType ? (int)eGameCarLOD.LOD0 : (int)eGameCarLOD.LOD1;
                foreach (string nodeName in ChildrenAlternateNodeName)
                {
                    int lodIndex = RegexUtils.GetLODIndex(nodeName);
                    if (nodeName.Contains(strTestPathMod) && lodIndex >= lodStart && nodeName.Contains(ParentGroupNodeName))
                    {
                        // carPath does not depend on nodeName, so createdPath keeps this list to
                        // at most one item.
                        string carPath = CarDataPath + strTestPathMod + strWheelLoadType;
                        // D系的轮子东西的路径结构有不同，在此修正
                        if (CarPartMainType == eGameCarPartMainType.Wheel)
                        {
                            // Removes the corner folder, such as CarFrontLeftString followed by
                            // "/", from the wheel path.
                            switch (CarPartPositionType)
                            {
                                case eGameCarPartPositionType.FrontLeft:
                                    {
                                        carPath = carPath.Replace(CarDataConfig.CarFrontLeftString + "/", string.Empty);
                                    }
                                    break;
                                case eGameCarPartPositionType.FrontRight:
                                    {
                                        carPath = carPath.Replace(CarDataConfig.CarFrontRightString + "/", string.Empty);
                                    }
                                    break;
                                case eGameCarPartPositionType.BackLeft:
                                    {
                                        carPath = carPath.Replace(CarDataConfig.CarBackLeftString + "/", string.Empty);
                                    }
                                    break;
                                case eGameCarPartPositionType.BackRight:
                                    {
                                        carPath = carPath.Replace(CarDataConfig.CarBackRightString + "/", string.Empty);
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                        if (!createdPath.Contains(carPath))
                        {
                            createdPath.Add(carPath);
                            GameCarLoaderItem loaderItem = new GameCarLoaderItem();
                            loaderItem.Path = carPath;
                            loaderItem.LoaderType = eGameCarLoaderType.Common;
                            loaderItems.Add(loaderItem);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                CAppLogPrint.logicAnomalyFormatToNet(ex, "LoadPrefab error!");
            }
        }
        return loaderItems;
    }
    public virtual void LoadPrefabs()
    {
        List<GameCarLoaderItem> loaderItems = GetPrefabDependices();
        foreach (var item in loaderItems)
        {
            GameObject go = Resource.ResourceManager.LoadResource<GameObject>(item.Path, LoadedAssetType.AssetType_CommonCar);
            // Instantiates a copy under ParentTransform. AddLODItems below then registers its
            // renderers with new materials.
            go = Utils.InstantiateGameObjectToParentNode(go, this.ParentTransform);
            // D系的轮子要有不同的朝向
            if (CarPartMainType == eGameCarPartMainType.Wheel)
            {
                switch (CarPartPositionType)
                {
                    case eGameCarPartPositionType.FrontLeft:
                        {
                            go.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                        }
                        break;
                    case eGameCarPartPositionType.FrontRight:
                        {
                            // Right-side wheels are turned 180 degrees about Y relative to the
                            // left-side wheels.
                            go.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
                        }
                        break;
                    case eGameCarPartPositionType.BackLeft:
                        {
                            go.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                        }
                        break;
                    case eGameCarPartPositionType.BackRight:
                        {
                            go.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
                        }
                        break;
                    default:
                        break;
                }
            }
            AddLODItems(go.transform,true);
        }
    }
    public List<GameCarLoaderItem> GetToCombinedMeshedDependices()
    {
        List<GameCarLoaderItem> loaderItems = new List<GameCarLoaderItem>();
        if (false == IsEffectiveNode())
        {
            return loaderItems;
        }

        List<string> createdPath = new List<string>();
        // Only the subtypes from Surrounding to Tail are loaded as separate meshes.
        if (this.CarPartSubType >= eGameCarPartSubType.Surrounding && this.CarPartSubType <= eGameCarPartSubType.Tail)
        {
            try
            {
                string strModelName = null != this.PartData ? this.PartData._strModel : this.StaticData._strModelName;
                string parentNodeName = this.ParentGroupNodeName + "/" + strModelName;

                foreach (string nodeName in ChildrenAlternateNodeName)
                {
                    int lodIndex = RegexUtils.GetLODIndex(nodeName);
					// Every node name raises MaxLODIndex, including names this part does not load.
					MaxLODIndex = Mathf.Max(lodIndex, MaxLODIndex);

                    // Nodes under this part's model at levels above LOD0 become Mesh items. The
                    // asset path is CarDataPath plus the full node name, and duplicates are
                    // dropped.
                    if (nodeName.Contains(parentNodeName) && lodIndex > (int)eGameCarLOD.LOD0)
                    {
                        string subNodeName = strModelName + "/" + RegexUtils.GetLODSubNodeName(nodeName);
						// Looks up the model's sub-node under ParentTransform. It is null when
						// ParentTransform is null or the node is absent.
						Transform attachedTrans = null == this.ParentTransform ? null : this.ParentTransform.Find(subNodeName);
                        string carPath = CarDataPath + nodeName;
                        if (!createdPath.Contains(carPath))
                        {
                            createdPath.Add(carPath);
                            GameCarLoaderItem loaderItem = new GameCarLoaderItem();
                            loaderItem.LODIndex = lodIndex;
                            loaderItem.LODGroupID = parentNodeName;
                            loaderItem.Path = carPath;
                            loaderItem.LoaderType = eGameCarLoaderType.Mesh;
                            loaderItem.AttachedTransform = attachedTrans;
                            loaderItems.Add(loaderItem);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                CAppLogPrint.logicAnomalyFormatToNet(ex, "LoadPrefab error!");
            }
        }
        return loaderItems;
    }
    // 加载成一个大的Mesh
    public virtual void LoadToCombinedMeshed()
    {
        List<GameCarLoaderItem> loaderItems = GetToCombinedMeshedDependices();
        foreach(var item in loaderItems)
        {
            // Items with no attached target node are skipped.
            if (null == item.AttachedTransform)
            {
                continue;
            }
            Mesh mesh = Resource.ResourceManager.LoadResource<Mesh>(item.Path, LoadedAssetType.AssetType_CarAsset);
            // Reuses an existing MeshFilter on the node or adds one, then assigns the loaded mesh
            // as its shared mesh.
            MeshFilter meshFilter = Utils.AddComponentIfNotExist<MeshFilter>(item.AttachedTransform.gameObject);
            meshFilter.sharedMesh = mesh;
            // No renderer is passed, so this LOD item gets no material. Its LOD id is the asset
            // path.
            this.AddOneLODItem(item.LODIndex, item.LODGroupID, item.Path, item.AttachedTransform, meshFilter,null,true);

            // After the loop, this holds the path of the last mesh loaded.
            strCarSoloMeshData = item.Path;
        }
    }

    // 释放所有的LOD资源
    public virtual void ReleaseLODItems()
    {
        foreach (GameLODItem item in LODItems)
        {
            // Release destroys each item's parent node, so instantiated prefabs are removed before
            // new ones are created.
            item.Release();
        }

        this.LODItems.Clear();

        // 只在模型替换时，才需要清块Mem
        Client.ClearMem = true;
        
    }

    public virtual void UpdateLODItems()
    {
        // A part that loads nothing only collects its existing children, and only while LODItems
        // is still empty.
        if (false == this.NeedLoadRes())
        {
            if (this.LODItems.Count == 0)
            {
                TraverseExistedLODs();
            }
            return;
        }
        // 释放上一次创建的LOD数据,一定要先释放;首先要保证Unity资源释放完毕
        ReleaseLODItems();

        if (eGameCarPartModeType.PrefabMode == this.CarPartModeType)
        {
            LoadPrefabs();
        }
        else if (eGameCarPartModeType.CombineMode == this.CarPartModeType)
        {
            // In combine mode, LoadPrefabs finds items only for wheels, because
            // GetPrefabDependices requires prefab mode or a wheel. Body subtypes from Surrounding
            // to Tail get loaded meshes instead.
            LoadPrefabs();
            if (this.CarPartSubType >= eGameCarPartSubType.Surrounding && this.CarPartSubType <= eGameCarPartSubType.Tail)
            {
                LoadToCombinedMeshed();
            }
        }
    }
    
    // 更新scale
    public virtual void UpdateScale()
    {
        if(false == this.NeedLoadRes())
        {
            return;
        }

        // Only wheels get LocalScale; ParentTransform.transform is ParentTransform itself.
        if(this.IsNeedSetScale())
        {
            this.ParentTransform.transform.localScale = this.LocalScale;
        }
    }
    
    // 载入图片资源(分了两层，第一层是查找图片路径，第二层是开始载入；这么做是为了更新而特地将一个功能分开)
    // static的意义: 不依赖实例的存在而运行
    public static Texture2D LoadCarTexure(string fullTexName)
    {
        return Resource.ResourceManager.LoadResource<Texture2D>(fullTexName,LoadedAssetType.AssetType_CarTexture);
    }
    public List<GameCarLoaderItem> GetTextureDependices()
    {
        List<GameCarLoaderItem> loaderItems = new List<GameCarLoaderItem>();
        if (false == IsEffectiveNode())
        {
            return loaderItems;
        }

        string baseTexPath = GetBaseTexturePath();
        string baseTex2dPath = baseTexPath;
        // E系刹车灯贴图存放在garage下的文件夹
		if (eGameCarPartSubType.Surrounding == CarPartSubType && eGameCarPartModeType.PrefabMode == CarPartModeType)
        {
            // Only the base path gets the suffix, and the mask still uses the plain path. For
            // example, base path P gives P_Garage for the base and P_Mask for the mask.
            baseTex2dPath = baseTexPath + "_Garage"; 
        }
        GameCarLoaderItem loader = new GameCarLoaderItem();
        loader.Path = baseTex2dPath;
        // The IDs "Base", "Mask" and "Normal" are matched by string in UpdateTexture, so the two
        // methods must use the same values.
        loader.ID = "Base";
        loader.LoaderType = eGameCarLoaderType.Texture2d;
        loaderItems.Add(loader);

        loader = new GameCarLoaderItem();
        loader.Path = baseTexPath + "_Mask"; ;
        loader.LoaderType = eGameCarLoaderType.Texture2d;
        loader.ID = "Mask";
        loaderItems.Add(loader);

        // esPorts、Lambo-S8、Lambo-R8车身shader需要法线，需要载入法线图
        if (this.CarPartSubType >= eGameCarPartSubType.Roof && this.CarPartSubType <= eGameCarPartSubType.RightBackDoor)
        {
            loader = new GameCarLoaderItem();
            loader.Path = baseTexPath + "_nm"; ;
            loader.LoaderType = eGameCarLoaderType.Texture2d;
            loader.ID = "Normal";
            loaderItems.Add(loader);
        }
        return loaderItems;
    }
    
    public virtual void UpdateTexture()
    {
        if(false == this.NeedLoadRes())
        {
            return;
        }

        // A texture with no loader item stays null and clears that slot on every material.
        Texture2D baseTex = null;
        Texture2D maskTex = null;
        Texture2D normalTex = null;
        List<GameCarLoaderItem> loaderItems = GetTextureDependices();
        foreach (var item in loaderItems)
        {
            if (item.ID == "Base")
            {
                // strBaseTexName, strMaskTexName and strNormalTexName record the paths loaded
                // last.
                baseTex = LoadCarTexure(item.Path);
                strBaseTexName = item.Path;
            }
            else if (item.ID == "Mask")
            {
                maskTex = LoadCarTexure(item.Path);
                strMaskTexName = item.Path;
            }
            else if (item.ID == "Normal")
            {
                normalTex = LoadCarTexure(item.Path);
                strNormalTexName = item.Path;
            }
        }

        // 更新材质的贴图
        foreach (GameLODItem lodItem in LODItems)
        {
            if (null == lodItem)
            {
                continue;
            }

            lodItem.SetTextures(baseTex, maskTex, normalTex);
        }
    }
    
    /// <summary>
    /// In prefab mode, glass takes the glass shader and the other body parts from Surrounding the
    /// body shader. Combine mode changes only glass and wheels.
    /// </summary>
    public virtual void UpdateShaders()
    {
        if(false == this.NeedSetMaterial())
        {
            return;
        }
        foreach (GameLODItem lodItem in LODItems)
        {
            if (null != lodItem)
            {
                if (eGameCarPartModeType.PrefabMode == this.CarPartModeType)
                {
                    // 玻璃有透明度，优先判断其shader
                    if (this.CarPartSubType == eGameCarPartSubType.Glass)
                    {
                        // Setting ShaderName swaps the shader on the item's existing material.
                        lodItem.ShaderName = CarDataConfig.CarGarageShadorForGlass();
                    }
                    else if (IsCarBodyPart())
                    {
                        // Glass also falls in IsCarBodyPart's range from Surrounding to Glass, so
                        // it has to be tested before this branch.
                        lodItem.ShaderName = CarDataConfig.CarGarageShaderForBody();
                    }
                    else if (IsWheel())
                    {
                        lodItem.ShaderName = CarDataConfig.CarGarageShaderForWheel();
                    }
                }
                else if (eGameCarPartModeType.CombineMode == this.CarPartModeType)
                {
                    // 玻璃有透明度，优先判断其shader
                    if (this.CarPartSubType == eGameCarPartSubType.Glass)
                    {
                        lodItem.ShaderName = CarDataConfig.CarGlassShader();
                    }
                    else if (this.IsWheel())
                    {
                        lodItem.ShaderName = CarDataConfig.CarWheelShader();
                    }
                }
            }
        }
    }
    
    public virtual void UpdateColor()
    {
        if(false == this.NeedSetMaterial())
        {
            return;
        }

        foreach (GameLODItem item in LODItems)
        {
            if (null == item)
            {
                continue;
            }
            if (eGameCarPartMainType.Body == this.CarPartMainType)
            {
                // Glass always uses the fixed "glass_default" key. Other body parts are painted
                // with BodyColorKey only in prefab mode, so combine-mode body parts get no colour
                // here.
                if (this.CarPartSubType == eGameCarPartSubType.Glass)
                {
                    item.DeserializeColorSetting("glass_default",this.CarPartModeType);
                }
                else if (eGameCarPartModeType.PrefabMode == this.CarPartModeType)
                {
                    item.DeserializeColorSetting(BodyColorKey,this.CarPartModeType);
                }
            }
            else if (eGameCarPartMainType.Wheel == this.CarPartMainType)
            {
                item.DeserializeColorSetting("rimcolor_normal", this.CarPartModeType);// 轮子颜色都一样，与选择哪个颜色无关
            }
        }
    }
     public List<GameCarLoaderItem> GetCubeMapDependices()
     {
         List<GameCarLoaderItem> loaderItems = new List<GameCarLoaderItem>();
         // An empty CubeMapTexName yields no item. Unlike the texture list, this does not check
         // IsEffectiveNode.
         if (!string.IsNullOrEmpty(CubeMapTexName))
         {
            GameCarLoaderItem loader = new GameCarLoaderItem();
            loader.Path = "CarData/Common/CubeMaps/" + this.CubeMapTexName;
            loader.ID = string.Empty;
            loader.LoaderType = eGameCarLoaderType.CubeMap;
            loaderItems.Add(loader);
         }
         return loaderItems;
     }
    public virtual void UpdateCubeMap()
    {
        if(false == this.NeedLoadRes())
        {
            return;
        }
        List<GameCarLoaderItem> loaderItems = GetCubeMapDependices();

        // 更新材质的CubeMap
        Texture cubeMap = null;
        if (loaderItems.Count > 0)
        {
            // Names containing "_cube" are loaded as cube-map assets, and others as car textures.
            if (loaderItems[0].Path.Contains("_cube"))
            {
                cubeMap = Resource.ResourceManager.LoadResource<Texture>(loaderItems[0].Path, LoadedAssetType.AssetType_Cubemap);
            }
            else
            {
                cubeMap = Resource.ResourceManager.LoadResource<Texture>(loaderItems[0].Path, LoadedAssetType.AssetType_CarTexture);
            }
        }

        foreach (GameLODItem lodItem in LODItems)
        {
            if(null == lodItem)
            {
                continue;
            }
            if (eGameCarPartModeType.PrefabMode == this.CarPartModeType)
            {
                // 有可能某台车身的贴图会没有贴图，但是实际上还是有cubemap的。只是最后没有显示，实际上数据并没有丢失；
                if (this.CarPartSubType >= eGameCarPartSubType.Surrounding && this.CarPartSubType <= eGameCarPartSubType.Tail ||
                    this.CarPartSubType >= eGameCarPartSubType.F_LWheel && this.CarPartSubType <= eGameCarPartSubType.B_RWheel)
                {
                    // Because && binds tighter than ||, this covers Surrounding to Tail plus the
                    // four wheels. Without a cube-map name, null is set and the slot is cleared.
                    lodItem.SetCubeMap("_Cube", cubeMap);
                }
            }
            else if (eGameCarPartModeType.CombineMode == this.CarPartModeType)
            {
                if (this.CarPartSubType >= eGameCarPartSubType.F_LWheel && this.CarPartSubType <= eGameCarPartSubType.B_RWheel)
                {
                    // Combine mode sets the map only on wheels, under the property name
                    // "reflectionMap" instead of "_Cube".
                    lodItem.SetCubeMap("reflectionMap", cubeMap);
                }
            }
        }
    }

    public bool ShouldUpdateDedal()
    {
        // True for Surrounding and MotorCover.
        return (this.CarPartSubType == eGameCarPartSubType.Surrounding || this.CarPartSubType == eGameCarPartSubType.MotorCover || this.CarPartSubType == eGameCarPartSubType.Surrounding);
    }
    public List<GameCarLoaderItem> GetDecalDependices()
    {
        List<GameCarLoaderItem> loaderItems = new List<GameCarLoaderItem>();
        if (ShouldUpdateDedal())
        {
            // A null Applique row for DecalID gives an empty path and therefore no item.
            string decalDedalPath = TableInit.Applique[this.DecalID] != null ? this.CarDataPath + "DecalSystem/" + TableInit.Applique[this.DecalID]._strTex2dName : string.Empty;
            if (!string.IsNullOrEmpty(decalDedalPath))
            {
                GameCarLoaderItem loader = new GameCarLoaderItem();
                loader.Path = decalDedalPath;
                loader.ID = string.Empty;
                loader.LoaderType = eGameCarLoaderType.Texture2d;
                loaderItems.Add(loader);
            }
        }
        return loaderItems;
    }
    public virtual void UpdateDecal()
    {
        if(false == this.NeedLoadRes())
        {
            return;
        }

        if (ShouldUpdateDedal())
        {
            List<GameCarLoaderItem> loaderItems = GetDecalDependices();
            Texture2D decalTex = null;
            if (loaderItems.Count > 0)
            {
                decalTex = Resource.ResourceManager.LoadResource<Texture2D>(loaderItems[0].Path, LoadedAssetType.AssetType_CarTexture);
            }

            foreach (GameLODItem lodItem in LODItems)
            {
                if (null == lodItem)
                {
                    continue;
                }

                // With no decal texture, null is set and the slot is cleared.
                lodItem.SetDecalTexture(decalTex);
            }
        }
    }

    public virtual void UpdatePart()
    {
        // The later steps act on LODItems, so UpdateLODItems must run first. UpdateShaders swaps
        // shaders on the materials that UpdateTexture then fills.
        UpdateLODItems();
        UpdateShaders();
        UpdateTexture();
        UpdateScale();
        UpdateColor();
        UpdateCubeMap();
        UpdateDecal();
    }
    

    #endregion

    #region AuxiliaryFuncs
    public virtual void ReadAlternateNodeName(List<string> fullTreeDataList)
    {
        // Cleared first, so a repeated call replaces the list rather than appending to it.
        ChildrenAlternateNodeName.Clear();
        if (!Utils.IsListNullOrEmpty(fullTreeDataList))
        {
            foreach (string nodeName in fullTreeDataList)
            {
                // Keeps the names that start with ParentGroupNodeName. With an empty group name
                // nothing is kept, so IsEffectiveNode returns false and the prefab, mesh and
                // texture lists come back empty.
                if (!string.IsNullOrEmpty(this.ParentGroupNodeName) && nodeName.StartsWith(this.ParentGroupNodeName))
                {
                    ChildrenAlternateNodeName.Add(nodeName);
                }
            }
        }
    }

    public virtual bool IsIncludeLODGroupID(string groupID)
    {
        foreach (GameLODItem lodItem in LODItems)
        {
            if (lodItem == null)
            {
                continue;
            }

            // Linear scan in which null entries are skipped.
            if (lodItem.LODGroupID == groupID)
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool IsIncludeLODID(string lodID)
    {
        foreach (GameLODItem lodItem in LODItems)
        {
            if(null == lodItem)
            {
                continue;
            }

            if(lodItem.LODID == lodID)
            {
                return true;
            }
        }
        return false;
    }

    public GameLODItem LODItemWithIndex(int index)
    {
        foreach(GameLODItem lodItem in LODItems)
        {
            if(null == lodItem)
            {
                continue;
            }

            // Returns the first item at that level, or null.
            if(lodItem.LODIndex == index)
            {
                return lodItem;
            }
        }

        return null;
    }

    public EEquipFacade_Slot ConvertSubTypeToSlotType()
    {
        switch (this.CarPartSubType)
        {
            case eGameCarPartSubType.Surrounding:
                return EEquipFacade_Slot.EFacadeSlot_BodyKit;
            case eGameCarPartSubType.Inlet:
                return EEquipFacade_Slot.EFacadeSlot_AirInlet;
            case eGameCarPartSubType.Tail:
                {
                    return EEquipFacade_Slot.EFacadeSlot_Empennage;
                }
            case eGameCarPartSubType.MotorCover:
                {
                    return EEquipFacade_Slot.EFacadeSlot_CarFrontPanel;
                }
            case eGameCarPartSubType.F_LWheel:
            case eGameCarPartSubType.F_RWheel:
            case eGameCarPartSubType.B_LWheel:
            case eGameCarPartSubType.B_RWheel:
                return EEquipFacade_Slot.EFacadeSlot_WheelHub;
            default:
                break;
        }
		// Any subtype without a matching slot returns EFacadeSlot_Max.
		return EEquipFacade_Slot.EFacadeSlot_Max;
    }
    
    #endregion


    #region Query

    /// <summary>
    /// 是否是本车型有效存在的node
    /// </summary>
    /// <returns>The target node effective.</returns>
    public bool IsEffectiveNode()
    {
        // Substring match: the part counts as present if any alternate node name contains its
        // model name.
        string strModelName = null != PartData ? PartData._strModel : StaticData._strModelName;
        foreach (string nodeName in this.ChildrenAlternateNodeName)
        {
            if (nodeName.Contains(strModelName))
            {

                return true;
            }
        }
        return false;
    }

    public string GetBaseTexturePath()
    {
        if (null != this.PartData)
        {
            // Load type 1 reads from the shared common texture folder, and any other value reads
            // from this car's own folder.
            if(this.PartData._iUVTexLoadType == 1)
            {
                return "CarData/Common/CarTextures/"+ this.PartData._strUVTexName;
            }
            else
            {
                return this.CarDataPath + "CarTexture/" + this.PartData._strUVTexName;
            }
        }

        // 该方法由三个调用函数：
        //(1)IsEffectiveNode->本质上是查询是否有这个模型文件
        //(2)GetTextureDependices用于a.检测textrue是否准备就绪；b.默认textureName存在，没有多查
        //除了IsEffectiveNode的本质过程以外，默认IsEffectiveNode和ChildrenAlternateNodeName都是合法的，
        //这么做可以减少iphone5的内存峰值大概5M
        //这里还需注意一个问题，有些模型可能是有数据的，但是却找不到资源。NetFacile: phone_antennas Model(X:1 C:1) can not be load or null, and return;
        string strBaseTexPath = this.CarDataPath + "CarTexture/" + this.StrHOMName + "_" + this.StaticData._strTexUVName;
        // For example, HOM name H and UV name U give CarDataPath + "CarTexture/H_U".
        return IsEffectiveNode() ? strBaseTexPath : string.Empty;
    }

    public bool IsNeedSetScale()
    {
        // Covers the same wheel range as IsWheel.
        if (this.CarPartSubType >= eGameCarPartSubType.F_LWheel && this.CarPartSubType <= eGameCarPartSubType.B_RWheel)
        {
            return true;
        }

        return false;
    }

    // 是否是轮毂
    public bool IsWheel()
    {
        if (this.CarPartSubType >= eGameCarPartSubType.F_LWheel && this.CarPartSubType <= eGameCarPartSubType.B_RWheel)
        {
            return true;
        }

        return false;
    }

    // 是否是车身（一共五个部位）
    public bool IsCarBodyPart()
    {
        if (this.CarPartSubType >= eGameCarPartSubType.Surrounding && this.CarPartSubType <= eGameCarPartSubType.Glass)
        {
            return true;
        }
        return false;
    }

    // 是否是可更换的车身部位
    public bool IsChangablePart()
    {
        // Like IsCarBodyPart, but Surrounding itself is excluded.
        if(this.CarPartSubType > eGameCarPartSubType.Surrounding && this.CarPartSubType <= eGameCarPartSubType.Glass)
        {
            return true;
        }
        return false;
    }
    public List<GameCarLoaderItem> GetAllDependices()
    {
        List<GameCarLoaderItem> resutLoaderItems = new List<GameCarLoaderItem>();
        resutLoaderItems.AddRange(GetPrefabDependices());
        if (eGameCarPartModeType.CombineMode == this.CarPartModeType)
        {
            // Mesh dependencies count only in combine mode, matching UpdateLODItems. Items come in
            // the order prefab, mesh, texture, cube map, decal.
            resutLoaderItems.AddRange(GetToCombinedMeshedDependices());
        }
        resutLoaderItems.AddRange(GetTextureDependices());
        resutLoaderItems.AddRange(GetCubeMapDependices());
        resutLoaderItems.AddRange(GetDecalDependices());
        return resutLoaderItems;
    }
    #endregion

    #region IDisposable Support
    private bool disposedValue = false;
    protected virtual void Dispose(bool disposing)
    {
        // disposedValue makes repeated calls do nothing. Disposing the LOD items destroys the
        // materials they created, which the finalizer path skips.
        if (!disposedValue)
        {
            if (disposing)
            {
                Utils.DisposeList(this.LODItems);
            }
            this.PartData = null;
            this.StaticData = null;
            this.ParentTransform = null;
            if(null != this.ChildrenAlternateNodeName)
            {
                this.ChildrenAlternateNodeName.Clear();
            }

            this.mWheelMaterial = null;
            disposedValue = true;
        }
    }

     ~GameCarPartItem() {
       // 不要更改此代码。    请在以上 Dispose (bool disposing) 中输入清理代码。
       Dispose(false);
     }

    // 添加此代码以正确实现可处置模式。
    public void Dispose()
    {
        // 不要更改此代码。     请在以上 Dispose(bool disposing) 中输入清理代码。
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    #endregion
}
