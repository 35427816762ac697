/*
 * Tracks which road collider lies under the object and re-maps its position onto the waypoint path
 * when that road changes. Awake stores the starting road's name in _onRoadName. TryRemappingRoute,
 * also reached through IndexUpdate, casts down again and passes the collider to CheckOnce when the
 * name changes or when the call is forced. CheckOnce asks that road's GALSATIXRoadMappingItem for
 * its nearest waypoint and passes a point and node pair to GALSATIXWayPointPath.RoadMapping.
 * GetNearestPoint is a separate search over a WayPointManager's list.
 */
using System.Collections.Generic;
using UnityEngine;

using GALSATIX;

namespace GALSATIX
{
    public class GALSATIXPathMapping : GALSATIXBaseItem
    {
        /// <summary>
        /// Ray length for both downward casts. GetRaycastGroundCollider starts one unit above the
        /// pivot, so it reaches ground up to 1.5 units below the object. GetNearestPoint casts from
        /// the waypoint itself, so it reaches the full 2.5 units below it.
        /// </summary>
        const float RaycastMaxLength = 2.5f;

        GALSATIXWayPointPath _wpPath = null;
        LayerMask _roadLayerMask;
        Vector3 _raycastDirection = Vector3.down;
        /// <summary>
        /// 当前物体所在路的名称
        /// </summary>
        string _onRoadName = string.Empty;

        protected override void Awake()
        {
            base.Awake();

            _roadLayerMask = 1 << LayerMask.NameToLayer("wall");

            TickInterval = 0.1f;

            Collider ground = GetRaycastGroundCollider();
            if (null == ground)
            {
                GALSATIXLogs.ErrorFormat("GetRaycastGroundCollider start error!");
                return;
            }
            _onRoadName = ground.name;
        }

        /// <summary>
        /// 标定当前所在节点编号
        /// 类似路看指南针？
        /// </summary>
        public void IndexUpdate()
        {
            TryRemappingRoute();
        }

        protected virtual void CheckOnce(Collider col)
        {
            GALSATIXLogs.ErrorFormat("name = {0}执行一次路径映射逻辑，所在路的名称:{1}", name, col.name);
            // Nothing is mapped until TryRemappingRoute has fetched the GALSATIXWayPointPath.
            if (null == _wpPath)
            {
                return;
            }

            var roadMapping = col.gameObject.GetComponent<GALSATIXRoadMappingItem>();
            if (null != roadMapping)
            {
                WayPointItem point = roadMapping.SelectNearestPoint(transform.position);
                if (point == null)
                {
                    return;
                }
                // On a road whose manager name contains "_branch", the first previous node whose
                // NodeID contains that manager name wins. If none matches, control falls through
                // to the connected-node check below.
                if (point.LastWayNodeList != null && roadMapping.WPManager.name.Contains("_branch"))
                {
                    foreach (var node in point.LastWayNodeList)
                    {
                        if (node.NodeID.Contains(roadMapping.WPManager.name))
                        {
                            _wpPath.RoadMapping(point, node);
                            return;
                        }
                    }
                }
                // With no connected node, the point is passed as its own node.
                if (point.ConnectedWayPointNode != null)
                {
                    _wpPath.RoadMapping(point, point.ConnectedWayPointNode);
                }
                else
                {
                    _wpPath.RoadMapping(point, point);
                }
            }
        }

        public WayPointItem GetNearestPoint(WayPointManager wpMgr, GameObject roadGo)
        {
            if (null == wpMgr)
            {
                return null;
            }

            List<Transform> wpList = wpMgr.WayPointList;

            float nearestSqrDist = float.MaxValue;
            WayPointItem nearestPoint = null;

            for (int i = 0; i < wpList.Count; ++i)
            {
                var wp = wpList[i];
                // Squared distances order the waypoints the same way real distances would, without
                // a square root. The strict comparison below keeps the earlier waypoint on ties.
                float sqrMagnitude = Vector3.SqrMagnitude(transform.position - wp.position);
                WayPointItem wpi = wp.GetComponent<WayPointItem>();

                RaycastHit outHit;

                // The ray starts at the waypoint, not one unit above it, and the hit must be the
                // exact roadGo object. Import and fork points are skipped even when they are
                // nearest, and if no waypoint passes, null is returned.
                if (Physics.Raycast(wpi.transform.position, _raycastDirection, out outHit, RaycastMaxLength,_roadLayerMask)
                    && outHit.collider.gameObject == roadGo
                    && sqrMagnitude < nearestSqrDist
                    //至少与当前物体在同一条路上还不够，还有:
                    //1)wpi不能是汇入点。比如，物体在路口上，却因为检测到同路上的机器要内汇入它的路，所以寻路算法决定强制内汇入了
                    //2)wpi不能是分叉点。
                    &&
                    (!wpi.IsImportPoint)
                    &&
                    (!wpi.IsForkRoad)
                  )
                {
                    nearestSqrDist = sqrMagnitude;
                    nearestPoint = wpi;
                }
            }

            if (null != nearestPoint)
            {
                GALSATIXLogs.ErrorFormat("nearest point name = {0}", nearestPoint.name);
            }
            return nearestPoint;
        }

        /// <summary>
        /// 返回当前所在路的碰撞器
        /// 用ground tag
        /// 不一定会返回当前Racer所在区域的碰撞器！
        /// </summary>
        /// <returns></returns>
        Collider GetRaycastGroundCollider()
        {
            RaycastHit hit;
            if (Physics.Raycast(transform.position + new Vector3(0, 1, 0), Vector3.down, out hit, RaycastMaxLength, _roadLayerMask))
            {
                // The hit must be tagged "Ground" and carry a GALSATIXRoadMappingItem, because
                // CheckOnce needs that component.
                if (hit.collider.CompareTag("Ground") && null != hit.collider.GetComponent<GALSATIXRoadMappingItem>())
                {
                    return hit.collider;
                }
            }
            return null;
        }

        /// <summary>
        /// 所在路变化或强制更新时，重新匹配位置，也就是路径
        /// </summary>
        public void TryRemappingRoute(bool forceUpdate = false)
        {
            // The path component is fetched lazily here. CheckOnce returns early while it is null,
            // so nothing is mapped until this lookup has succeeded.
            if (null == _wpPath)
            {
                _wpPath = GetComponent<GALSATIXWayPointPath>();
            }

            Collider ground = GetRaycastGroundCollider();
            if (null != ground)
            {
                // Roads are compared by name, so two different colliders with the same name count
                // as the same road. forceUpdate skips the comparison and maps again.
                if (forceUpdate || _onRoadName != ground.name)
                {
                    _onRoadName = ground.name;
                    CheckOnce(ground);
                }
            }
        }
    }
}
