/*
 * Central table of fixed names for car assets: shader names, material property names, resource
 * folder paths, file suffixes and scene node paths used to find parts of a car prefab and to build
 * texture names. The shader accessors pick between garage variants, which end in _cube, and
 * in-game variants, which end in _rfx. GetTexturesDic turns one base texture name into the main,
 * mask and normal-map names, keyed by their shader property. Everything here is constant except
 * the public static arrays and nCarRenderLevel, which any caller can reassign.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CarDataConfig
{
    private const string _CarBodyShader = "PuppetsShader/car/carMainBody_decal";
    private const string _CarGlassShader = "PuppetsShader/UNLIT/carglass";
    private const string _CarWheelShader = "PuppetsShader/car/carNM";

//以下模型节点名和贴图节点名不可修改，因为组装贴图名字是根据节点名拼装数据表而成
	//贴图参数名
    public const string MainTexName = "_MainTex";
    public const string MaskTexName = "_MasksTex";
    public const string NormalMapTexName = "_NormapTex";
    public const string DecalTexName = "_DecalTex";
    
    //车身碰撞盒
	public const string CarSimpleModelCollliderName = "MeshCollider";

    public const string CarDataRootPath = "CarData/";
    public const string CarTreeTxtDataName = "TreeData";
    
    //模型LOD后缀名
    public const string LOD_0_Key = "_LOD0";
    
    //当前材质颜色属性名
    public const string GlassColorKey = "glass_default";
    public const string WheelColorKey = "rimcolor_normal";
    
    //立方图路径
    public const string CarCubeMapRootPath = "CarData/Common/CubeMaps/";

    //立方图属性名
    public const string CubeMapName = "_Cube";
    //regarage的反射贴图属性名
    public const string reflectionMapName = "reflectionMap";

    

    //车身表情贴图
    public const string CarDecalTextureRootPath = "DecalSystem/";
    //车身大贴图
    public const string CarSepratedTexPath = "CarTexture/";
    //附加元素位置
    public const string AppendNodesPath = "AppendNodes/";
    //车身公共贴图
    public const string CarPublicTexPath = "CarData/Common/CarTextures/";
    /// <summary>
    /// Appended to a base texture name by GetTexturesDic to get the mask texture; NormalSuffix does
    /// the same for the normal map.
    /// </summary>
    public const string MaskSuffix = "_Mask";
    public const string NormalSuffix = "_nm";

    public const string CarDataGarageSuffix = "_Garage";
    public const string CarDataInGameSuffix = "_InGame";

    public const string CombinedPrefix = "cb_body_lod";

    public const string CarBodyNodeName = "CarBody";
    public const string CarCenterNodeName = "AnchorCenter";

    //耀光反射立方纹理属性名
    public const string CubeMapNameInGarage = "Garage_cube";
    /// <summary>
    /// Also returned by CarGarageShaderForBody, so the garage body shader is the _cube variant of
    /// the decal body shader.
    /// </summary>
    public const string CarBodyShaderName = "PuppetsShader/car/carMainBody_decal_cube";
    //贴图打包尺寸
    public const int TexturePackerWidth = 1024;
    public const int TexturePackerHeight = 1024;

    //脏车贴图属性名
    public const string StrCarDirtyMap = "car_dirt_dust";

    //车身mesh combine
    public const string CarMeshCombineName = "MeshCollider";

    public const string CarAnimationPath = "CarData/Common/Animation/";
    public const string CarAnimatorPath = "CarData/Common/Animator/";

//在场景统一的属性节点名字：
    //车身control
    public const string CarCommonCtrlName = "Common_controller";

    //大灯
    public const string GlowLightNodeName = "GlowLight";
    //flare节点
    public const string FlareNodeName = "FlareSetup";

    //阴影节点
    public const string ShadowNodeName = "Shadow";

    //后视镜面
    public const string ReflectionGlassNodeName = "CarBody/Car_Rearview_Group/Car_Rearview_000";

    //刹车碟
    public const string FL_BrakeDiskNodeName = "CarWheelGroup/F_L/Brake_Disk/Static_Car_Brake_Disk_LOD0";
    public const string FR_BrakeDiskNodeName = "CarWheelGroup/F_R/Brake_Disk/Static_Car_Brake_Disk_LOD0";
    public const string BL_BrakeDiskNodeName = "CarWheelGroup/B_L/Brake_Disk/Static_Car_Brake_Disk_LOD0";
    public const string BR_BrakeDiskNodeName = "CarWheelGroup/B_R/Brake_Disk/Static_Car_Brake_Disk_LOD0";
    //名次面板
    public const string RankPanelNodeName = "RankPanel";
    //表情贴图anchorpoint
    public const string DecalAnchorPointNodeName = "DecalAnchorPoint";
    //引导椎标anchorpoint
    public const string VirtualPlaneAnchorPointNodeName = "VirtualPlanePoint";
    //挂载点
    public const string HangPointNodeName = "HangPoint";
    //mesh trigger
    public const string TriggerGroupNodeName = "TriggerGroup";

    //阴影材质。
    public const string ShadowShaderName = "PuppetsShader/shadowobject";

    /// <summary>
    /// This and the next two garage accessors return the _cube shader variants, while the in-game
    /// accessors further down return the _rfx variants.
    /// </summary>
    public static string CarGarageShaderForBody()
    {
        return CarBodyShaderName;
    }

    public static string CarGarageShaderForWheel()
    {
        return "PuppetsShader/car/carNM_cube";
    }

    public static string CarGarageShadorForGlass()
    {
        return "PuppetsShader/UNLIT/carglass_cube";
    }

    public static string CarGlassShader()
    {
        return "PuppetsShader/UNLIT/carglass_rfx";
    }

    public static string CarBodyShader()
    {
        return "PuppetsShader/car/carMainBody_decal_rfx";
    }

    public static string CarWheelShader()
    {
        return "PuppetsShader/car/carNM_rfx";
    }

    public static string CarShadowShader()
    {
        return ShadowShaderName;
    }

    /// <summary>
    /// Builds a new dictionary on each call, mapping shader texture property to texture name:
    /// baseTex "car01" gives _MainTex to car01, _MasksTex to car01_Mask and _NormapTex to car01_nm.
    /// No decal entry is added, and the three keys are fixed, so Add never meets a duplicate.
    /// </summary>
    public static Dictionary<string, string> GetTexturesDic(string baseTex)
    {
        Dictionary<string, string> _dicToReturn = new Dictionary<string, string>();
        _dicToReturn.Add(MainTexName, baseTex);
        _dicToReturn.Add(MaskTexName, baseTex + MaskSuffix);
        _dicToReturn.Add(NormalMapTexName, baseTex + NormalSuffix);

        return _dicToReturn;
    }

    /// <summary>
    /// Fifteen parent node paths: seven CarBody groups, then the four Wheel nodes and the four
    /// Brake_Disk nodes, each set in F_L, F_R, B_L, B_R order.
    /// </summary>
    public static string[] PartParentNodeNameArray = new string[] {"CarBody/Car_Body_Group", "CarBody/Car_Surrounding_Group", "CarBody/Car_Inlet_Group", "CarBody/Car_Tail_Group", "CarBody/Car_Motor_Cover_Group", "CarBody/Car_Glass_Group", "CarBody/Car_Rearview_Group", "CarWheelGroup/F_L/Wheel", "CarWheelGroup/F_R/Wheel", "CarWheelGroup/B_L/Wheel", "CarWheelGroup/B_R/Wheel", "CarWheelGroup/F_L/Brake_Disk", "CarWheelGroup/F_R/Brake_Disk", "CarWheelGroup/B_L/Brake_Disk", "CarWheelGroup/B_R/Brake_Disk", };

    /// <summary>
    /// Equal to the first path segment of the body and wheel entries in PartParentNodeNameArray.
    /// </summary>
    public static string CarBodyStartString = "CarBody";
    public static string CarWheelStartString = "CarWheelGroup";

//按逆时针4个轮子后需要调整角度的，强制规定命名为Right的需要额外调整
    public static string CarFrontLeftString = "F_L";
    public static string CarFrontRightString = "F_R";
    public static string CarBackLeftString = "B_L";
    public static string CarBackRightString = "B_R";

//车轮按左前，右前，左后，右后的顺序摆放
    public static string [] CarWheelPositionKey = new string[]
    {CarFrontLeftString, CarFrontRightString, CarBackLeftString, CarBackRightString,};

    public static string[] CommonCarShadowMaterials = new string[]
    {
        "gtr_Shadow", "mini_cooper_shadow", "mustang_shadow", "veneno_shadow"
    };

    public static string[] UtilityCarShadowMaterials = new string[]
    {
        "fir_Shadow", "sec_Shadow", "thr_Shadow"
    };

    /// <summary>
    /// Eight entries: three top-level node names followed by five slash-separated paths, the
    /// rear-view glass and the four LOD0 brake disks.
    /// </summary>
    public static string[] AppendNodesUsedInGarage = new string[]
    {
        GlowLightNodeName, FlareNodeName, ShadowNodeName, ReflectionGlassNodeName, 
        FL_BrakeDiskNodeName, FR_BrakeDiskNodeName, BL_BrakeDiskNodeName, BR_BrakeDiskNodeName
    };

    /// <summary>
    /// Mutable shared setting that starts at 1; unlike the constants above, any code can change it
    /// at run time.
    /// </summary>
    public static int nCarRenderLevel = 1;
}
