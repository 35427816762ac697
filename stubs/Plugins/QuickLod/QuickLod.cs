// Stand-in for the QuickLod asset's manager, LOD objects and observer base: each LodObject
// measures its distance to the main camera every frame, picks its level from its distances
// (scaled by the manager's LodDistanceMultiplier) and raises its change events; observers listen
// to the LodObject of their own object or a parent.
using System;
using UnityEngine;

namespace QuickLod
{
    public class LodManagerBase : MonoBehaviour
    {
        public static LodManagerBase Instance { get; private set; }

        public float LodDistanceMultiplier = 1f;

        protected virtual void Awake()
        {
            Instance = this;
        }

        protected virtual void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }

    public class LodManagerCubic : LodManagerBase
    {
        public bool bExecLimitUpdate;
    }

    public class LodObject : MonoBehaviour
    {
        /// <summary>
        /// Upper distance of each level; beyond the last one the level is -1 (hidden).
        /// </summary>
        public float[] lodDistances = new float[] { 50f };

        public int CurrentLodLevel { get; private set; }
        public float AbsoluteDistance { get; private set; }
        public float RelativeDistance { get; private set; }

        public event EventHandler LodLevelChanged;
        public event EventHandler AbsoluteDistanceChanged;
        public event EventHandler RelativeDistanceChanged;

        void Update()
        {
            Camera viewer = Camera.main;
            if (viewer == null)
            {
                return;
            }
            float multiplier = LodManagerBase.Instance != null ? LodManagerBase.Instance.LodDistanceMultiplier : 1f;
            float absolute = Vector3.Distance(viewer.transform.position, transform.position);
            float relative = multiplier > 0 ? absolute / multiplier : absolute;
            int level = -1;
            for (int i = 0; i < lodDistances.Length; i++)
            {
                if (relative <= lodDistances[i])
                {
                    level = i;
                    break;
                }
            }
            bool absoluteChanged = absolute != AbsoluteDistance;
            bool relativeChanged = relative != RelativeDistance;
            bool levelChanged = level != CurrentLodLevel;
            AbsoluteDistance = absolute;
            RelativeDistance = relative;
            CurrentLodLevel = level;
            if (absoluteChanged && AbsoluteDistanceChanged != null)
            {
                AbsoluteDistanceChanged(this, EventArgs.Empty);
            }
            if (relativeChanged && RelativeDistanceChanged != null)
            {
                RelativeDistanceChanged(this, EventArgs.Empty);
            }
            if (levelChanged && LodLevelChanged != null)
            {
                LodLevelChanged(this, EventArgs.Empty);
            }
        }
    }
}

namespace QuickLod.Observers
{
    public abstract class LodObserverBase : MonoBehaviour
    {
        public bool ObserveLevelChange { get; set; }
        public bool ObserveAbsoluteDistance { get; set; }
        public bool ObserveRelativeDistance { get; set; }

        public LodObject ObservedLodObject { get; private set; }

        protected virtual void OnEnable()
        {
            ObservedLodObject = GetComponentInParent<LodObject>();
            if (ObservedLodObject != null)
            {
                ObservedLodObject.LodLevelChanged += LevelChanged;
                ObservedLodObject.AbsoluteDistanceChanged += AbsoluteChanged;
                ObservedLodObject.RelativeDistanceChanged += RelativeChanged;
            }
        }

        protected virtual void OnDisable()
        {
            if (ObservedLodObject != null)
            {
                ObservedLodObject.LodLevelChanged -= LevelChanged;
                ObservedLodObject.AbsoluteDistanceChanged -= AbsoluteChanged;
                ObservedLodObject.RelativeDistanceChanged -= RelativeChanged;
            }
        }

        // Each change reaches its handler only while that kind is observed.
        private void LevelChanged(object sender, EventArgs e)
        {
            if (ObserveLevelChange)
            {
                OnLodLevelChanged(sender, e);
            }
        }

        private void AbsoluteChanged(object sender, EventArgs e)
        {
            if (ObserveAbsoluteDistance)
            {
                OnAbsoluteDistanceChanged(sender, e);
            }
        }

        private void RelativeChanged(object sender, EventArgs e)
        {
            if (ObserveRelativeDistance)
            {
                OnRelativeDistanceChanged(sender, e);
            }
        }

        protected virtual void OnLodLevelChanged(object sender, EventArgs e)
        {
        }

        protected virtual void OnAbsoluteDistanceChanged(object sender, EventArgs e)
        {
        }

        protected virtual void OnRelativeDistanceChanged(object sender, EventArgs e)
        {
        }
    }
}
