/*
 * Owns a waypoint route and spawns utility cars from a pool when racers pass triggers. Awake
 * caches the WayPointManager and the parent pool manager, clears every item's IsUsing flag,
 * numbers the waypoints and subscribes to each GALSATIXUtilityCarTrigger under the parent. When a
 * trigger fires, a coroutine walks UtilityCarItems and picks free items whose lap window matches
 * and whose forward or backward trigger fired. For each one it takes a car from the pool and
 * places it on the item's lane at the first edge point. After the item's delay it activates the
 * car, which calls back into GetDrivablePath for its waypoint list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GALSATIX
{
    /// <summary>
    /// One spawn slot: the route endpoints, which pooled car to use, which triggers start it, its
    /// lane, lap window and delay.
    /// </summary>
    [Serializable]
    public class GALSATIXUtilityCarItem
    {
        /// <summary>
        /// Its name, like SecondEdgePoint's, becomes a start or end ID in GetDrivablePath and must
        /// be a 1-based decimal integer.
        /// </summary>
        public WayPointItem FirstEdgePoint;
        public WayPointItem SecondEdgePoint;
        public int CarID;
        public GALSATIXUtilityCarTrigger ForwardTrigger;
        public GALSATIXUtilityCarTrigger BackwardTrigger;
        /// <summary>
        /// Positive values are lanes on the right of the centre line, negative ones on the left,
        /// and 0 adds no sideways offset at spawn.
        /// </summary>
        public int RoadLaneIndex;
        
        /// <summary>
        /// Set when the slot spawns a car and cleared through the car's IsUsing setter on recycle,
        /// so a slot drives one car at a time.
        /// </summary>
        public bool IsUsing;
        
        /// <summary>
        /// A value of 0 or below means any lap; see the lap test in DelayTriggerUtilityCar.
        /// </summary>
        public int EffectiveMinLap = -1;
        public int EffectiveMaxLap = -1;

        /// <summary>
        /// Seconds between placing the car, inactive, and activating it.
        /// </summary>
        public float DelayTime;
    }
    
    public class GALSATIXSimplePath : GALSATIXBaseItem
    {
        protected WayPointManager _wayPointMgr;
        protected GALSATIXUtilityCarPoolManager _poolManager;
        
        public List<GALSATIXUtilityCarItem> UtilityCarItems = new List<GALSATIXUtilityCarItem>();


        protected override void Awake()
        {
            base.Awake();

            _wayPointMgr = GetComponent<WayPointManager>();
            _poolManager = GetComponentInParent<GALSATIXUtilityCarPoolManager>();

            // Slots are reset before triggers are registered, so no spawn can see a stale IsUsing
            // flag.
            InitUtilityCarItems();
            InitFullPath();
            
            RegisterAction();
        }

        /// <summary>
        /// 初始化整个路径
        /// </summary>
        private void InitFullPath()
        {
            if (null == _wayPointMgr)
            {
                GALSATIXLogs.ThrowExceptionFormat("There is no WayPointManager component!");
            }
            // IntegerID is each waypoint's position in the resorted child list; NodeID is its
            // object name.
            var transformList = GALSATIXUtils.GetWayPointManagerDirectResortChildrenTransforms(_wayPointMgr.gameObject);
            for (var i = 0; i < transformList.Count; i++)
            {
                var point = transformList[i].GetComponent<WayPointItem>();
                point.IntegerID = i;
                point.NodeID = transformList[i].name;
            }
        }

        /// <summary>
        /// 开始点ID和结束点ID,获取一条用于点对点跑动的路径
        /// </summary>
        /// <param name="startID"></param>
        /// <param name="endID"></param>
        /// <returns></returns>
        public List<GALSATIXWayPointData> GetDrivablePath(out bool isReverse, string startID = "", string endID = "")
        {
            // Transform.Find with a bare name only looks at direct children of the manager.
            if (!string.IsNullOrEmpty(startID) && null == _wayPointMgr.transform.Find(startID))
            {
                GALSATIXLogs.ThrowExceptionFormat("Start Point is null!");                
            }

            if (!string.IsNullOrEmpty(endID) && null == _wayPointMgr.transform.Find(endID))
            {
                GALSATIXLogs.ThrowExceptionFormat("End Point is null!");
            }
            
            if (startID == endID)
            {
                GALSATIXLogs.ThrowExceptionFormat("Start Point and End Point can not be same!");
            }

            // Names are 1-based, so point "5" maps to index 4.
            var fromIndex = Convert.ToInt32(startID) - 1;
            var toIndex = Convert.ToInt32(endID) - 1;
            // A lower end index than start index means driving against the list order.
            isReverse = toIndex < fromIndex;
            var pathDirection = toIndex < fromIndex ? ePathDirection.Opposite : ePathDirection.Positive;
            if (isReverse)
            {
                // Indices are mirrored for the opposite direction: with 10 waypoints, start "8"
                // and end "3" give 7 and 2, which become 2 and 7.
                fromIndex = _wayPointMgr.WayPointList.Count - fromIndex - 1;
                toIndex = _wayPointMgr.WayPointList.Count - toIndex - 1;
            }
            // Clears the manager's interpolation data before a new route is built.
            _wayPointMgr.ClearInterpolationData();
            var list = _wayPointMgr.GetRouteWayData(fromIndex, toIndex, pathDirection);
            var resultList = new List<GALSATIXWayPointData>();
            foreach (var it in list)
            {
                if (it.IsKeyPoint)
                {
                    // The separation flag is set on the manager's point before copying, so the
                    // copy carries it too.
                    if (it.LastWayPointItem.IsStartPoint || it.LastWayPointItem.IsEndPoint)
                    {
                        it.IsSeperatedToNextPoint = true;
                    }
                }

                // The returned items are copies made with Copy().
                resultList.Add(it.Copy());
            }
            return resultList;
        }

        /// <summary>
        /// 整个路径是否可以闭合
        /// </summary>
        /// <returns></returns>
        public bool IsPathLoop()
        {
            return null == _wayPointMgr ? false : _wayPointMgr.IsCirclePath;
        }

        private void RegisterAction()
        {
            if (null != transform.parent)
            {
                // Collects triggers anywhere under the parent, so several paths sharing a parent
                // all react to the same trigger.
                var carTriggers = transform.parent.GetComponentsInChildren<GALSATIXUtilityCarTrigger>();
                if (!carTriggers.IsArrayNullOrEmpty())
                {
                    for (var i = 0; i < carTriggers.Length; i++)
                    {
                        carTriggers[i].UtilityCarTriggerAction += TriggerUtilityCar;
                    }
                }
            }
        }

        private void TriggerUtilityCar(GALSATIXUtilityCarTrigger carTrigger, GALSATIXRacerData racerData)
        {
            // Runs as a coroutine so that spawning can be spread across frames.
            StartCoroutine(DelayTriggerUtilityCar(carTrigger, racerData));
        }

        private IEnumerator DelayTriggerUtilityCar(GALSATIXUtilityCarTrigger carTrigger, GALSATIXRacerData racerData)
        {
            foreach(var it in UtilityCarItems)
            {
                if (null == it)
                {
                    continue;
                }
                if (null == it || null == it.FirstEdgePoint || null == it.SecondEdgePoint || it.CarID <= 0 || (null == it.ForwardTrigger && null == it.BackwardTrigger))
                {
                    GALSATIXLogs.ThrowExceptionFormat("GALSATIXUtilityCarItem data error!");
                    continue;
                }

                // Example with min 2 and max 3: laps 2 and 3 pass, while laps 1 and 4 fail. With
                // min 0 or below, any lap passes. With min above 0, the max must also be set,
                // since -1 fails any lap of 0 or more.
                var isRightLap = it.EffectiveMinLap <= 0  || it.EffectiveMinLap > 0 && it.EffectiveMinLap <= racerData.CurrentLap && !(it.EffectiveMaxLap < racerData.CurrentLap);
                if (!it.IsUsing && isRightLap)
                {
                    if (carTrigger == it.ForwardTrigger || carTrigger == it.BackwardTrigger)
                    {
                        // The slot is marked before asking the pool for a car.
                        it.IsUsing = true;

                        var uCar = _poolManager.GetOneUtilityCar(it.CarID);
                        if (uCar == null)
                            continue;

                        var rOff = 0f;
                        if (it.RoadLaneIndex > 0)
                        {
                            // Puts the car at its lane centre: lane 1 with RightWide 8 gives (1 -
                            // 0.5) * 4 = 2 units right; lane -2 with LeftWide 8 gives (-2 + 0.5) *
                            // 4 = -6, i.e. 6 units left.
                            rOff = (it.RoadLaneIndex - GALSATIXSimpleFollowPath.RoadLaneOffsetEcof) * Mathf.Abs(it.FirstEdgePoint.RightWide / 2);
                        }
                        else if (it.RoadLaneIndex < 0)
                        {
                            rOff = (it.RoadLaneIndex + GALSATIXSimpleFollowPath.RoadLaneOffsetEcof) * Mathf.Abs(it.FirstEdgePoint.LeftWide / 2);
                        }
                        uCar.UtilityCarItem = it;
                        uCar.transform.position = it.FirstEdgePoint.transform.position + it.FirstEdgePoint.NormalizedRightTangent * rOff;
                        uCar.transform.localEulerAngles = Vector3.zero;
                        // Stays inactive until DelayStartMoving activates it after the slot's
                        // delay.
                        uCar.gameObject.SetActive(false);
                        var uCarLayer = LayerMask.NameToLayer("cars");
                        uCar.gameObject.SetLayer(uCarLayer, true);
                        StartCoroutine(DelayStartMoving(uCar, it.FirstEdgePoint.name, it.SecondEdgePoint.name, it.DelayTime, it.RoadLaneIndex));
                        // Yields after each spawn, so at most one car is spawned per frame.
                        yield return null;
                    }
                }
            }
        }

        private IEnumerator DelayStartMoving(GALSATIXUtilityCarCharacter carCharacter, string startPointName, string endPointName, float delayTime, int roadLane)
        {
            yield return new WaitForSeconds(delayTime);
            carCharacter.gameObject.SetActive(true);
            // The integer lane index is passed on; the car converts it to its own RoadLane value.
            carCharacter.StartMoving(this, startPointName, endPointName, roadLane);
        }
        
        private void InitUtilityCarItems()
        {
            foreach (var it in UtilityCarItems)
            {
                if (null == it)
                {
                    continue;
                }
                it.IsUsing = false;
            }
        }
    }
}
