/*
 * Defines a road waypoint node that stores its graph links, route membership, lane half-widths and
 * a cached world-space pose, along with the sampled path data that WayPointManager builds from it.
 * Start caches the pose through ResetCenter, finds the fork waypoint when this node sits inside a
 * branch manager, and looks up optional path options. The manager writes WayPointData (the key
 * sample at this node) and InterpolationDataDic (the in-between samples toward each neighbour),
 * and it reads the cached edges and tangent back through the properties. OnDestroy releases the
 * cached lists and drops every node reference.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GALSATIX
{

    [AddComponentMenu("Racing Game Kit/Waypoint/Waypoint Item")]
    [ExecuteInEditMode]
    public class WayPointItem : ItemBase
    {
        /// <summary>
        /// Read by WayPointManager on a branch's last child: when this is BranchEnd,
        /// ConnectedWayPointNode names the node where the branch rejoins, and the manager appends
        /// that node to the branch's spline.
        /// </summary>
        public WayBranchType WPBranchType;
        public WayPointItem ConnectedWayPointNode;

        public eCheckPointType CheckPointType = eCheckPointType.Unknown;
        public int CheckPointIndex = -1;
        public int NewerGuideID = -1;
        public int TeachGuideId = -1;
        public int KeyPointHintID = -1;
        public int KeyPointIndex = -1;
        public int IntegerID = -1;
        public string NodeID = string.Empty;


        /// <summary>
        /// PrintInfo reads NodeID from each entry, so these lists are expected to hold no null
        /// items.
        /// </summary>
        public List<WayPointItem> NextWayNodeList = new List<WayPointItem>();
        public List<WayPointItem> LastWayNodeList = new List<WayPointItem>();

        public List<int> BelongRouteIndexList = new List<int>();
        /// <summary>
        /// Filled lazily in Start, and only when it was not already assigned.
        /// </summary>
        private GALSATIXSimplePathPointOptions _simplePathOption;

        [SerializeField]
        private WayPointItem _parentWpItem;
        /// <summary>
        /// Set to true by WayPointManager when this node is appended to a branch as its rejoin
        /// point.
        /// </summary>
        public bool IsImportPoint = false;

        /// <summary>
        /// LeftWide and RightWide are offsets along transform.right. ResetCenter turns them into
        /// the edge positions, and the manager lerps them across each segment.
        /// </summary>
        [HideInInspector]
        public float LeftWide = 2.0f;
        [HideInInspector]
        public float RightWide = 2.0f;
 


        [HideInInspector]
        [SerializeField, DoNotObfuscateAttribute]
        public bool SeperatedWiders = false;

        [HideInInspector, DoNotObfuscateAttribute]
        public Vector3 LeftLine;
        [DoNotObfuscateAttribute, HideInInspector]
        public Vector3 RightLine;

        private bool _isStartPoint = false;
        private bool _isEndPoint = false;
 

        [HideInInspector]
        public bool ShowIconGizmo = true;

        public GALSATIXWayPointData WayPointData;


        /// <summary>
        /// These are snapshots taken by ResetCenter. They keep their old values after the transform
        /// moves until ResetCenter runs again.
        /// </summary>
        private Vector3 _centerPos = Vector3.zero;
        private Vector3 _rightSideEdgePos = Vector3.zero;
        private Vector3 _lefttSideEdgePos = Vector3.zero;
        private Vector3 _normalizedRightTangent = Vector3.zero;



        /// <summary>
        /// Keyed by the neighbour the path data was built toward. Each list holds only the
        /// in-between samples of that segment, because the key sample at this node goes into
        /// WayPointData instead.
        /// </summary>
        public Dictionary<WayPointItem, List<GALSATIXWayPointData>> InterpolationDataDic = new Dictionary<WayPointItem, List<GALSATIXWayPointData>>();
        public Dictionary<int, bool> HaveSelected = new Dictionary<int, bool>();



        public WayPointItem ParentWpItem
        {
            get { return _parentWpItem; }
            set { _parentWpItem = value; }
        }

        public bool IsStartPoint
        {
            get { return _isStartPoint; }
            set { _isStartPoint = value; }
        }

        public bool IsEndPoint
        {
            get { return _isEndPoint; }
            set { _isEndPoint = value; }
        }

        /// <summary>
        /// True when the manager has built data from this node toward more than one neighbour, for
        /// example the next main-road node plus the first node of a branch that starts here.
        /// </summary>
        public bool IsForkRoad
        {
            get
            {
                return !Utils.IsDictionaryNullOrEmpty(InterpolationDataDic) && InterpolationDataDic.Count > 1;
            }
        }


        public Vector3 CenterPos
        {
            get { return _centerPos; }
        }

        public Vector3 RightSideEdgePos
        {
            get { return _rightSideEdgePos; }
        }

        public Vector3 LeftSideEdgePos
        {
            get { return _lefttSideEdgePos; }
        }

        public Vector3 NormalizedRightTangent
        {
            get { return _normalizedRightTangent; }
        }

        public Vector3 NormalizedForward
        {
            // Read live from the transform, unlike the cached values above.
            get { return transform.forward.normalized; }
        }

        void Start()
        {
            // Runs first so the cached edges and tangent are valid before the manager samples lane
            // widths and normals.
            ResetCenter();

            CheckParentWPItem();

            if (null == _simplePathOption)
            {
                _simplePathOption = GetComponent<GALSATIXSimplePathPointOptions>();
            }
         }

        private void OnDestroy()
        {
            ConnectedWayPointNode = null;

            if (null != NextWayNodeList)
            {
                NextWayNodeList.Clear();
            }

            if (null != LastWayNodeList)
            {
                LastWayNodeList.Clear();
            }

            if (null != BelongRouteIndexList)
            {
                BelongRouteIndexList.Clear();
            }

            _parentWpItem = null;
            WayPointData = null;


            if (null != InterpolationDataDic)
            {
                foreach (KeyValuePair<WayPointItem, List<GALSATIXWayPointData>> item in InterpolationDataDic)
                {
                    // Each cached list is disposed before the dictionary drops its keys.
                    Utils.DisposeList(item.Value);
                }

                InterpolationDataDic.Clear();
            }


            if (null != HaveSelected)
            {
                HaveSelected.Clear();
            }

        }

        /// <summary>
        /// A branch manager is a child of the waypoint it forks from. So when this node's parent
        /// has a WayPointManager, the grandparent's WayPointItem is that fork node, or null if the
        /// grandparent has none.
        /// </summary>
        private void CheckParentWPItem()
        {
            if (null != transform.parent
                && null != transform.parent.GetComponent<WayPointManager>()
                && null != transform.parent.parent)
            {
                _parentWpItem = transform.parent.parent.GetComponent<WayPointItem>();
            }
        }


        public void PrintInfo()
        {
            CAppLogPrint.InfoFormat("_______________________way node start________________________");

            CAppLogPrint.InfoFormat("NodeID = {0}", NodeID);
       



            if (!Utils.IsListNullOrEmpty(NextWayNodeList))
            {
                for (int i = 0; i < NextWayNodeList.Count; i++)
                {
                    CAppLogPrint.InfoFormat("Next node index = {0}, node id = {1}", i, NextWayNodeList[i].NodeID);
                }
            }

            if (!Utils.IsListNullOrEmpty(LastWayNodeList))
            {
                for (int j = 0; j < LastWayNodeList.Count; j++)
                {
                    CAppLogPrint.InfoFormat("Last node index = {0}, node id = {1}", j, LastWayNodeList[j].NodeID);
                }
            }

            CAppLogPrint.InfoFormat("IsStartPoint = {0}", IsStartPoint);
            CAppLogPrint.InfoFormat("IsEndPoint = {0}", IsEndPoint);
            CAppLogPrint.InfoFormat("IsForkRoad = {0}", IsForkRoad);

            CAppLogPrint.InfoFormat("_______________________way node end________________________");


        
        }


        public void ClearInterpolationDataDic()
        {
            InterpolationDataDic.Clear();
        }


        /// <summary>
        /// Example: at the origin with transform.right = (1,0,0), RightWide 2 and LeftWide 3, this
        /// gives a right edge of (2,0,0) and a left edge of (-3,0,0).
        /// </summary>
        public void ResetCenter()
        {
            _centerPos = transform.position;
            _rightSideEdgePos = transform.position + transform.right * RightWide;
            _lefttSideEdgePos = transform.position - transform.right * LeftWide;
            _normalizedRightTangent = transform.right.normalized;
        }

    }
}
