/*
 * A stationary nitro pickup seen by detection code: zero speed and velocity, its own position as
 * every prediction, and a fixed lane index. Init reads the capacity from the SceneProp row of the
 * attached PropModule and measures the pickup's position across the road from the nearest backward
 * waypoint. Init runs again whenever the race progress event reports Going. The measured widths
 * feed GetChangeRoadLaneWidth and CarCanCross.
 */
using System;
using UnityEngine;
using Resource;

namespace GALSATIX
{
    [ExecuteInEditMode]
    public class GALSATIXNitroItem : GALSATIXDetectableObject, EventManager.EventProcessInterface
    {
        /// <summary>
        /// Serialized value, overwritten by Init when a SceneProp row is found.
        /// </summary>
        [SerializeField]
        private float _nitroCapacity; 
        /// <summary>
        /// Waypoint used to measure the road. Without it or its WayPointData, the lane index keeps
        /// its default and the widths stay zero.
        /// </summary>
        public WayPointItem NearestBackwardWPItem;

        private PropModule _nitroBottle; // Note: it's only used and needed in launching game
        private float _roadTotalWidth;
        private float _roadLeftWidth;
        private float _roadRightWidth;

        /// <summary>
        /// Default lane index, kept until Init computes one from the waypoint.
        /// </summary>
        [SerializeField]
        private float _roadLaneIndex = -10001.0f;

        public float NitroCapacity
        {
            get
            {
                return _nitroCapacity;
            }
        }

        public override float Speed
        {
            get
            {
                return 0.0f;
            }
        }

        public override Vector3 Velocity
        {
            get
            {
                return Vector3.zero;
            }

            // Velocity is fixed at zero; assigning it throws.
            protected set
            {
                throw new NotSupportedException();
            }
        }

        //  Nitro don't have path, so we just return the value at this time
        public override float RefRoadLaneIndex
        {
            get
            {
                return _roadLaneIndex;
            }
        }

        public override bool IsPathLoop
        {
            get
            {
                return false;
            }

            protected set
            {
                throw new NotSupportedException();
            }
        }

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Returns early with capacity unchanged when no PropModule is attached.
        /// </summary>
        public override void Init()
        {
            base.Init();
            _nitroBottle = gameObject.GetComponent<PropModule>();

            if (null == _nitroBottle)
            {
                GALSATIXLogs.ErrorFormat("GameObject: {0} Get PropModule Error", name);
                return;
            }

            // The SceneProp row is looked up by the PropModule's item ID, and a null row leaves
            // the capacity as it was.
            Table_SceneProp sceneProp = TableInit.SceneProp[_nitroBottle.mItemId];

            if (null != sceneProp)
            {
                _nitroCapacity = sceneProp.iPropNum;
            }

            // Caculate Length
            if (null != NearestBackwardWPItem && null != NearestBackwardWPItem.WayPointData)
            {
                _roadLaneIndex = PRKAIUtils.CalculateRoadLaneIndexByBackwardWayPointItem(transform.position, NearestBackwardWPItem.WayPointData);
                _roadTotalWidth = NearestBackwardWPItem.WayPointData.LeftRoadWidth + NearestBackwardWPItem.WayPointData.RightRoadWidth;
                // The left border lies at the waypoint centre, moved against RightNormal by the
                // left road width.
                Vector3 leftBorderPos = NearestBackwardWPItem.WayPointData.CenterPosition - NearestBackwardWPItem.WayPointData.RightNormal * NearestBackwardWPItem.WayPointData.LeftRoadWidth;
                Vector3 leftBorderToNitro = this.transform.position - leftBorderPos;

                // A nitro exactly on the left border gets a left width of 0.
                if (Mathf.Approximately(leftBorderToNitro.sqrMagnitude, 0.0f))
                {
                    _roadLeftWidth = 0.0f;
                }
                else
                {
                    // Distance from the left border along RightNormal; the right width is the rest
                    // of the road. With a unit RightNormal, left and right widths of 4, and the
                    // nitro 1 unit right of centre, this gives 5 left and 3 right.
                    _roadLeftWidth = Vector3.Dot(leftBorderToNitro, NearestBackwardWPItem.WayPointData.RightNormal);
                }

                _roadRightWidth = _roadTotalWidth - _roadLeftWidth;
            }
        }

        private void OnEnable()
        {
            EventManager.RegisterEvent(eEventDefine.EventType_GamingProgressState, this);
        }

        private void OnDisable()
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_GamingProgressState, this);
        }

        /// <summary>
        /// Each switch of race progress to Going reruns Init, recomputing capacity and widths.
        /// </summary>
        public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
        {
            if (evt == eEventDefine.EventType_GamingProgressState)
            {
                RacingGameProgressState progState = param as RacingGameProgressState;

                if (null != progState && progState.GamingState == eGamingState.Going)
                {
                    Init();
                }
            }
        }

        /// <summary>
        /// Lane-index difference times the full road width. For example, lanes 0.2 and 0.7 on an
        /// 8-wide road give 4.
        /// </summary>
        public float GetChangeRoadLaneWidth(float crtRoadLaneIndex)
        {
            return Mathf.Abs(_roadLaneIndex - crtRoadLaneIndex) * _roadTotalWidth;
        }

        /// <summary>
        /// True only if the gaps on both sides of the nitro exceed the radius. For example, gaps 5
        /// and 3 give true for radius 2 and false for radius 3.
        /// </summary>
        public bool CarCanCross(float carRadium)
        {
            return Mathf.Min(_roadLeftWidth, _roadRightWidth) > carRadium;
        }

        public override Vector3 PredictFuturePosition(float predictionTime)
        {
            return transform.position;
        }
    }
}
