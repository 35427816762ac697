// Stand-in for the Amplify Color grading effect: the effect, its volumes and trigger proxy keep
// their LUTs, blend and bloom values and the volumes entered; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace AmplifyColor
{
    public enum Quality
    {
        Mobile,
        Standard,
    }
}

public class AmplifyColorBase : MonoBehaviour
{
    public AmplifyColor.Quality QualityLevel = AmplifyColor.Quality.Standard;
    public float BlendAmount;
    public Texture LutTexture;
    public Texture LutBlendTexture;
    public Texture lutBlendbBroken;
    public bool UseVolumes;
    public LayerMask VolumeCollisionMask = ~0;
    public bool UseDefaultLut;
    public bool UseDarkBloom;
    public bool UseBloom;
    public float BloomIntensity;
    public float BloomScale;
    public float HVScale;
    public float bokehFalloff;
    public Texture bokehTexture;
    public Vector4 LightDir;

    private readonly List<AmplifyColorVolumeBase> m_volumes = new List<AmplifyColorVolumeBase>();

    public void EnterVolume(AmplifyColorVolumeBase volume)
    {
        if (!m_volumes.Contains(volume))
        {
            m_volumes.Insert(0, volume);
        }
    }

    public void ExitVolume(AmplifyColorVolumeBase volume)
    {
        m_volumes.Remove(volume);
    }
}

public class AmplifyColorEffect : AmplifyColorBase
{
}

public class AmplifyColorVolumeBase : MonoBehaviour
{
    public Texture LutTexture;
}

/// <summary>
/// The collider-carrying object that enters the volumes on behalf of its effect.
/// </summary>
public class AmplifyColorTriggerProxy : MonoBehaviour
{
    public AmplifyColorBase OwnerEffect;
}
