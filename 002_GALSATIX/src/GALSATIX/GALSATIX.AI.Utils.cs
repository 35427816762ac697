/*
 * AI tuning constants and static helpers that turn a car's world position into path terms: a
 * waypoint index, a fractional road-lane index and a look-ahead target. Lane indices run negative
 * to the left of a waypoint centre and positive to the right, bounded by -LeftRoadlaneCount and
 * RightRoadlaneCount, and lane offsets are built along RightNormal. GetPredicateLength sizes the
 * look-ahead from speed, MapPreDistanceToPointOnPath walks that distance segment by segment using
 * CheckSperatedNode, the lane-offset helpers and CheckTargetResultPosition, and
 * RemapNewPositionIndex moves the current waypoint index forward. Both road-lane projections
 * measure from the left road edge.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GALSATIX
{
    /// <summary>
    /// Distances, angles, counts and steering weights for the car AI; GetPredicateLength,
    /// MapPreDistanceToPointOnPath, LimitPredicatedPositionToPath and RemapNewPositionIndex read
    /// some of them.
    /// </summary>
    public class PRKAIConstData
    {
        public const float AILogicTickInterval = 0.1f;

        ///car AI predecition 
        public const float FollowPathPredictionDisMinValue = 5f;
        /// <summary>
        /// GetPredicateLength clamps speed * FollowPathPredictionDisToSpeed into the range from
        /// FollowPathPredictionDisMinValue to this maximum, so 5 to 15.
        /// </summary>
        public const float FollowPathPredictionDisMaxValue = 15f;
        public const float FollowPathPredictionDisToSpeed = 0.15f;
        /// <summary>
        /// Caps the segments MapPreDistanceToPointOnPath walks; LimitPredicatedPositionToPath
        /// starts its scan at offset 1, so it checks at most 49 waypoints.
        /// </summary>
        public const int FollowPathPredictionMaxPointCount = 50;
        /// <summary>
        /// Subtracted from SegmentLength when clamping the car's projection on its current segment,
        /// so the projection stays just short of the next waypoint.
        /// </summary>
        public const float FollowPathPredictionErrorLength = 0.05f;
        public const float uCarFollowPathPredictionToSpeed = 0.12f;

        //roadlane
        public const float RoadLaneErrorCoef = 0.02f;
        //error result for road lane projection
        public const float ErrorRoadLaneIndex = -10000f;
        //relax difference for road lane index
        public const float RelaxedRLIndexDiff = 0.1f;
        //max relax costing time
        public const float RelaxedCostingMaxTime = 3f;
        //relax deistance
        public const float RelaxedDistance = 1.5f;
        //2.0 second tick once for ai fine turnning
        public const float RelaxedRoadLaneFineTurningTick = 2f;
        public static Vector3 CarExtraErrorSizeVector = new Vector3(0.5f, 0.6f, 0.8f);
        //if (rl switching)
        //0.1f --> 1f
        public const float RLSwitchingLerpStartValue = 0.1f;
        //lerpToTarget = current speed * rlLerpToSpeedCoef
        public const float RLSwitchingLerpToSpeedCoef = 0.01f;
        //max remap index count per time
        public const int RemapNewIndexMaxCount = 50;
        //max total roadlane index count
        public const int MaxTotalRoadLaneIndexCount = 4;

        //the time to determine that this car is run the wrong way
        public const float WrongSumStartTime = 0.5f;
        //the car static max speed,
        //this is used for the situation :
        //1. the ai car is static, need to relax directly, reset fine turning cost time
        //2. another car is static
        public const float CarStaticMaxSpeed = 1f;

        /// <summary>
        /// Squared form lets speed checks compare with sqrMagnitude without a square root; 1 * 1 =
        /// 1.
        /// </summary>
        public const float CarStaticMaxSpeedSquare = CarStaticMaxSpeed * CarStaticMaxSpeed;
        //radar
        public const int RadarPreAllocateSize = 20;
        public const float RadarMinDis = 20f;

        #region for neighbor
        //car detected (neighbor)
        public const float NeighborDetectedMinDis = 3f;
        public const float NeighborDetectedMaxDis = 80f;
        /// <summary>
        /// Read as cosines, DegreesFromCos turns 0 into 90 degrees; the nitro value 0.6 becomes
        /// about 53 degrees and the utility-car value 0.1 about 84.
        /// </summary>
        public const float NeighborDetectedHeadCosValue = 0f;
        public const float NeighborSeprationDistance = 3f;
        #endregion

        #region for nitro
        //nitro detect
        public const float NitroDetectedMinDis = 1f;
        public const float NitroDetectedMaxDis = 80f;
        public const float NitroDetectedHeadCosValue = 0.6f;
        #endregion

        ///utilit car detect
        ///
        public const float UtilityCarDetectedMinDis = 3f;
        public const float UtilityCarDetectedMaxDis = 80f;
        public const float UtilityCarDetectedHeadCosValue = 0.1f;

        //sensor : side collision
        public const float SideCollisionErrorValueCoef = 0.1f;

        //certain using nitro behind distance
        public const float NitroCertainUsingNitroBehindDistance = 0f;

        //nitro config error value
        public const float Nitro_Error_Value = 1f;

		#region pre detect
		public const float PreCheckObstacleDistance = 50f;

		#region forward detecter
		public const float ForwardSensorDistance = 50f;
		/// <summary>
		/// Passed to CosFromDegrees, 8 gives about 0.990, while the side sensor's 90 gives 0.
		/// </summary>
		public const float ForwardSensorHalfAngle = 8f;
		public const float ForwardSensorRepelMaxForce = 100f;
		#endregion

		#region side detecter
		public const float SideSensorDistance = 2f;
		public const float SideSensorHalfAngle = 90f; 
		public const float SideSensorRepelMaxForce = 120f;
		#endregion

		#endregion

		//if a ai car to overtake a car and the target 
		//is collisen detected, this parameter is used to 
		//predicte whether the target will stop overtaking behaviour
		public const float OvertakePredictTime = 2f;
        #region forsteeringbehaviour
        //normalstate
        public const float Weight_SteeringFollowPath_ForNormalState = 1f;
        /// <summary>
        /// The follow-path weight is 1 and the seek weight 0 in every state listed here except
        /// destroyed, where both are 0.
        /// </summary>
        public const float Weight_SteeringSeek_ForNormalState = 0f;

        //jumping state
        public const float Weight_SteeringFollowPath_ForJumpingState = 1f;
        public const float Weight_SteeringSeek_ForJumpingState = 0f;

        //destroyed state
        public const float Weight_SteeringFollowPath_ForDestroyedState = 0f;
        public const float Weight_SteeringSeek_ForDestroyedState = 0f;

        //nitro
        public const float Weight_SteeringFollowPath_ForNitroState = 1f;
        public const float Weight_SteeringSeek_ForNitroState = 0f;

        //overtake state
        public const float Weight_SteeringFollowPath_ForOvertakeState = 1f;
        public const float Weight_SteeringSeek_ForOvertakeState = 0f;
        #endregion

        #region for nitro
        public const float Nitro_Max_Earning_Value = 10f;
        #endregion

    }

    public static class PRKAIUtils
    {
        /// <summary>
        /// Minimum distance a target must keep from the car in CheckTargetResultPosition; as a
        /// mutable static, a change applies to every later call.
        /// </summary>
        public static float EffectiveDis = 4f;

        /// <summary>
        /// Example: 60 gives 0.5, and DegreesFromCos maps 0.5 back to 60.
        /// </summary>
        public static float CosFromDegrees(float angle)
        {
            return Mathf.Cos(angle * Mathf.Deg2Rad);
        }

        /// <summary>
        /// Mathf.Acos yields NaN for input outside [-1, 1].
        /// </summary>
        public static float DegreesFromCos(float cos)
        {
            return Mathf.Acos(cos) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// to check the float value with the lowerbounder and upperbounder
        /// </summary>
        /// <param name="x"></param>
        /// <param name="lowerBound"></param>
        /// <param name="upperBound"></param>
        /// <returns> -1  :  x is smaller than lowerbound; 0 : x is between searchbound;1 : x is larger than upper bound </returns>
        public static int IntervalComparison(float x, float lowerBound, float upperBound)
        {
            // Both bounds count as inside, so x = 5 with bounds 0 and 5 returns 0; a NaN x fails
            // both comparisons and also returns 0.
            if (x < lowerBound)
            {
                return -1;
            }
            else if (x > upperBound)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Extension method; an out-of-range layer is logged and leaves obj and its children
        /// unchanged. Recursion reaches every descendant depth-first because each child call passes
        /// recursive = true.
        /// </summary>
        public static void SetLayer(this GameObject obj, int layer, bool recursive = false)
        {
            if (layer < 0 || layer > 31)
            {
                Debug.LogError("Attempted to set layer id out of range [0-31].");
                return;
            }

            obj.layer = layer;

            if (recursive)
            {
                foreach (Transform child in obj.transform)
                {
                    SetLayer(child.gameObject, layer, true);
                }
            }
        }

        /// <summary>
        /// Same left-edge projection as ProjectRoadLaneIndex(GALSATIXWayPointData, Vector3), but a
        /// null wpData or a refPos not on its forward side returns ErrorRoadLaneIndex (-10000),
        /// while the list overload of ProjectRoadLaneIndex returns float.MinValue.
        /// </summary>
        public static float CalculateRoadLaneIndexByBackwardWayPointItem(Vector3 refPos, GALSATIXWayPointData wpData)
        {
            if (wpData == null || !wpData.IsForwardSide(refPos))
            {
                return PRKAIConstData.ErrorRoadLaneIndex;
            }
            // The left road edge is the centre pushed LeftRoadWidth against RightNormal; indices
            // are measured from there.
            Vector3 leftRoadSideTarget = wpData.CenterPosition - wpData.RightNormal * wpData.LeftRoadWidth;
            Vector3 distanceVector = refPos - leftRoadSideTarget;
            // A position exactly on the left edge is the leftmost lane, -LeftRoadlaneCount.
            if (Mathf.Approximately(distanceVector.sqrMagnitude, 0f))
            {
                return -wpData.LeftRoadlaneCount;
            }

            // With a unit RightNormal, both sides 6 wide and 2 lanes each: 3 units right of the
            // left edge gives -(6 - 3) * 2 / 6 = -1, the centre (6) gives 0, 9 gives (9 - 6) * 2 /
            // 6 = 1, and results are clamped to [-2, 2].
            float reverseProjectedLength = Vector3.Dot(distanceVector, wpData.RightNormal);
            if (reverseProjectedLength < wpData.LeftRoadWidth)
            {
                return Mathf.Clamp(-(wpData.LeftRoadWidth - reverseProjectedLength) * wpData.LeftRoadlaneCount / wpData.LeftRoadWidth, -wpData.LeftRoadlaneCount, wpData.RightRoadlaneCount);
            }
            else
            {
                return Mathf.Clamp((reverseProjectedLength - wpData.LeftRoadWidth) * wpData.RightRoadlaneCount / wpData.RightRoadWidth, -wpData.LeftRoadlaneCount, wpData.RightRoadlaneCount);
            }
        }

        /// <summary>
        /// Does nothing when Utils.IsListNullOrEmpty reports the list; otherwise each element's
        /// GameObject is switched through Utils.SetGameObjectActive.
        /// </summary>
        public static void SetGameObjectsActive(List<Transform> list, bool isActive)
        {
            if (!Utils.IsListNullOrEmpty(list))
            {
                foreach (Transform ts in list)
                {
                    Utils.SetGameObjectActive(ts.gameObject, isActive);
                }
            }
        }

        /// <summary>
        /// Same guard as SetGameObjectsActive, then sets enabled on each collider in order.
        /// </summary>
        public static void SetCollidersEnable(List<Collider> list, bool enable)
        {
            if (!Utils.IsListNullOrEmpty(list))
            {
                foreach (Collider col in list)
                {
                    col.enabled = enable;
                }
            }
        }

        /// <summary>
        /// Returns the point preDis ahead of crtWorldPos along the path, shifted sideways to
        /// roadLaneIndex, and writes the index of the segment it lands on to targetIndex. pathList
        /// must be non-empty and currentPosIndex valid; indices wrap modulo the count, so the walk
        /// treats the path as a loop, and it ends early at any waypoint with IsSeperatedToNextPoint
        /// through CheckSperatedNode.
        /// </summary>
        public static Vector3 MapPreDistanceToPointOnPath(List<GALSATIXWayPointData> pathList, Vector3 crtWorldPos, int currentPosIndex, float preDis, ref int targetIndex, float roadLaneIndex = 0f)
        {
            float wp_projected_length = 0f;
            int totalCount = pathList.Count;
            GALSATIXWayPointData currentWPData = pathList[currentPosIndex];
            Vector3 distanceVector = crtWorldPos - currentWPData.CenterPosition;
            Vector3 currentNormal = currentWPData.Normal;
            // Near-zero offsets leave the projection at 0; otherwise it is the distance along the
            // current segment, clamped to [0, SegmentLength - 0.05].
            if (distanceVector.sqrMagnitude > 0.0001f)
            {
                wp_projected_length = Mathf.Clamp(Vector3.Dot(distanceVector, currentWPData.Normal), 0f, currentWPData.SegmentLength - PRKAIConstData.FollowPathPredictionErrorLength);
            }
            GALSATIXWayPointData toWPData = null;
            // Example: segments of length 10, projection 4 and preDis 9. 4 + 9 = 13 does not fit
            // the first segment, so preDis drops to 9 - (10 - 4) = 3; the next segment fits it,
            // giving lerp 3 / 10 = 0.3 between its two waypoints.
            for (int i = 0; i < PRKAIConstData.FollowPathPredictionMaxPointCount; ++i)
            {
                bool isFirstTime = i == 0;
                int runningIndex = (currentPosIndex + i) % totalCount;
                int nextRunningIndex = (runningIndex + 1) % totalCount;

                currentWPData = pathList[runningIndex];
                toWPData = pathList[nextRunningIndex];

                Vector3 retPos = Vector3.zero;

                if (CheckSperatedNode(currentWPData, crtWorldPos, preDis, roadLaneIndex, ref retPos))
                {
                    targetIndex = runningIndex;
                    return retPos;
                }
                if (CheckSperatedNode(currentWPData, crtWorldPos, preDis, roadLaneIndex, ref retPos))
                {
                    targetIndex = runningIndex;
                    return retPos;
                }

                // The first segment is measured from the car's projection, later ones from their
                // start waypoint.
                if ((isFirstTime && preDis + wp_projected_length < currentWPData.SegmentLength) ||
                    (!isFirstTime && preDis < currentWPData.SegmentLength))
                {
                    if (CheckSperatedNode(currentWPData, crtWorldPos, preDis, roadLaneIndex, ref retPos))
                    {
                        targetIndex = runningIndex;
                        return retPos;
                    }

                    if (isFirstTime)
                    {
                        // Fraction of the segment reached; Clamp01 keeps the point between the two
                        // waypoint centres, and the lane offset is interpolated with the same
                        // fraction.
                        float lerp_value = (wp_projected_length + preDis) / currentWPData.SegmentLength;
                        lerp_value = Mathf.Clamp01(lerp_value);
                        targetIndex = runningIndex;
                        Vector3 result_pos = Vector3.Lerp(currentWPData.CenterPosition, toWPData.CenterPosition, lerp_value) + GetLerpRoadLaneOffset(currentWPData, toWPData, lerp_value, roadLaneIndex);
                        // A target closer than EffectiveDis is replaced by a point EffectiveDis
                        // ahead along the segment normal.
                        return CheckTargetResultPosition(crtWorldPos, currentWPData, result_pos);
                    }
                    else
                    {
                        float lerp_value = preDis / currentWPData.SegmentLength;
                        lerp_value = Mathf.Clamp01(lerp_value);
                        targetIndex = runningIndex;
                        Vector3 result_pos = Vector3.Lerp(currentWPData.CenterPosition, toWPData.CenterPosition, lerp_value) + GetLerpRoadLaneOffset(currentWPData, toWPData, lerp_value, roadLaneIndex);
                        return CheckTargetResultPosition(crtWorldPos, currentWPData, result_pos);
                    }
                }

                // Removes the part of this segment still ahead of the car (all of it after the
                // first segment) before moving on.
                if (isFirstTime)
                {
                    preDis = preDis - (currentWPData.SegmentLength - wp_projected_length);
                }
                else
                {
                    preDis = preDis - currentWPData.SegmentLength;
                }
            }
            // Reached only when FollowPathPredictionMaxPointCount segments do not absorb preDis:
            // the leftover distance is projected straight along the starting waypoint's normal,
            // plus its lane offset.
            targetIndex = currentPosIndex;
            return crtWorldPos + preDis * currentNormal + GetRoadLaneOffset(pathList[currentPosIndex], roadLaneIndex);
        }

        /// <summary>
        /// Pulls a predicted position back inside the road edges of the waypoint it falls before.
        /// The scan starts one waypoint past currentPosIndex and stops at a separated waypoint, or
        /// steps back one when prePos is no longer on a waypoint's forward side; if neither
        /// happens, the last scanned index is used.
        /// </summary>
        public static Vector3 LimitPredicatedPositionToPath(List<GALSATIXWayPointData> pathList, Vector3 prePos, int currentPosIndex)
        {
            ///we must make sure , the pre point is legal
            int totalCount = pathList.Count;
            int targetIndex = currentPosIndex;
            for (int i = 1; i < PRKAIConstData.FollowPathPredictionMaxPointCount; ++i)
            {
                targetIndex = (currentPosIndex + i) % totalCount;
                GALSATIXWayPointData targetWPData = pathList[targetIndex];
                if (targetWPData.IsSeperatedToNextPoint)
                {
                    break;
                }
                if (!targetWPData.IsForwardSide(prePos))
                {
                    --targetIndex;
                    // Keeps the index in range when stepping back from index 0.
                    targetIndex = Mathf.Clamp(targetIndex, 0, totalCount - 1);
                    break;
                }
            }

            GALSATIXWayPointData wpData = pathList[targetIndex];
            Vector3 distanceVector = prePos - wpData.CenterPosition;
            float projectedLength = Vector3.Dot(distanceVector, wpData.RightNormal);
            float projectedMagnitude = 0f;
            // Only positions beyond LeftRoadWidth to the left or RightRoadWidth to the right are
            // moved; inside the road projectedMagnitude stays 0 and prePos comes back unchanged.
            if (projectedLength < 0f && projectedLength < -wpData.LeftRoadWidth)
            {
                // Scales the offset so its sideways part lands on the edge while keeping its
                // direction: an offset of length 10 with 8 units sideways and a 4-unit edge
                // becomes 10 * 4 / 8 = 5 long.
                projectedMagnitude = Mathf.Abs(distanceVector.magnitude * wpData.LeftRoadWidth / projectedLength);
            }
            else if (projectedLength > 0f && projectedLength > wpData.RightRoadWidth)
            {
                projectedMagnitude = Mathf.Abs(distanceVector.magnitude * wpData.RightRoadWidth / projectedLength);
            }
            // The near-zero length check avoids normalizing a zero vector.
            return projectedMagnitude > 0 && Vector3.SqrMagnitude(distanceVector) > 0.001f ? (wpData.CenterPosition + projectedMagnitude * distanceVector.normalized) : prePos;
        }

        /// <summary>
        /// Returns resPos unless it lies within EffectiveDis of crtPos; with EffectiveDis 4 and
        /// resPos 3 away, the target becomes crtPos + 4 * crtWPData.Normal.
        /// </summary>
        public static Vector3 CheckTargetResultPosition(Vector3 crtPos, GALSATIXWayPointData crtWPData, Vector3 resPos)
        {
            //check it's normal in the range
            if (Vector3.SqrMagnitude(crtPos - resPos) < (EffectiveDis * EffectiveDis))
            {
                return crtPos + EffectiveDis * crtWPData.Normal;
            }
            return resPos;
        }

        /// <summary>
        /// Returns whether wpDta is separated from its next waypoint and writes retPos only in that
        /// case: preDis straight ahead along Normal when crtWorldPos is on the forward side,
        /// otherwise the waypoint centre plus the lane offset. retPos is left untouched on false.
        /// </summary>
        public static bool CheckSperatedNode(GALSATIXWayPointData wpDta, Vector3 crtWorldPos, float preDis, float roadLaneIndex, ref Vector3 retPos)
        {
            bool isSperated = wpDta.IsSeperatedToNextPoint;
            if (isSperated)
            {
                if (wpDta.IsForwardSide(crtWorldPos))
                {
                    retPos = crtWorldPos + preDis * wpDta.Normal;
                }
                else
                {
                    retPos = wpDta.CenterPosition + GetRoadLaneOffset(wpDta, roadLaneIndex);
                }
            }
            return isSperated;
        }

        /// <summary>
        /// Lane index times one lane's width on that side, along RightNormal, so negative indices
        /// point left. Example: index -1, LeftRoadWidth 6, LeftRoadlaneCount 2 gives -3 *
        /// RightNormal, three units left; index 0 or null data gives no offset.
        /// </summary>
        public static Vector3 GetRoadLaneOffset(GALSATIXWayPointData wpData, float roadLaneIndex)
        {
            if (wpData == null || Mathf.Approximately(roadLaneIndex, 0f))
            {
                return Vector3.zero;
            }
            if (roadLaneIndex > 0)
            {
                return roadLaneIndex * Mathf.Abs(wpData.RightRoadWidth / wpData.RightRoadlaneCount) * wpData.RightNormal;
            }
            else if (roadLaneIndex < 0)
            {
                return roadLaneIndex * Mathf.Abs(wpData.LeftRoadWidth / wpData.LeftRoadlaneCount) * wpData.RightNormal;
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Interpolates the side's total width by lerpValue but divides by nextData's lane count
        /// and uses nextData's RightNormal. Example: right widths 6 and 8, lerp 0.5, index 1, next
        /// count 2 gives 7 * 1 / 2 = 3.5 along that normal; a null nextData falls back to
        /// GetRoadLaneOffset on previousData.
        /// </summary>
        public static Vector3 GetLerpRoadLaneOffset(GALSATIXWayPointData previousData, GALSATIXWayPointData nextData, float lerpValue, float roadLaneIndex)
        {
            if (previousData == null || Mathf.Approximately(roadLaneIndex, 0f))
            {
                return Vector3.zero;
            }
            if (nextData == null)
            {
                return GetRoadLaneOffset(previousData, roadLaneIndex);
            }
            float clampLerpValue = Mathf.Clamp(lerpValue, 0f, 1f);
            if (roadLaneIndex > 0)
            {
                float totalRoadWidth = Mathf.Lerp(previousData.RightRoadWidth, nextData.RightRoadWidth, clampLerpValue);
                return totalRoadWidth * roadLaneIndex / nextData.RightRoadlaneCount * nextData.RightNormal;
            }
            else if (roadLaneIndex < 0)
            {
                float totalRoadWidth = Mathf.Lerp(previousData.LeftRoadWidth, nextData.LeftRoadWidth, clampLerpValue);
                return totalRoadWidth * roadLaneIndex / nextData.LeftRoadlaneCount * nextData.RightNormal;
            }
            else
            {
                return Vector3.zero;
            }
        }

        /// <summary>
        /// Moves the index forward while crtWorldPos is on the forward side of each checked
        /// waypoint, up to RemapNewIndexMaxCount, and returns the last index that passed. A null or
        /// empty list, or a failure at currentPosIndex itself, returns currentPosIndex; loop paths
        /// wrap modulo the count, and open paths clamp to the last waypoint, which then repeats.
        /// </summary>
        public static int RemapNewPositionIndex(List<GALSATIXWayPointData> pathList, Vector3 crtWorldPos, int currentPosIndex, bool isLoopPath)
        {
            if (Utils.IsListNullOrEmpty(pathList))
            {
                return currentPosIndex;
            }
            int resIndex = currentPosIndex;
            for (int i = 0; i < PRKAIConstData.RemapNewIndexMaxCount; i++)
            {
                int runningIndex = isLoopPath ? (currentPosIndex + i) % pathList.Count : Mathf.Clamp(currentPosIndex + i, 0, pathList.Count - 1);
                GALSATIXWayPointData itemData = pathList[runningIndex];
                if (itemData.IsForwardSide(crtWorldPos))
                {
                    resIndex = runningIndex;
                }
                else
                {
                    break;
                }
            }
            return resIndex;
        }

        /// <summary>
        /// Distance along the waypoint normal, taken as absolute so positions behind count too,
        /// scaled by routeLengthRatio and clamped to [0, SegmentLength * routeLengthRatio]; null
        /// data gives 0.
        /// </summary>
        public static float ProjectPathLengthToCurrentWayPoint(GALSATIXWayPointData crtWD, Vector3 crtWorldPos)
        {
            if (crtWD == null)
            {
                return 0f;
            }
            Vector3 distanceVector = crtWorldPos - crtWD.CenterPosition;
            return Mathf.Clamp(Mathf.Abs(Vector3.Dot(distanceVector,crtWD.Normal)) * crtWD.routeLengthRatio,0f,crtWD.SegmentLength * crtWD.routeLengthRatio);
        }

        /// <summary>
        /// Total sideways width crossed between two lane indices, one lane being that side's width
        /// over its lane count. With both sides 6 wide and 2 lanes, 1 to -2 crosses 2 left lanes
        /// and 1 right lane for 2 * 3 + 1 * 3 = 9, and 0.5 to 2 crosses 1.5 right lanes for 4.5.
        /// </summary>
        public static float GetRoadWidthBetweenRoadLanes(float crtRoadLaneIndex, float targetRoadLaneIndex, float leftTotalRoadWidth, float leftTotalRoadLaneCount, float righTotalRoadWidth, float righTotalRoadLaneCount)
        {
            ///invsersed check
            float leftRoadLaneCount = 0f;
            float rightRoadLaneCount = 0f;
            if (crtRoadLaneIndex >= 0f && targetRoadLaneIndex >= 0f)
            {
                rightRoadLaneCount = Mathf.Abs(targetRoadLaneIndex - crtRoadLaneIndex);
            }
            else if (crtRoadLaneIndex <= 0f && targetRoadLaneIndex <= 0f)
            {
                leftRoadLaneCount = Mathf.Abs(targetRoadLaneIndex - crtRoadLaneIndex);
            }
            else if (crtRoadLaneIndex > 0f && targetRoadLaneIndex < 0f)
            {
                leftRoadLaneCount = Mathf.Abs(targetRoadLaneIndex);
                rightRoadLaneCount = crtRoadLaneIndex;
            }
            else
            {
                // Remaining case: current index left of centre, target right of it.
                leftRoadLaneCount = Mathf.Abs(crtRoadLaneIndex);
                rightRoadLaneCount = targetRoadLaneIndex;
            }
            return leftRoadLaneCount * leftTotalRoadWidth / leftTotalRoadLaneCount + rightRoadLaneCount * righTotalRoadWidth / righTotalRoadLaneCount;
        }

        public static float GetRoadWidthBetweenRoadLanes(float crtRoadLaneIndex, float targetRoadLaneIndex, GALSATIXWayPointData wpData)
        {
            if (wpData == null)
            {
                return 0f;
            }
            return GetRoadWidthBetweenRoadLanes(crtRoadLaneIndex, targetRoadLaneIndex, wpData.LeftRoadWidth, wpData.LeftRoadlaneCount, wpData.RightRoadWidth, wpData.RightRoadlaneCount);
        }

        /// <summary>
        /// Clamps posIndex into the list; returns float.MinValue for a null or empty list, null
        /// waypoint data, or a position not on the waypoint's forward side.
        /// </summary>
        public static float ProjectRoadLaneIndex(List<GALSATIXWayPointData> pathDataList, int posIndex, Vector3 crtPosition)
        {
            if (Utils.IsListNullOrEmpty(pathDataList))
            {
                return float.MinValue;
            }
            int currentIndex = Mathf.Clamp(posIndex, 0, pathDataList.Count - 1);
            GALSATIXWayPointData wpData = pathDataList[currentIndex];
            if (wpData == null || !wpData.IsForwardSide(crtPosition))
            {
                return float.MinValue;
            }
            return ProjectRoadLaneIndex(wpData, crtPosition);
        }

        /// <summary>
        /// wpData must be non-null, since this overload does not check it.
        /// </summary>
        public static float ProjectRoadLaneIndex(GALSATIXWayPointData wpData, Vector3 crtPosition)
        {
            Vector3 leftRoadSideTarget = wpData.CenterPosition - wpData.RightNormal * wpData.LeftRoadWidth;
            Vector3 distanceVector = crtPosition - leftRoadSideTarget;
            if (Mathf.Approximately(distanceVector.sqrMagnitude, 0f))
            {
                return -wpData.LeftRoadlaneCount;
            }

            float reverseProjectedLength = Vector3.Dot(distanceVector, wpData.RightNormal);
            if (reverseProjectedLength < wpData.LeftRoadWidth)
            {
                return Mathf.Clamp(-(wpData.LeftRoadWidth - reverseProjectedLength) * wpData.LeftRoadlaneCount / wpData.LeftRoadWidth, -wpData.LeftRoadlaneCount, wpData.RightRoadlaneCount);
            }
            else
            {
                return Mathf.Clamp((reverseProjectedLength - wpData.LeftRoadWidth) * wpData.RightRoadlaneCount / wpData.RightRoadWidth, -wpData.LeftRoadlaneCount, wpData.RightRoadlaneCount);
            }
        }

        /// <summary>
        /// Compares the width from rlIndex to the leftmost lane with the width to the rightmost
        /// lane and picks the wider side, with ties going Right. Both sides 6 wide with 2 lanes and
        /// rlIndex 1 give 9 against 3, so Left.
        /// </summary>
        public static eTurnDirection RaycastTurnDirection(float rlIndex, GALSATIXWayPointData wpData)
        {
            if (wpData == null)
            {
                return eTurnDirection.UnTurn;
            }
            float leftSidePathWidth = GetRoadWidthBetweenRoadLanes(rlIndex, -wpData.LeftRoadlaneCount, wpData.LeftRoadWidth, wpData.LeftRoadlaneCount, wpData.RightRoadWidth, wpData.RightRoadlaneCount);
            float rightSidePathWidth = GetRoadWidthBetweenRoadLanes(rlIndex, wpData.RightRoadlaneCount, wpData.LeftRoadWidth, wpData.LeftRoadlaneCount, wpData.RightRoadWidth, wpData.RightRoadlaneCount);
            return leftSidePathWidth > rightSidePathWidth ? eTurnDirection.Left : eTurnDirection.Right;
        }

        /// <summary>
        /// Only the y component of the cross product is used, so just the horizontal plane counts.
        /// In Unity's axes, start at the origin, end (0,0,1) and point (1,0,0) give c.y = 1, Right;
        /// near-collinear points with |c.y| at most 0.001 give UnTurn.
        /// </summary>
        public static eTurnDirection GetPointSideForSegment(Vector3 startPoint, Vector3 endPoint, Vector3 point)
        {
            Vector3 a = endPoint - startPoint;
            Vector3 b = point - startPoint;
            Vector3 c = Vector3.Cross(a, b);
            if (c.y > 0.001f)
            {
                return eTurnDirection.Right;
            }
            else if (c.y < -0.001f)
            {
                return eTurnDirection.Left;
            }
            return eTurnDirection.UnTurn;
        }

        /// <summary>
        /// Null data leaves rlIndex unchanged.
        /// </summary>
        public static float ClampRoadLaneIndex(float rlIndex, GALSATIXWayPointData wpData)
        {
            if (wpData == null)
            {
                return rlIndex;
            }
            return Mathf.Clamp(rlIndex, -wpData.LeftRoadlaneCount, wpData.RightRoadlaneCount);
        }

        /// <summary>
        /// Example: speed 60 gives 60 * 0.15 = 9; speed 20 gives 3, raised to 5; speed 200 gives
        /// 30, capped at 15.
        /// </summary>
        public static float GetPredicateLength(float speed)
        {
            return Mathf.Clamp(speed * PRKAIConstData.FollowPathPredictionDisToSpeed, PRKAIConstData.FollowPathPredictionDisMinValue, PRKAIConstData.FollowPathPredictionDisMaxValue);
        }
    }
}
