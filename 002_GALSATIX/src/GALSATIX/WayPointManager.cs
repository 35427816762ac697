/*
 * Turns the numbered waypoint children of this object into a Hermite spline and samples it into
 * GALSATIXWayPointData records that describe the road path. UpdateChildrenTransforms rebuilds the
 * ordered list, adds the fork and rejoin nodes for a branch, and sizes SplineSoftnessFactor.
 * SetSplineData then loads the list into the SplineInterpolator, placing waypoint i at time
 * i/(n-1). Queries sample the spline at SplineSoftnessFactor+1 evenly spaced times,
 * SoftMarkedCount per waypoint gap, so sample k lies on the gap that starts at waypoint k /
 * SoftMarkedCount. Built samples are cached on the waypoint items until ClearInterpolationData
 * empties them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GALSATIX
{

    [AddComponentMenu("Racing Game Kit/Waypoint/WayPoint Manager")]
    [RequireComponent(typeof(SplineInterpolator))]
    [ExecuteInEditMode]
    public class WayPointManager : MonoBehaviour
    {
        /// <summary>
        /// Samples per waypoint gap: one key sample at the waypoint itself and four in between.
        /// </summary>
        public const int SoftMarkedCount = 5;
        /// <summary>
        /// Copied unchanged into every path data record.
        /// </summary>
        public const int LeftRoadLaneCount = 2;
        public const int RightRoadLaneCount = 2;
        public const float SegmentSeperatedLength = 2.0f;

        public const string FirstWayPointName = "001";

        /// <summary>
        /// Total number of sample steps over the whole spline, recomputed by
        /// UpdateChildrenTransforms. Duration is the spline's full time range, so each step is
        /// Duration / SplineSoftnessFactor.
        /// </summary>
        private int SplineSoftnessFactor = 10;
        private float Duration = 1.0f;

        private SplineInterpolator mSplineInterp;

        public bool ShowHelperIcons = false;

        public bool ShowHelperSpline = false;
        public Color HelperSplineColor = Color.red;


        /// <summary>
        /// Selects how GetClosedConnnectionPathData shapes the segment from the last waypoint back
        /// to the first.
        /// </summary>
        public bool IsCirclePath = true;

        private float SplineStep;



        private bool _isBranch = false;
        public bool IsMainRoad = false;

        private int _lastChildrenCount = 0;
        private List<Transform> _wayPointList = new List<Transform>();

        public List<Transform> WayPointList
        {
            get { return _wayPointList; }
        }


        void Start()
        {
            mSplineInterp = GetComponent<SplineInterpolator>();

            // Any manager whose object name contains "_branch" is treated as a branch and gets no
            // closing segment.
            IsMainRoad = !name.Contains("_branch");

            ClearInterpolationData();
        }

        private void FixedUpdate()
        {
            // Keeps this object at its parent's origin on every fixed step, resetting any offset a
            // user applies.
            if (this.transform.localPosition != Vector3.zero)
            {
                this.transform.localPosition = Vector3.zero;
            }
        }


        void UpdateChildrenTransforms()
        {
            // Only direct children are taken. Convert.ToInt32 throws on a name that is not an
            // integer, so children must be named like "001", "002".
            List<Transform> childrenWayPointTrans = RacerUtils.GetDirectChildrenComponents<Transform>(this.gameObject);

            childrenWayPointTrans.Sort((a, b) => Convert.ToInt32(a.name).CompareTo(Convert.ToInt32(b.name)));

            _wayPointList.Clear();

            _wayPointList.AddRange(childrenWayPointTrans);


            _lastChildrenCount = _wayPointList.Count;

            // Start and end flags are set only when there are at least two children, and before
            // any fork node is inserted, so they always mark this manager's own first and last
            // child.
            if (_lastChildrenCount > 1)
            {
                WayPointItem startWayPointItem = _wayPointList[0].GetComponent<WayPointItem>();

                if (null != startWayPointItem)
                {
                    startWayPointItem.IsStartPoint = true;
                }


                WayPointItem endWayPointItem = _wayPointList[_lastChildrenCount - 1].GetComponent<WayPointItem>();

                if (null != endWayPointItem)
                {
                    endWayPointItem.IsEndPoint = true;
                }
            }



            // A branch is a manager whose parent carries a WayPointItem, which is the fork node.
            _isBranch = null != this.gameObject.GetComponent<WayPointManager>()
                && null != this.gameObject.transform.parent
                && null != this.gameObject.transform.parent.GetComponent<WayPointItem>();


            if (_isBranch)
            {
                if (!_wayPointList.Contains(this.gameObject.transform.parent))
                {
                    // The fork node becomes index 0 so the branch spline starts exactly where it
                    // leaves the main road.
                    _wayPointList.Insert(0, this.gameObject.transform.parent);
                }

                WayPointItem endWpChild = childrenWayPointTrans.Count > 0 ? childrenWayPointTrans[childrenWayPointTrans.Count - 1].GetComponent<WayPointItem>() : null;

                // Only a last child marked BranchEnd with a connected node extends the spline to
                // the rejoin node, and only if that node is not already in the list.
                if (null != endWpChild && endWpChild.WPBranchType == WayBranchType.BranchEnd)
                {
                    if (null != endWpChild.ConnectedWayPointNode)
                    {
                        if (!_wayPointList.Contains(endWpChild.ConnectedWayPointNode.transform))
                        {
                            endWpChild.ConnectedWayPointNode.IsImportPoint = true;
                            _wayPointList.Add(endWpChild.ConnectedWayPointNode.transform);
                        }
                    }

                }

            }



            // Example: three children plus the fork and rejoin nodes give five entries, so (5-1)*5
            // = 20 sample steps.
            SplineSoftnessFactor = (_wayPointList.Count - 1) * SoftMarkedCount;
        }

        void OnDrawGizmos()
        {
            
        }



        public void ShowHideChildIcons(bool ShowIcons)
        {

            if (_wayPointList.Count <= 0)
            {
                return;
            }

            foreach (Transform child in _wayPointList)
            {
                WayPointItem childWP = child.GetComponent<WayPointItem>();

                if (childWP != null)
                    childWP.ShowIconGizmo = ShowIcons;
            }
        }

        private void DrawHelpGizomsInEditorModel()
        {
            // Draws the spline as SplineSoftnessFactor straight pieces. It relies on SetSplineData
            // having already loaded the interpolator.
            float StepSize = Duration / SplineSoftnessFactor;
            Vector3 previousPosition = _wayPointList[0].position;

            Gizmos.DrawSphere(previousPosition, 0.2f);


            for (int i = 1; i <= SplineSoftnessFactor; i++)
            {
                float progress = i * StepSize;

                Vector3 currentPosition = mSplineInterp.GetHermiteAtTime(progress);

                Gizmos.color = HelperSplineColor;
                Gizmos.DrawLine(previousPosition, currentPosition);

                Gizmos.color = Color.green;
                Gizmos.DrawSphere(currentPosition, 0.2f);

                previousPosition = currentPosition;
            }
        }


        /// <summary>
        /// Finds the spline sample closest to pos by brute force over every sample. The ref outputs
        /// receive the waypoint that starts that sample's gap, the following waypoint (or the same
        /// one at the end), the sample's index inside the gap, and the sample position.
        /// </summary>
        public WayPointItem GetNearestWpItem(Vector3 pos, ref WayPointItem nextWpPoint, ref int segmentIndex, ref Vector3 nearestPos)
        {
            UpdateChildrenTransforms();

            if (!IsPathCurveDataWrong())
            {
                SetSplineData();
            }

            WayPointItem closestWpItem = null;
            float min = float.MaxValue;

            float StepSize = Duration / SplineSoftnessFactor;

            Vector3 previousPosition = _wayPointList[0].position;
            float distance = Vector3.Magnitude(previousPosition - pos);

            if (distance < min)
            {
                min = distance;
                closestWpItem = _wayPointList[0].GetComponent<WayPointItem>();
                nextWpPoint = _wayPointList.Count > 1 ? _wayPointList[1].GetComponent<WayPointItem>() : closestWpItem;
                segmentIndex = 0;
                nearestPos = previousPosition;
            }

            // Example: with four waypoints there are 15 steps of 1/15. Sample i = 7 maps to
            // waypoint 7/5 = 1, next waypoint 2, and segmentIndex 7 % 5 = 2.
            for (int i = 1; i <= SplineSoftnessFactor; i++)
            {
                float step = i * StepSize;

                Vector3 currentPosition = mSplineInterp.GetHermiteAtTime(step);

                distance = Vector3.Magnitude(currentPosition - pos);

                if (distance < min)
                {
                    min = distance;

                    int listIndex = i / SoftMarkedCount;

                    closestWpItem = _wayPointList[listIndex].GetComponent<WayPointItem>();
                    nextWpPoint = _wayPointList.Count > listIndex + 1 ? _wayPointList[listIndex + 1].GetComponent<WayPointItem>() : closestWpItem;
                    segmentIndex = i % SoftMarkedCount;
                    nearestPos = currentPosition;
                }
            }

            return closestWpItem;
        }


        private bool IsPathCurveDataWrong()
        {
            // A branch can build a spline from one own node because the fork node is added to it,
            // while a main road needs at least two nodes.
            bool isBranchWrong = _isBranch && _wayPointList.Count < 1;
            bool isCirclePathWrong = !_isBranch && _wayPointList.Count < 2;

            return isBranchWrong || isCirclePathWrong;
        }


        void SetupSplineInterpolator(SplineInterpolator interp, Transform[] trans)
        {
            interp.Reset();

            // Example: with four waypoints SplineStep is 1/3, so the waypoints sit at times 0,
            // 1/3, 2/3 and 1. These are the same times as samples 0, 5, 10 and 15 of the 15-step
            // sampling.
            SplineStep = Duration / (trans.Length - 1);

            for (int i = 0; i < trans.Length; i++)
            {
                interp.AddPoint(trans[i].position, trans[i].rotation, SplineStep * i, new Vector2(0, 1));
            }

        }

        private void SetSplineData()
        {
            if (null == mSplineInterp)
            {
                mSplineInterp = GetComponent<SplineInterpolator>();
            }

            SetupSplineInterpolator(mSplineInterp, _wayPointList.ToArray());
            // Evaluated once without wrapping, so sample times stay between 0 and Duration.
            mSplineInterp.StartInterpolation(null, false, eWrapMode.ONCE);
        }


        public void ClearInterpolationData()
        {
            if (_wayPointList.Count <= 0)
            {
                return;
            }

            foreach (Transform child in _wayPointList)
            {
                WayPointItem childWP = child.GetComponent<WayPointItem>();

                if (childWP != null)
                {
                    childWP.ClearInterpolationDataDic();
                    childWP.WayPointData = null;
                }
            }
        }


        /// <summary>
        /// Rebuilds the list and spline, then collects path data for waypoints start through end in
        /// the chosen direction. An endIndex of -1 means the last waypoint, and both ends are
        /// clamped into range. An invalid node count returns an empty list.
        /// </summary>
        public List<GALSATIXWayPointData> GetRouteWayData(int startIndex = 0, int endIndex = -1, ePathDirection pathDirection = ePathDirection.Positive)
        {
            List<GALSATIXWayPointData> routes = new List<GALSATIXWayPointData>();

            UpdateChildrenTransforms();

            if (IsPathCurveDataWrong())
            {
                return routes;
            }

            SetSplineData();

            int wayPointCount = _wayPointList.Count;
            int start = Mathf.Clamp(startIndex, 0, wayPointCount - 1);
            int end = Mathf.Clamp((endIndex == -1) ? (wayPointCount - 1) : endIndex, 0, wayPointCount - 1);

            for (int i = start; i <= end; i++)
            {
                if (pathDirection == ePathDirection.Positive)
                {
                    routes.AddRange(GetPositiveDirectionOneWaypointFullPathData(i, i == end));
                }
                else if (pathDirection == ePathDirection.Opposite)
                {
                    routes.AddRange(GetOppositeDirectionOneWaypointFullPathData(i, i == end));
                }
            }

            return routes;
        }


        /// <summary>
        /// For a waypoint that has a successor, this returns its key sample plus up to four
        /// in-between samples, unless this is the requested end. The end waypoint gives only its
        /// key sample. The final waypoint of a main road instead gives the closing segment, and on
        /// a branch it gives nothing.
        /// </summary>
        private List<GALSATIXWayPointData> GetPositiveDirectionOneWaypointFullPathData(int preIndex, bool isEndPoint)
        {

            int toalSegIndex = preIndex * SoftMarkedCount;


            List<GALSATIXWayPointData> oneWaypointData = new List<GALSATIXWayPointData>();


            WayPointItem currentWp = _wayPointList[preIndex].GetComponent<WayPointItem>();

            if (preIndex < _wayPointList.Count - 1)
            {
                WayPointItem nextWp = _wayPointList[preIndex + 1].GetComponent<WayPointItem>();

                if (!currentWp.InterpolationDataDic.ContainsKey(nextWp))
                {
                    currentWp.InterpolationDataDic.Add(nextWp, new List<GALSATIXWayPointData>());
                }

                var keyPointData = GetOneInterpolationData(true, toalSegIndex, 0, currentWp, nextWp, ePathDirection.Positive);

                currentWp.WayPointData = keyPointData;

                oneWaypointData.Add(keyPointData);

                if (!isEndPoint)
                {
                    for (int s = 1; s < SoftMarkedCount; s++)
                    {
                        // A sample is built and returned only while the cache for this pair holds
                        // fewer than s entries. A repeat call before ClearInterpolationData
                        // therefore returns just the key sample for that waypoint.
                        if (currentWp.InterpolationDataDic[nextWp].Count < s)
                        {
                            var normalData = GetOneInterpolationData(false, toalSegIndex + s, s, currentWp, nextWp, ePathDirection.Positive);

                            currentWp.InterpolationDataDic[nextWp].Add(normalData);

                            oneWaypointData.Add(normalData);
                        }
                    }
                }

            }
            else if (isEndPoint && IsMainRoad)
            {
                // The main road closes back onto its first waypoint.
                var connData = GetClosedConnnectionPathData(ePathDirection.Positive);
                oneWaypointData.Add(connData);
 
            }


            return oneWaypointData;
        }


        private List<GALSATIXWayPointData> GetOppositeDirectionOneWaypointFullPathData(int preIndex, bool isEndPoint)
        {
            int toalSegIndex = preIndex * SoftMarkedCount;


            List<GALSATIXWayPointData> oneWaypointData = new List<GALSATIXWayPointData>();

            // Counts from the far end. Example: with four waypoints, preIndex 1 selects waypoint 2
            // and builds data toward waypoint 1.
            int biggerListIndex = _wayPointList.Count - 1 - preIndex;


            WayPointItem currentWp = _wayPointList[biggerListIndex].GetComponent<WayPointItem>();

            if (biggerListIndex > 0)
            {
                WayPointItem lastWp = _wayPointList[biggerListIndex - 1].GetComponent<WayPointItem>();

                if (!currentWp.InterpolationDataDic.ContainsKey(lastWp))
                {
                    currentWp.InterpolationDataDic.Add(lastWp, new List<GALSATIXWayPointData>());
                }

                var keyPointData = GetOneInterpolationData(true, toalSegIndex, 0, currentWp, lastWp, ePathDirection.Opposite);

                currentWp.WayPointData = keyPointData;

                oneWaypointData.Add(keyPointData);

                if (!isEndPoint)
                {
                    for (int s = 1; s < SoftMarkedCount; s++)
                    {
                        if (currentWp.InterpolationDataDic[lastWp].Count < s)
                        {
                            var normalData = GetOneInterpolationData(false, toalSegIndex + s, s, currentWp, lastWp, ePathDirection.Opposite);

                            currentWp.InterpolationDataDic[lastWp].Add(normalData);

                            oneWaypointData.Add(normalData);
                        }
                    }
                }


            }
            else if (isEndPoint && IsMainRoad)
            {
                var connData = GetClosedConnnectionPathData(ePathDirection.Opposite);
                oneWaypointData.Add(connData);
            }


            return oneWaypointData;
        }



        /// <summary>
        /// Builds the single record linking one end of the main road to the other. Positive goes
        /// from the last waypoint to the first, and Opposite goes from the first to the last. The
        /// record is also stored as the start item's WayPointData.
        /// </summary>
        private GALSATIXWayPointData GetClosedConnnectionPathData(ePathDirection pathDir)
        {
            GALSATIXWayPointData closedData = new GALSATIXWayPointData();


            int begIndex = 0;
            int lastIndex = 0;

            Vector3 point1 = Vector3.zero;
            Vector3 point2 = Vector3.zero;

            if (pathDir == ePathDirection.Positive)
            {
                begIndex = _wayPointList.Count - 1;
                point1 = mSplineInterp.GetHermiteAtTime(1.0f);
                point2 = mSplineInterp.GetHermiteAtTime(0.0f);
                lastIndex = 0;
            }
            else if (pathDir == ePathDirection.Opposite)
            {
                begIndex = 0;
                lastIndex = _wayPointList.Count - 1;
                point1 = mSplineInterp.GetHermiteAtTime(0.0f);
                point2 = mSplineInterp.GetHermiteAtTime(1.0f);
            }

            WayPointItem bWpItem = _wayPointList[begIndex].GetComponent<WayPointItem>();
            WayPointItem lWpItem = _wayPointList[lastIndex].GetComponent<WayPointItem>();


            if (!bWpItem.InterpolationDataDic.ContainsKey(lWpItem))
            {
                bWpItem.InterpolationDataDic.Add(lWpItem, new List<GALSATIXWayPointData>());
            }

            float factor = pathDir == ePathDirection.Positive ? 1 : -1;

            // A circle path uses the chord between the spline's two ends. Otherwise the record
            // gets a 0.1-long vector along the start item's forward, negated for Opposite.
            Vector3 VectorData = IsCirclePath
                ? point2 - point1
                : bWpItem.transform.forward.normalized * 0.1f * factor;

            float lengthData = VectorData.magnitude;

            // Coinciding end points give a zero direction, which this treats as an error.
            if (Mathf.Approximately(0, lengthData))
            {
                GALSATIXLogs.ThrowExceptionFormat("Normal length is zero  at start to end points connection");
            }

            
            closedData.LastWayPointItem = bWpItem;
            closedData.NextWayPointItem = lWpItem;
            closedData.LeftRoadlaneCount = LeftRoadLaneCount;
            closedData.RightRoadlaneCount = RightRoadLaneCount;
            closedData.LeftRoadWidth = bWpItem.LeftWide;
            closedData.RightRoadWidth = bWpItem.RightWide;
            closedData.RightNormal = bWpItem.NormalizedRightTangent;
            closedData.Description = bWpItem.name;
            closedData.ResetData(true, point1, VectorData / lengthData, 0, lengthData);

            bWpItem.WayPointData = closedData;

            return closedData;
        }


       


        /// <summary>
        /// Builds one record for the sample at toalSegIndex. Its direction and length come from the
        /// chord to the next sample along pathDir, and its widths and right normal are blended
        /// between lWp and nWP by singleSegIndex / SoftMarkedCount.
        /// </summary>
        private GALSATIXWayPointData GetOneInterpolationData(bool isKeyPoint, int toalSegIndex, int singleSegIndex, WayPointItem lWp, WayPointItem nWP, ePathDirection pathDir)
        {
            float StepSize = Duration / SplineSoftnessFactor;

            Vector3 point1 = Vector3.zero;
            Vector3 point2 = Vector3.zero;

            if (pathDir == ePathDirection.Positive)
            {
                point1 = mSplineInterp.GetHermiteAtTime(toalSegIndex * StepSize);
                point2 = mSplineInterp.GetHermiteAtTime((toalSegIndex + 1) * StepSize);
            }
            else if (pathDir == ePathDirection.Opposite)
            {
                // Opposite mirrors the sample times. Example: with 15 steps and toalSegIndex 5,
                // point1 is at 10/15 (waypoint 2) and point2 is at 9/15.
                point1 = mSplineInterp.GetHermiteAtTime((SplineSoftnessFactor - toalSegIndex) * StepSize);
                point2 = mSplineInterp.GetHermiteAtTime((SplineSoftnessFactor - toalSegIndex - 1) * StepSize);
            }


            Vector3 VectorData = point2 - point1;
            float lengthData = VectorData.magnitude;

            if (Mathf.Approximately(0, lengthData))
            {
                GALSATIXLogs.ThrowExceptionFormat("Normal length is zero  at segment index:{0}", toalSegIndex);
            }


            GALSATIXWayPointData wayPointData = new GALSATIXWayPointData();

            wayPointData.LastWayPointItem = lWp;
            wayPointData.NextWayPointItem = nWP;
            wayPointData.LeftRoadlaneCount = LeftRoadLaneCount;
            wayPointData.RightRoadlaneCount = RightRoadLaneCount;

            // Example: singleSegIndex 2 gives factor 0.4, so widths of 2 and 4 blend to 2.8.
            float factor = singleSegIndex / (float)SoftMarkedCount;

            wayPointData.LeftRoadWidth = Mathf.Lerp(lWp.LeftWide, nWP.LeftWide, factor);
            wayPointData.RightRoadWidth = Mathf.Lerp(lWp.RightWide, nWP.RightWide, factor);
            wayPointData.RightNormal = Vector3.Lerp(lWp.NormalizedRightTangent, nWP.NormalizedRightTangent, factor).normalized;
            wayPointData.Description = isKeyPoint ? lWp.name : singleSegIndex.ToString();
            // The direction is passed already normalized, and its original length is passed
            // separately.
            wayPointData.ResetData(isKeyPoint, point1, VectorData / lengthData, singleSegIndex, lengthData);

            return wayPointData;
        }
    }
}
