/*
 * Adds and configures effect components on its GameObject from the dynamicSpecialEffect table row
 * at id. Load returns early when the quality setting turns effects off or a load has already
 * completed. Each effect (motion blur, Amplify Color, broken glass) is added only when its row
 * names a script, and each texture is loaded from the row's directory only when its column is set.
 * Clear removes these components and Renderdp, and resets the flag so Load can run again.
 */
using System.IO;
using UnityEngine;

public class DynamicSpecialEffectLoader : MonoBehaviour
{
    public bool loadAtAwake;
    [SerializeField]
    private bool _loaded;

    public bool loaded {
        get {
            return _loaded;
        }
    }

    public int id = -1;

    private void Awake()
    {
        if (loadAtAwake) {
            Load();
        }
    }

    public void Load()
    {
        // The quality check comes before the loaded check, so with effects off Load returns
        // without setting _loaded.
        if (!QualityManager.OpenSpecialEffect()) {
            return;
        }
        if (loaded) {
            return;
        }

        var item = TableInit.dynamicSpecialEffect[id];
        // A missing row leaves _loaded false, so a later Load call tries again.
        if (item == null) {
            CAppLogPrint.ErrorFormat("Load dynamic special effect error id = {0}", id);
            return;
        }

        var dir = item.TexDirctory;
        //Loadblur
        if (!string.IsNullOrEmpty(item.BlurScriptName))
        {
            var blur = Utils.AddComponentIfNotExist<CarMotionBlur>(gameObject);
            if (!string.IsNullOrEmpty(item.BlurDirtinessTex)) {
                blur.DirtinessTexture = Resource.ResourceManager.LoadResource<Texture2D>(Path.Combine(dir, item.BlurDirtinessTex), LoadedAssetType.AssetType_ScenePartFX_Tga);
            }
            blur.factor = item.BlurFactor;
            blur.nitroFactor = item.BlurNitroFactor;
        }

        //AmplifyColorEffect
        if (!string.IsNullOrEmpty(item.AmplifyColorScriptName))
        {
            var amp = Utils.AddComponentIfNotExist<AmplifyColorEffect>(gameObject);
            amp.QualityLevel = (AmplifyColor.Quality)item.AmplifyColorQualityLev;
            amp.BlendAmount = item.AmplifyColorBlendAmount;
            // iPhone players take the iOS LUT column; every other platform, the editor included,
            // takes the Android column.
            var lutTexStr = Application.platform == RuntimePlatform.IPhonePlayer ? item.AmplifyColorLutTexiOS : item.AmplifyColorLutTexAndroid;
            if (!string.IsNullOrEmpty(lutTexStr)) {
                amp.LutTexture = Resource.ResourceManager.LoadResource<Texture>(Path.Combine(dir, lutTexStr), LoadedAssetType.AssetType_ScenePartFX_T);
            }
            if (!string.IsNullOrEmpty(item.AmplifyColorLutBlendTex)) {
                amp.LutBlendTexture = Resource.ResourceManager.LoadResource<Texture>(Path.Combine(dir, item.AmplifyColorLutBlendTex), LoadedAssetType.AssetType_ScenePartFX_T);
            }
            if (!string.IsNullOrEmpty(item.AmplifyColorLutBlendBrokenTex)) {
                amp.lutBlendbBroken = Resource.ResourceManager.LoadResource<Texture>(Path.Combine(dir, item.AmplifyColorLutBlendBrokenTex), LoadedAssetType.AssetType_ScenePartFX_T);
            }
            amp.UseVolumes = item.AmplifyColorUseVolumes;
            amp.UseDefaultLut = item.AmplifyColorUseDefaultLut;
            amp.UseDarkBloom = item.AmplifyColorUseDarkBloom;
            amp.UseBloom = item.AmplifyColorUseBloom;
            amp.BloomIntensity = item.AmplifyColorBloomIntensity;
            amp.HVScale = item.AmplifyColorHVScale;

            amp.bokehFalloff = item.AmplifyColorBokenFallof;
            if (!string.IsNullOrEmpty(item.AmplifyColorBokenTex)) {
                amp.bokehTexture = Resource.ResourceManager.LoadResource<Texture>(Path.Combine(dir,item.AmplifyColorBokenTex), LoadedAssetType.AssetType_ScenePartFX_Tga);
            }
        }

        //Glass broken
        if (!string.IsNullOrEmpty(item.BrokenGlassScriptName)) {
            var glass = Utils.AddComponentIfNotExist<CarBrokenScreenEffect>(gameObject);

            if (!string.IsNullOrEmpty(item.BrokenGlassTex)) {
                glass.BrokenGlassTexture = Resource.ResourceManager.LoadResource<Texture2D>(Path.Combine(dir,item.BrokenGlassTex), LoadedAssetType.AssetType_ScenePartFX_Tga);
            }
            glass.threshold = item.BrokenGlassThreshold;
            glass.uvDistortion = item.BrokenGlassUVDistortion;
        }

        // Real-time reflection rendering is added only in game, with a mask holding just the
        // carreflect layer's bit; layer 9, for example, gives 1 << 9 = 512.
        if (Singleton<SceneManager>.Instance.InGame) {
            var render = Utils.AddComponentIfNotExist<Renderdp>(gameObject);
            render.m_ReflectLayers = (1 << LayerMask.NameToLayer("carreflect"));
            render.bUseRealTime = true;
        }

        // Set even when the row enables no effect, so Load does nothing more until Clear is
        // called.
        _loaded = true;
    }

    public void Clear()
    {
        Utils.ClearComponent<CarMotionBlur>(gameObject);
        Utils.ClearComponent<AmplifyColorEffect>(gameObject);
        Utils.ClearComponent<CarBrokenScreenEffect>(gameObject);
        //remove renderdp;
        Utils.ClearComponent<Renderdp>(gameObject);
        _loaded = false;
    }
}
