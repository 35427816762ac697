// Stand-in for the Unique Shadows image effect (a shadow map per focus target): keeps its foci,
// masks and cameras; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UniqueShadow : MonoBehaviour
{
    [System.Serializable]
    public class FocusSetup
    {
        public bool autoFocus;
        public float autoFocusRadiusBias;
        public Transform target;
        public Vector3 offset;
        public float radius = 1f;
        public float depthBias;
        public float sceneCaptureDistance;
        public MeshRenderer shadowMeshRender;
    }

    public bool useSceneCapture;
    public LayerMask inclusionMask;
    public Camera m_fpsGameCamera;
    public List<FocusSetup> shadowFoci = new List<FocusSetup>();

    private Camera m_camera;
    private int m_focus;

    /// <summary>
    /// The camera that renders the shadow map, a hidden child made on first use.
    /// </summary>
    public Camera m_shadowCamera
    {
        get
        {
            if (m_camera == null)
            {
                GameObject go = new GameObject("UniqueShadowCamera");
                go.transform.parent = transform;
                m_camera = go.AddComponent<Camera>();
                m_camera.enabled = false;
            }
            return m_camera;
        }
    }

    /// <summary>
    /// Picks the focus (an index in shadowFoci) that the shadow map follows.
    /// </summary>
    public void SetFocus(int index)
    {
        m_focus = index;
    }
}

/// <summary>
/// Stand-in for Unique Shadows' marker of the light that casts the shadows.
/// </summary>
public class UniqueShadowSun : MonoBehaviour
{
}
