/*
 * A road object's list of named waypoint positions, used to find the waypoint closest to a given
 * point. SelectNearestPoint scans PointsData by squared distance, looks the chosen name up in the
 * scene and returns that object's WayPointItem.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GALSATIX
{
    [System.Serializable]
    public class GALSATIXRoadMappingData
    {
        public string WayPointName = string.Empty;
        public Vector3 WorldPosition = Vector3.zero;
    }

    public class GALSATIXRoadMappingItem : GALSATIXBaseItem
    {
        public WayPointManager WPManager;
        public List<GALSATIXRoadMappingData> PointsData = new List<GALSATIXRoadMappingData>();

        /// <summary>
        /// Ties keep the earlier entry. Null comes back for an empty list, an empty nearest name, a
        /// name that cannot be found in the scene, or an object without a WayPointItem.
        /// </summary>
        public WayPointItem SelectNearestPoint(Vector3 pos)
        {
            if (Utils.IsListNullOrEmpty(PointsData))
            {
                return null;
            }

            float minDistance = float.MaxValue;
            string selectedName = string.Empty;
            for (int i = 0; i < PointsData.Count; ++i)
            {
                float distance = Vector3.SqrMagnitude(pos - PointsData[i].WorldPosition);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    selectedName = PointsData[i].WayPointName;
                }
            }

            if (string.IsNullOrEmpty(selectedName))
            {
                return null;
            }

            // GameObject.Find searches only active objects and returns the first one with a
            // matching name.
            GameObject go = GameObject.Find(selectedName);
            if (null == go)
            {
                return null;
            }
            return go.GetComponent<WayPointItem>();
        }

        private void OnDestroy()
        {
            WPManager = null;
            PointsData?.Clear();
            PointsData = null;
        }
    }
}
