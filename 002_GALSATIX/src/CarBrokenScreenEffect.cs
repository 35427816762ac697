/*
 * Camera image effect that passes each rendered frame through a material built from the
 * "Hidden/carglassbroken" shader. The shader takes a tint color, a tint amount, a UV distortion
 * and a broken-glass texture. OnEnable looks up the shader and builds the material once.
 * OnRenderImage blits through it and refreshes only the distortion value. OnDisable destroys the
 * material, so the next enable builds a new one.
 */
using UnityEngine;

#pragma warning disable 1591

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("Puppets Screen Effects/Car Broken ScreenEffect")]
public class CarBrokenScreenEffect : MonoBehaviour
{
    Shader Shader_Item;
    Material Material_BrokenScreenEffect;
    public Texture2D BrokenGlassTexture;
    public Color tintColor;
    /// <summary>
    /// Sent to the shader as "tintAmount", not under its own name.
    /// </summary>
    public float threshold = 1f;
    /// <summary>
    /// Only this value is pushed again on every rendered frame, so runtime changes show at once.
    /// Tint color, threshold and texture reach the material only when OnEnable builds it.
    /// </summary>
    [Range(-2f, 2f)]
    public float uvDistortion = 1f;

    void Start()
    {
        // On hardware without image-effect support the component turns itself off, so
        // OnRenderImage is no longer called.
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }
    }

    void OnEnable()
    {
        if (Shader_Item == null)
        {
            Shader_Item = Shader.Find("Hidden/carglassbroken");
            if (Shader_Item == null)
            {
                CAppLogPrint.ErrorFormat("#ERROR# Hidden/carglassbroken Shader not found");
            }
        }

        if (Material_BrokenScreenEffect == null)
        {
            Material_BrokenScreenEffect = new Material(Shader_Item);
            // HideAndDontSave keeps the runtime material out of the hierarchy and out of saved
            // scenes, so it has to be destroyed by hand in OnDisable.
            Material_BrokenScreenEffect.hideFlags = HideFlags.HideAndDontSave;
            Material_BrokenScreenEffect.SetColor("tintColor", tintColor);
            Material_BrokenScreenEffect.SetFloat("tintAmount", threshold);
            Material_BrokenScreenEffect.SetFloat("uvDistortion", uvDistortion);
            Material_BrokenScreenEffect.SetTexture("_BrokenTex", BrokenGlassTexture);
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (Shader_Item != null)
        {
            Material_BrokenScreenEffect.SetFloat("uvDistortion", this.uvDistortion);
            Graphics.Blit(source, destination, Material_BrokenScreenEffect);
        }
        else
        {
            CAppLogPrint.ErrorFormat("#ERROR# Hidden/carglassbroken Shader not found");
        }
    }

    void OnDisable()
    {
        if (Material_BrokenScreenEffect)
        {
            // Unity's overloaded == reports a destroyed object as null, so the next OnEnable
            // rebuilds the material with the current inspector values.
            DestroyImmediate(Material_BrokenScreenEffect);
        }
    }
}
#pragma warning restore 1591
