/*
 * Plain data holders for path prediction. They are a per-object sample snapshot, an iteration
 * state that resolves the current and next waypoint on an object's path, and a pairwise
 * intersection result. Their Reset methods refill fields from a detectable object or clear them.
 */
using UnityEngine;

namespace GALSATIX
{
    public class GALSATIXSamplePredictItem
    {
        public Vector3 CrtPosition = Vector3.zero;
        public Vector3 FuturePosition = Vector3.zero;
        public Vector3 Velocity = Vector3.zero;
        public Vector3 RightNormal = Vector3.zero;
        public float LeftTotalRoadLaneCount = 0;
        public float RighTotalRoadLaneCount = 0;

        public float LeftTotalRoadWidth = 0f;
        public float RighTotalRoadWidth = 0f;


        public Vector3 InitSize = Vector3.zero;
        public string ID = string.Empty;

        //時間評估的相關量
        public bool IsValid = false;
        public float Speed = 0;
        public float UsingTime = 0;

        /// <summary>
        /// Copies only the object's name into ID and leaves every other field as it was; a null
        /// argument changes nothing.
        /// </summary>
        public void Reset(GALSATIXDetectableObject carItem)
        {
            if (null == carItem)
            {
                return;
            }

            ID = carItem.name;
        }
    }

    public class GALSATIXSampleIterationItem
    {
        public System.Collections.Generic.List<GALSATIXWayPointData> WPDataList;
        public Vector3 Velocity = Vector3.zero;
        public Vector3 StartPos = Vector3.zero;//物件現在由Center來標記，不是pivot了
        public float Speed = 0;
        public bool IsCircle = false;
        public int CurrentPositionIndex;
        public int NextPositionIndex;
        public int WPDataCount;
        public GALSATIXWayPointData CurrtentWPData;
        public GALSATIXWayPointData NextWPData;
        public float RefRoadLaneIndex = 0;
        public float LastLeftHeadLength = 0;
        public void Reset(GALSATIXDetectableObject carItem, Vector3 startPos, float refRoadLaneIndex, float lltHeadLength)
        {
            if (null == carItem)
            {
                return;
            }
            LastLeftHeadLength = lltHeadLength;
            RefRoadLaneIndex = refRoadLaneIndex;
            // WPDataCount is read from this list, so a null path makes the Count access throw.
            WPDataList = carItem.CurrentPathWayPointDataList;
            Velocity = carItem.Velocity;
            StartPos = startPos;
            Speed = carItem.Speed;
            IsCircle = carItem.IsPathLoop;
            WPDataCount = WPDataList.Count;
            CurrentPositionIndex = carItem.PositionIndex;

            // On a looping path the next index wraps, so index 9 of 10 goes to 0. Otherwise it is
            // clamped, and the last waypoint's next index is itself (9 stays 9).
            if(IsCircle)
            {
                NextPositionIndex = (CurrentPositionIndex + 1) % WPDataCount;
            }
            else
            {
                NextPositionIndex = Mathf.Clamp(CurrentPositionIndex + 1, 0, WPDataCount - 1);
            }
            // CurrentPositionIndex is used unchecked, so it must lie within 0 to WPDataCount - 1.
            CurrtentWPData = WPDataList[CurrentPositionIndex];
            NextWPData = WPDataList[NextPositionIndex];
        }
    }

    public class GALSATIXIntersectsResultItem
    {
        public float IntersectsTime; //碰撞時間值
        public float PathLength; //兩物件後該次sample的路徑長度
        public eIntersectsType IntersectsType = eIntersectsType.None; //相交的型態
        /// <summary>
        /// Returns to no intersection, with zero time and zero path length.
        /// </summary>
        public void Reset()
        {
            IntersectsType = eIntersectsType.None;
            IntersectsTime = 0.0f;
            PathLength = 0.0f;
        }
    }
}
