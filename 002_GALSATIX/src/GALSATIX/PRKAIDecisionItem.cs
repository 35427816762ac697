/*
 * A mutable record of one AI decision, holding the target object, the decision type, an earning
 * value, a target speed and lane, and a forced-overtake flag. Reset restores the type, the value,
 * the lane marker and the flag, but leaves the target references and TargetSpeed unchanged.
 */
using UnityEngine;

namespace GALSATIX
{
    public class PRKAIDecisionItem
    {
        public eRadarDetectedObjectType DecisionObjectType;
        public GameObject TargetGameObject;
        public GALSATIXDetectableObject DecisionDetableObject;

        public float EarningValue;
        public eAIDecisionType DecisionType;
        public float TargetSpeed;
        /// <summary>
        /// -10001 marks no lane chosen, one below the -10000 that characters without a lane report.
        /// </summary>
        public float TargetRoadLaneIndex = -10001f;
        public bool ForceOverTake = false;
        public void Reset()
        {
            DecisionObjectType = eRadarDetectedObjectType.Unknown;
            EarningValue = 0.0f;
            DecisionType = eAIDecisionType.Unknown;
            TargetRoadLaneIndex = -10001f;
            ForceOverTake = false;
        }
    }
}
