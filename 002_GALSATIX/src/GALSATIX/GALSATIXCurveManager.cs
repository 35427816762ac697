/*
 * Loads a prefab of named curves and instantiates it under the manager, so code can sample the
 * rotation-response curve by time. In its Awake, the group builds a key-to-curve dictionary from
 * its serialized list. The manager's Awake sets the static Instance and loads the group. Sampling
 * returns 0 until the group exists and holds the key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GALSATIX
{
    public class GALSATIXCurveGroup : GALSATIXBaseItem
    {
        public List<GALSATIXCurveItem> CurveItems = new List<GALSATIXCurveItem>();
        public Dictionary<string, AnimationCurve> CurveDic = new Dictionary<string, AnimationCurve>();

        /// <summary>
        /// Skips null entries and empty ids; for duplicate ids the first entry in the list wins.
        /// </summary>
        override protected void Awake()
        {
            base.Awake();       
            foreach (var item in CurveItems)
            {
                if ((null == item) || string.IsNullOrEmpty(item.CurveID))
                {
                    continue;
                }
                if (!CurveDic.ContainsKey(item.CurveID))
                {
                    CurveDic.Add(item.CurveID, item.Curve);
                }
            }
        }
    }

    public class GALSATIXCurveManager : GALSATIXBaseItem
    {
        /// <summary>
        /// Points at whichever manager ran Awake last.
        /// </summary>
        public static GALSATIXCurveManager Instance = null;
        private const string InGamingCurveGroupName = "GamingCurveGroup";
        private const string RotationResponseCurveName = "RotationResponseCurve";
        public GALSATIXCurveGroup InGamingCurveGroup;

        override protected void Awake()
        {
            base.Awake();

            Instance = this;

            GameObject go = Resource.ResourceManager.LoadResource<GameObject>(InGamingCurveGroupName, LoadedAssetType.AssetType_Other);

            if (null != go)
            {
                GameObject curveGroupGo = Utils.InstantiateGameObjectToParentNode(go, transform);
                curveGroupGo.name = InGamingCurveGroupName;
                InGamingCurveGroup = curveGroupGo.GetComponent<GALSATIXCurveGroup>();
            }
        }

        /// <summary>
        /// A missing group or curve also returns 0, which cannot be told apart from a curve that
        /// really evaluates to 0.
        /// </summary>
        public float SampleForRoatationResponseCurve(float sampleTime)
        {
            if ((null == InGamingCurveGroup) || !InGamingCurveGroup.CurveDic.ContainsKey(RotationResponseCurveName))
            {
                return 0f;
            }

            return InGamingCurveGroup.CurveDic[RotationResponseCurveName].Evaluate(sampleTime);
        }
    }
}
