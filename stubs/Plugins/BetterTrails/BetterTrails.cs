// Stand-in for PigeonCoopToolkit's Better Trails: a trail keeps its data (the material); nothing
// is drawn.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    [System.Serializable]
    public class PCTrailRendererData
    {
        public Material TrailMaterial;
    }

    public class Trail : MonoBehaviour
    {
        public PCTrailRendererData TrailData = new PCTrailRendererData();
    }
}
