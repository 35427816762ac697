// Stand-in for LostPolygon's Swift Shadows (planar blob shadows): the shadows keep their size,
// material and sprite and register with the manager; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace LostPolygon.SwiftShadows
{
    public class SwiftShadow : MonoBehaviour
    {
        public float ShadowSize = 1f;
        public Material Material;
        public Sprite Sprite;

        void OnEnable()
        {
            RegisterShadow();
        }

        void OnDisable()
        {
            UnregisterShadow();
        }

        public void RegisterShadow()
        {
            ShadowManager.Instance.Register(this);
        }

        public void UnregisterShadow()
        {
            if (ShadowManager.s_instance != null)
            {
                ShadowManager.s_instance.m_shadows.Remove(this);
            }
        }
    }

    /// <summary>
    /// Keeps the registered shadows; made on first use, as the asset does.
    /// </summary>
    public class ShadowManager : MonoBehaviour
    {
        internal static ShadowManager s_instance;
        internal readonly List<SwiftShadow> m_shadows = new List<SwiftShadow>();

        public static ShadowManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new GameObject("_ShadowManager").AddComponent<ShadowManager>();
                }
                return s_instance;
            }
        }

        internal void Register(SwiftShadow shadow)
        {
            if (!m_shadows.Contains(shadow))
            {
                m_shadows.Add(shadow);
            }
        }

        /// <summary>
        /// Hooks the shadows to the cameras' render events on the device; there is no rendering here.
        /// </summary>
        public void UpdateCameraEvents()
        {
        }

        public void Clear()
        {
            m_shadows.Clear();
        }
    }
}
