/// <summary>
/// Kinds of assets ResourceManager loads. The _Begin/_End members bound the groups that share a
/// bundle folder (ui, cardata with config, scenes with scenepart, other, picture); a type
/// belongs to the group whose range holds it.
/// </summary>
public enum LoadedAssetType
{
    AssetType_Unknow = 0,

    AssetType_UI_Begin,
    AssetType_PublicUI,
    AssetType_SceneUI,
    AssetType_UILoading,
    AssetType_UIAtlas,
    AssetType_UILoadingTexture,
    AssetType_UITextureOther,
    AssetType_UITextureTask,
    AssetType_UIFx,
    AssetType_CharacterTexture,
    AssetType_Font,
    AssetType_UI_End,

    AssetType_Car_Begin,
    AssetType_CarFX,
    AssetType_CommonCar,
    AssetType_CarCamPath,
    AseetType_CommonCarShadow,
    AssetType_UtilityCarShadow,
    AssetType_CommonCarFxTrail,
    AssetType_CarMegaAtlas,
    AssetType_CarAsset,
    AssetType_CarAnimator_Con,
    AssetType_CarAnimation,
    AssetType_Cubemap,
    AssetType_CarText,
    AssetType_CarTexture,
    AssetType_TextureMerge,
    AssetType_AtlasMaterial,
    AssetType_ConfigText,
    AssetType_Car_End,

    AssetType_Scene_Begin,
    AssetType_Scene,
    AssetType_Scene_Part_Begin,
    AssetType_DynamicLoad,
    AssetType_LoadScenePart,
    AssetType_ScenePartFX_T,
    AssetType_ScenePartFX_Tga,
    AssetType_Scene_Part_End,
    AssetType_Scene_End,

    AssetType_Other_Begin,
    AssetType_Other,
    AssetType_CamPath,
    AssetType_PhysicsMaterial,
    AssetType_Other_End,

    AssetType_Picture_Begin,
    AssetType_Picture_Picture,
    AssetType_LoadPicture,
    AssetType_Picture_End,
}
