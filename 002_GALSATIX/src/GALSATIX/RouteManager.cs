/*
 * Builds a static way-point graph from a transform hierarchy and derives routes through it.
 * InitRouteManager must run first: it keys every WayPointItem below the root by its hierarchy
 * path, assigns integer IDs in sorted key order, and links each node to its neighbours through
 * sibling order and '_branch' child groups. It then fills AllFullPaths from a Graph enumeration or
 * from a route config text. GetAllDrivablePaths cuts those full paths down to a start-to-end span,
 * and the sorting and filtering helpers order and prune the results. All state is static and
 * shared, and Clear drops it.
 */
using UnityEngine;
using System.Collections.Generic;
using GALSATIX;
using System.Linq;


namespace GALSATIX{

    public class RouteManager {
    
        public RouteManager()
        {
            
        }
        
        
        /// <summary>
        /// Root of the way-point hierarchy; every node ID is a path relative to it, built by
        /// GALSATIXUtils.GetHierarchyName.
        /// </summary>
        private static Transform WayPointMgrRootGo = null;
        /// <summary>
        /// Keyed by the slash-joined path below the root; filled by InitRouteManager and set to
        /// null by Clear.
        /// </summary>
        public static Dictionary<string, WayPointItem> WayNodeDic;//参数一定要选择预支到顶部 加快速度 不要创建一次就是一个string 这样分配内存速度比较慢
        /// <summary>
        /// Each RouteItem is a whole sequence of way points; GetAllDrivablePaths cuts spans out of
        /// these.
        /// </summary>
        public static List<RouteItem> AllFullPaths;
        public static WayPointManager RootWPMgr;//挂载waypoint 脚本的整个物体
        
	
		/// <summary>
		/// After this, WayNodeDic and AllFullPaths are null, so lookups and path queries fail until
		/// InitRouteManager runs again.
		/// </summary>
		public static void Clear()
		{
			WayPointMgrRootGo = null;
			RootWPMgr = null;
			
			if(WayNodeDic != null)
            {
				WayNodeDic.Clear();	
			}
            WayNodeDic = null;


            Utils.DisposeList<RouteItem>(AllFullPaths);
			AllFullPaths = null;			
		}
        
        /**
         * public api for a route manager!
         * @param RootWPManager the roote transform
         * @param routeDataFileName the route data file, or empty to calculate all the paths
         */
        public static void InitRouteManager(Transform RootWPManager, string routeDataFileName) {
            // Real time is used so the logged duration does not depend on the time scale.
            float startTime = Time.realtimeSinceStartup;
			
			// Both collections are replaced by new objects, so any references kept from an earlier
			// initialisation still point to the old contents.
			WayNodeDic = new Dictionary<string, WayPointItem>();
			AllFullPaths = new List<RouteItem>();
			
			WayPointMgrRootGo = RootWPManager;
			// RootWPManager must not be null; if it has no WayPointManager component, RootWPMgr is
			// left null.
			RootWPMgr = WayPointMgrRootGo.GetComponent<WayPointManager>();

			//Clear all stored waypoints in pool
			WayNodeDic.Clear();
            
			//Init variable of "WayNodeDic"
            Dictionary<string, Transform> all_trans = GALSATIXUtils.GetAllChildrenHierarchyDictionary(WayPointMgrRootGo.transform);
            // Sorting by path string makes the integer IDs repeatable from run to run; string
            // order puts "10" before "2".
            SortedDictionary<string, Transform> all_trans_sorted = new SortedDictionary<string, Transform>();
            foreach(var kv in all_trans) {
                all_trans_sorted.Add(kv.Key, kv.Value);
            }
            
            int count = 0;
            foreach (var item in all_trans_sorted)
            {                
                // Transforms without a WayPointItem get no ID and are left out of the graph.
                WayPointItem wayitem = item.Value.GetComponent<WayPointItem>();
                if (null == wayitem)
                {
                    continue;
                }
                
				if(WayNodeDic.ContainsKey(item.Key))
				{
					CAppLogPrint.ThrowExceptionFormat("Key:{0} has existed!", item.Key);
				}
				// IntegerID is the node's position in sorted order, 0..n-1, and SetAllFullPaths
				// uses the same numbers as Graph vertex indices.
				wayitem.IntegerID = count;
				wayitem.NodeID = item.Key;
                WayNodeDic.Add(item.Key, wayitem);
                
				++count;
			}
			
			//构建完整的链接关系
            foreach (var item in WayNodeDic)
            {
				Transform curWPNode = item.Value.transform;//Transform
				
				// Links are built only after every node is in WayNodeDic, because both lookups
				// find neighbours through it; NextWayNodeList must be filled before
				// SetAllFullPaths, since IsIConnectToJ reads it.
				item.Value.LastWayNodeList = GetLastWayPointItemList(item);
				item.Value.NextWayNodeList = GetNextWayPointItemList(item);
            }
			//Calculate all the path from start to end!
			SetAllFullPaths(routeDataFileName);
			
			CAppLogPrint.InfoFormat("此次全路径规划花费的时间为:{0}s", Time.realtimeSinceStartup - startTime);
			// The memory figure is an estimate, not a measurement: the path count squared times 32
			// bytes, in kilobytes; 16 paths log 8k.
			CAppLogPrint.InfoFormat("此次全路径规划占用内存为:{0}k", (AllFullPaths.Count*AllFullPaths.Count*4.0f*8.0f)/1024.0f);
        }

		//get all waypontmanager in the scene
		public static WayPointManager[] GetWayPointManagers()
		{
			// WayPointMgrRootGo must already be set by InitRouteManager; the root and all its
			// descendants are searched, and an empty result is reported through
			// GALSATIXLogs.ThrowExceptionFormat.
			WayPointManager[] wpmgrs = WayPointMgrRootGo.GetComponentsInChildren<WayPointManager>();
			if(null == wpmgrs || 0 == wpmgrs.Length)
			{
				GALSATIXLogs.ThrowExceptionFormat("There is no WayPointManager!");
			}
			
			return wpmgrs;
		}
       
        /// <summary>
        /// Predecessors come from three sources: the previous sibling in numeric order, the
        /// grandparent way point when the parent's name contains '_branch', and any BranchEnd node
        /// whose ConnectedWayPointNode is this node.
        /// </summary>
        public static List<WayPointItem> GetLastWayPointItemList(KeyValuePair<string, WayPointItem> kv)
        {
            string startPointName = kv.Key;
            Transform startPointTransform = kv.Value.transform;
            List<WayPointItem> ret = new List<WayPointItem>(); 
            //Collect previous waypointitem
            Transform parTransform = startPointTransform.parent;
            if (null != parTransform) {
                List<Transform> brotherTrans = GALSATIXUtils.GetWayPointManagerDirectResortChildrenTransforms(
                    parTransform.gameObject);
                // The search stops at this node; the lowest-numbered child (i == 0) has no sibling
                // predecessor.
                for(int i=0;i<brotherTrans.Count;++i) {
                    if(startPointTransform == brotherTrans[i]) {
                        if(i > 0) {
                            string id = GALSATIXUtils.GetHierarchyName(WayPointMgrRootGo, brotherTrans[i-1]);
                            if(WayNodeDic.ContainsKey(id)) {
                                ret.Add(WayNodeDic[id]);
                            }
                        }
                        break;
                    }
                }
            }
            if (null != parTransform) { //这是分支的第一个节点,链接回去
                Transform grantTransform = parTransform.parent;
                // A node under a container such as 3_branch0, whose grandparent is way point 3,
                // gets way point 3 as a predecessor; a grandparent without a WayPointItem adds
                // nothing.
                if(null != grantTransform && parTransform.name.Contains("_branch")) { //这是分支的第一个节点
                    if( null != grantTransform.GetComponent<WayPointItem>()) { //连上去的节点是真正的节点
                        string id = GALSATIXUtils.GetHierarchyName(WayPointMgrRootGo, grantTransform);
                        if(WayNodeDic.ContainsKey(id)) {
                            ret.Add(WayNodeDic[id]);
                        }
                    }

                }
            }
            // if is branch end node,add it to the list
            foreach (var item in WayNodeDic)
            {
                // A BranchEnd node rejoins at its ConnectedWayPointNode, so it becomes a
                // predecessor of that node; this scan over every node makes link building
                // quadratic in the node count.
                if( WayBranchType.BranchEnd == item.Value.WPBranchType
                && kv.Value == item.Value.ConnectedWayPointNode) 
                {
                    ret.Add(item.Value);
                }
            }
            return ret;
        }
        /// <summary>
        /// Successors are the next sibling in numeric order, the first child of each non-empty
        /// '_branch' container directly under this node, and this node's ConnectedWayPointNode when
        /// this node is a BranchEnd.
        /// </summary>
        public static List<WayPointItem> GetNextWayPointItemList(KeyValuePair<string, WayPointItem> kv)
        {
            // 1 direct 2 children’s parallels(named somepoint_branch0 somepoint_branch1 " Parallels" mean all the branches parallel with somepoint_branch)
            //direct son
            string startPointName = kv.Key;
            Transform startPointTransform = kv.Value.transform;
            
            List<WayPointItem> ret = new List<WayPointItem>();

            //Collect next waypointitem
            Transform parTransform = startPointTransform.parent;
            if(null != parTransform) 
            {
                List<Transform> brotherTrans = GALSATIXUtils.GetWayPointManagerDirectResortChildrenTransforms(
                    parTransform.gameObject);
                for (int i = 0; i < brotherTrans.Count; ++i)
                {
                    // The last sibling has no next sibling here, so only branch containers or a
                    // BranchEnd link can lead on from it.
                    if(startPointTransform == brotherTrans[i] && i < brotherTrans.Count-1)
                    {
                        string id = GALSATIXUtils.GetHierarchyName(WayPointMgrRootGo, brotherTrans[i+1]);
                        if(WayNodeDic.ContainsKey(id)) 
                        {
                            ret.Add(WayNodeDic[id]);
                        }
                        break;
                    }
                }
            }
			
            List<Transform> childTrans = GALSATIXUtils.GetWayPointManagerDirectResortChildrenTransforms(
                startPointTransform.gameObject);
            //if null its the last node
			if(null != childTrans)
			{
				foreach (Transform child in childTrans)
				{
					//if has parallels and has children
					if( child.name.Contains("_branch")
					 && child.childCount > 0)
					{
						//brother
						List<Transform> brotherTrans = GALSATIXUtils.GetWayPointManagerDirectResortChildrenTransforms(child.gameObject);
						// Only the lowest-numbered child of each branch is linked; later children
						// are reached through their own sibling links.
						string brotherName = GALSATIXUtils.GetHierarchyName(WayPointMgrRootGo, brotherTrans[0]);
						if(WayNodeDic.ContainsKey(brotherName)) 
						{
							ret.Add(WayNodeDic[brotherName]);
						}
					}
				}
			}
			// if is branch end node,add it to the list
			foreach (var item in WayNodeDic)
			{
				// The condition depends on kv only for the branch type, so a BranchEnd node adds
				// its ConnectedWayPointNode at most once, and only if that node is in WayNodeDic.
				if( WayBranchType.BranchEnd == kv.Value.WPBranchType
				 && kv.Value.ConnectedWayPointNode == item.Value) 
				{
					ret.Add(item.Value);
				}
			}
            return ret;
        }
        
        
        /// <summary>
        /// Without a file name the paths are enumerated from the link graph; otherwise each line of
        /// the config text that yields at least one known node becomes one path.
        /// </summary>
        private static void SetAllFullPaths(string routeDataFileName)
        {
            AllFullPaths.Clear();
            if(string.IsNullOrEmpty(routeDataFileName))
            {
            	// Vertex indices match IntegerID, which InitRouteManager assigns as 0..Count-1.
            	int nodeNumber = WayNodeDic.Count;
				Graph graph = new Graph(nodeNumber);
				
				//Create a directed graph with the data aquired from p6 manager
				for (int i = 0; i < nodeNumber; i++)
				{
					// Every ordered pair is tested, and each test scans the whole dictionary, so
					// this is cubic in the node count; IsIConnectToJ runs twice for each edge
					// found.
					for (int j = 0; j < nodeNumber; j++)
					{
						if (IsIConnectToJ(i, j) > 0)
						{
							// The edge weight is the value IsIConnectToJ returns, which is 1 for
							// every edge added here.
							graph.EdgeData.Add(new KeyValuePair<int, int>(i, j), IsIConnectToJ(i, j));
						}
					}
				}
				
				// Each returned path is a list of vertex indices, which are turned back into way
				// points through their IntegerID.
				List<List<int>> pathes = graph.GetAllPaths();
				//Calculate all the path from start to end
				foreach (List<int> path in pathes)
				{
					RouteItem rItem = new RouteItem();
					foreach(int wayID in path) 
					{
						WayPointItem wayPoint = GetWayPointItemWithIntegerID(wayID);
						if(null == wayPoint)
						{
							CAppLogPrint.ThrowExceptionFormat("WayPointItem with integer id {0} is null!", wayID);
						}
						
						rItem.WayPointList.Add(wayPoint);
					}
					AllFullPaths.Add(rItem);
				}
				graph.PrintAllPathsFromStartToEnd();
            }
            else//load the full path from our route data file
            {
                string _configPRKIOFileText = Resource.ResourceManager.LoadConfigResource("routeconfig", 
                    routeDataFileName, LoadedAssetType.AssetType_ConfigText);
				
                string[] configTextLine = GALSATIXUtils.SplitByChar(_configPRKIOFileText, '\n');
                foreach(var one in configTextLine)
                {
                    RouteItem rItem = new RouteItem();
                    if(!string.IsNullOrEmpty(one))
                    {
                        // Node IDs on a line are separated by '>', so the line "1>2>3" becomes a
                        // route through the way points whose NodeID is 1, 2 and 3.
                        string[] ids = GALSATIXUtils.SplitByChar(one, '>');
                        foreach(var id in ids)
                        {
                            WayPointItem wayPoint = GetWayPointItemWithStringID(id);
                            // Unknown IDs are skipped without notice; a route keeps only the
                            // matching nodes, and routes left with none are not added.
                            if(null != wayPoint)
                            {
                                rItem.WayPointList.Add(wayPoint);
                            }
                        }
                        
                    }
                    if(rItem.WayPointList.Count > 0) {
                        AllFullPaths.Add(rItem);
                    }
                }
            }
        }
        
        public static WayPointItem GetWayPointItemWithStringID(string id) 
        {
            // NodeID equals the dictionary key, so this finds the same item as WayNodeDic[id], but
            // by linear scan, and it returns null for an unknown ID instead of throwing.
            foreach(var kv in WayNodeDic)
            {
                if(kv.Value.NodeID == id) 
                {
                    return kv.Value;
                }
            }
            
            return null;
        }
        
        
        public static WayPointItem GetWayPointItemWithIntegerID(int i) 
        {
            // Linear scan over all nodes; returns null when no node has that IntegerID.
            foreach(var kv in WayNodeDic)
            {
                if(kv.Value.IntegerID == i)
                {
                    return kv.Value;
                }
            }
            
            return null;
        }

        /**
         * @return 2 types,0 not , 1 directly
         */
        public static int IsIConnectToJ(int i, int j) 
        {
            // Finds both nodes by IntegerID in one pass and returns 1 only when j is in i's
            // NextWayNodeList, so edges follow successor links and have a direction.
            WayPointItem nodeI = null, nodeJ = null;
            foreach (var item in WayNodeDic)
            {
                if (item.Value.IntegerID == i) {
                    nodeI = item.Value;
                }    
                if (item.Value.IntegerID == j) {
                    nodeJ = item.Value;
                }
            }

            if(nodeI != null && nodeJ != null && nodeI.NextWayNodeList.Contains(nodeJ)) {
                return 1;
            }

            return 0;
        }
        
        /**
		 * 这里面的路径包含开始点和结束点
		 * a path([1,2,3,4,5]) means: 1->2->3->4->5 
		 */
        
        public static List<RouteItem> GetAllDrivablePaths(WayPointItem startPoint, WayPointItem endPoint, ePathDirection pathDirection)
        {
        	// For each full path, copies the span from the first startPoint up to the next
        	// endPoint: [1,2,3,4] with start 2 and end 4 gives [2,3,4]. When endPoint does not
        	// come after startPoint, copying goes on from the path's beginning up to endPoint, so
        	// start 3 and end 1 give [3,4,1].
        	if(null == startPoint)
			{
				CAppLogPrint.ThrowExceptionFormat("Start Point is null!");
			}
			
			if(null == endPoint)
			{
				CAppLogPrint.ThrowExceptionFormat("End Point is null!");
			}
			
            // For Opposite the two points are swapped, so the forward span is cut and then
            // reversed below; the result runs from the caller's start to the caller's end, against
            // the path direction.
            if(ePathDirection.Opposite == pathDirection)
            {
                WayPointItem temp = startPoint;
                startPoint = endPoint;
                endPoint = temp;
            }
			
            //Set saveStartPointToEndPoint routes base on the start & end point
            List<RouteItem> saveStartPointToEndPoint = new List<RouteItem>();
            foreach (RouteItem PathList in AllFullPaths)
            {
                //Every path item
                RouteItem PathIT = new RouteItem();
                //Set the startPoint & endPoint flag
                bool isStartPointSaved = false;
                bool isEndPointSaved = false;
                foreach (WayPointItem Part in PathList.WayPointList)
                {
                    if (isStartPointSaved && endPoint == Part)
                    {
                        PathIT.WayPointList.Add(Part);
                        isEndPointSaved = true;
                        break;
                    }

                    if (Part == startPoint)
                    {
                        isStartPointSaved = true;
                    }

                    if (isStartPointSaved)
                    {
                        PathIT.WayPointList.Add(Part);
                    }
                }
                //if there is no endPoint data in PathIT _w_p_tr, add more point untill endpoint added.
                if (!isEndPointSaved && isStartPointSaved)
                {
                    foreach (WayPointItem Part in PathList.WayPointList)
                    {
                        PathIT.WayPointList.Add(Part);
                        if (Part == endPoint)
                        {
                            break;
                        }
                    }
                }
                //add PathIT to saveStartPointToEndPoint if valid
                if (PathIT.WayPointList.Contains(startPoint) && PathIT.WayPointList.Contains(endPoint) && PathIT.WayPointList.Count > 0)
                {
                    //Reverse the waypoint list if _Direction equals reverse
                    if(ePathDirection.Opposite == pathDirection)
                    {
                        PathIT.ReverseWayPointList();
                    }
                    //Use this function update inner properties
                    PathIT.UpdatePointDataList();
                    //Add to the checked list
                    saveStartPointToEndPoint.Add(PathIT);
                }
            }
            // j stays fixed, so each route before the last is paired with the last one: 4 routes
            // give the pairs (0,3), (1,3) and (2,3).
            for (int i = 0, j = saveStartPointToEndPoint.Count - 1; i < j; i++)
            {
                ResetRouteRatio(saveStartPointToEndPoint[i], saveStartPointToEndPoint[j]);
            }
            
            //Final check && update properties
            foreach (RouteItem PathIT in saveStartPointToEndPoint)
            {
                if (PathIT.WayPointList.Contains(startPoint) && PathIT.WayPointList.Contains(endPoint) && PathIT.WayPointList.Count > 0)
                {
                    PathIT.UpdateFullLength();
                    PathIT.CheckSeprated();
                }
            }
            
            return saveStartPointToEndPoint;
        }
        /// <summary>
        /// For each branch in cur.dicBranch, adds up target's SegmentLength for the points after
        /// the branch start's "_0" point and before its end's "_0" point. It then sets every branch
        /// point's ratio to that sum divided by totalLength: segments 4 and 6 in a branch of 20
        /// give 0.5. A branch the target never passes gives 0, and a totalLength that is not
        /// positive gives 1.
        /// </summary>
        public static void ResetRouteRatio(RouteItem cur, RouteItem target) {
            if (cur == null || target == null)
            {
                return;
            }
            float curLength = 0.0f;
            bool hasShared = false;
            foreach (var kv in cur.dicBranch)
            {
                curLength = 0.0f;
                foreach (var item in target.PointDataList)
                {
                    if (item.ID == kv.Value.startId + "_0")
                    {
                        hasShared = true;
                        continue;
                    }
                    if (hasShared && item.ID == kv.Value.endId + "_0")
                    {
                        hasShared = false;
                        break;
                    }
                    if (hasShared)
                    {
                        curLength += item.SegmentLength;
                    }
                    
                }
                float curRatio = 1;
                if (kv.Value.totalLength > 0)
                {
                    curRatio = curLength / kv.Value.totalLength;
                }
                foreach (var branchPoint in kv.Value.listPoints)
                {
                    branchPoint.SetRouteLengthRatio(curRatio);
                }
            }
        }
        /**
        * 同上，只是waypoint对象换成了string串
        */
        public static List<RouteItem> GetAllDrivablePaths(string startNodeID, string endNodeID, ePathDirection pathDirection) 
        {            
        	// Both IDs must be keys of WayNodeDic, that is, paths below the root; otherwise the
        	// dictionary lookups below fail.
        	if(!WayNodeDic.ContainsKey(startNodeID))
			{
				CAppLogPrint.ThrowExceptionFormat("Start Point with id:{0} is not included in the path Dictionary!", startNodeID);
			}
			
			if(!WayNodeDic.ContainsKey(endNodeID))
			{
				CAppLogPrint.ThrowExceptionFormat("End Point with id:{0} is not included in the path Dictionary!", endNodeID);
			}
			
        	return GetAllDrivablePaths(WayNodeDic[startNodeID], WayNodeDic[endNodeID], pathDirection);
        }
        
        /// <summary>
        /// //PathLength/PathWayPointCount ascending,default,descending/except specail start point and end point 
        /// </summary>
        /// <param name="rItList"></param>
        /// <param name="pathSortedStyle"></param>
        /// <returns></returns>
        public static List<RouteItem> Sorting(List<RouteItem> rItList, ePathSortedStyle pathSortedStyle)
        {
            // OrderBy and OrderByDescending are stable and return new lists; the default case
            // returns the caller's own list without sorting.
            switch(pathSortedStyle)
            {
                case ePathSortedStyle.PathLengthAscending:
                    return rItList.OrderBy(s => s.FullTotalLength).ToList();
                    
                case ePathSortedStyle.PathLengthDescending:
                    return rItList.OrderByDescending(s => s.FullTotalLength).ToList();

				case ePathSortedStyle.EffectiveLengthAscending:
					return rItList.OrderBy(s => s.EffectiveTotalLength).ToList();
                    
                case ePathSortedStyle.EffectiveLengthDescending:
                    return rItList.OrderByDescending(s => s.EffectiveTotalLength).ToList();
                
                default://By default there is no sorted.
                    return rItList;
            }
        }

        /// <summary>
        /// 过滤掉起点终点不一致以及长度是起点终点长度是负数的路线
        /// 并且暂时认为起点只有一个，所以如果起点重复，
        /// 那么第一个长度比较长，第二个长度比较短
        /// 只保留第二个端点，如果第一个是第二个的子集，那么删除
        /// 如果第二个是第一个的子集,那么保留第二个
        /// </summary>
        /// <param name="list"></param>
        /// <param name="startPointName"></param>
        /// <param name="endPointName"></param>
        /// <returns></returns>
        public static List<RouteItem> FliterRouteItem(List<RouteItem> list, string startPointName, string endPointName)
        {
            // The caller's list is copied and not changed, but the RouteItems are shared, and
            // their RouteIndex and IsStartPoint values are written.
            List<RouteItem> retList = new List<RouteItem>();
            retList.AddRange(list);
            for (int i = retList.Count - 1; i >= 0; --i)
            {
                // Only the end point is checked here; the loop runs backwards so RemoveAt does not
                // shift items not yet visited.
                if(!retList[i].IncludeWayPoint(endPointName))
                {
                    retList.RemoveAt(i);
                }
            }
            //1 升序排列
            retList = retList.OrderBy(s => s.LengthBetweenTwoPoints(startPointName, endPointName, true)).ToList();
            //2 删除掉源点和终点 ，源点和终点的短子集存在的
            List<string> nMap = new List<string>();
            // Going backwards through the ascending list keeps the first route met for each ID,
            // which is the longest; with lengths 5 and 9 under the same ID, 9 is kept and 5 is
            // removed.
            for (int i = retList.Count - 1; i >= 0; --i)
            {
                string islandId = retList[i].UniqueIDBetweenTwoPoints(startPointName, endPointName);
                if (!nMap.Contains(islandId))
                {
                    nMap.Add(islandId);
                }
                else
                {
                    retList.RemoveAt(i);
                }
            }
            //3 需要时候要统一编号序列，这样结果在报告界面会统一序列顺序
            for (int i = 0; i < retList.Count; i++)
            {
            	// Indices are reassigned 0..n-1 in the final ascending order.
            	retList[i].RouteIndex = i;
            }
            //4 标记开始点
            foreach (var route in retList)
            {
                for (int i = 0; i < route.PointDataList.Count; i++)
                {
                    // Only the first point of each route is flagged, and every other point is
                    // cleared.
                    route.PointDataList[i].IsStartPoint = (0 == i);
                }
            }
            
            return retList;
        }

        

        /// <summary>
        /// 过滤掉起点终点不一致 没有包含车的isportation 则为false
        /// </summary>
        /// <param name="list"></param>
        /// <param name="startPointName"></param>
        /// <param name="endPointName"></param>
        /// <returns></returns>
        public static List<RouteItem> CheckRouteItem(List<RouteItem> list, string startPointName, string endPointName)
        {
            List<RouteItem> retList = new List<RouteItem>();
            retList.AddRange(list);
            for (int i = retList.Count - 1; i >= 0; --i)
            {   
                // Unlike FliterRouteItem, both start and end must be present; routes kept are
                // marked effective, and removed routes keep their previous IsEffective value.
                if (!retList[i].IncludeWayPoint(endPointName) || !retList[i].IncludeWayPoint(startPointName))
                {
                    retList.RemoveAt(i);
                }
                else {
                    retList[i].IsEffective = true;
                }
            }
            //1 升序排列
            retList = retList.OrderBy(s => s.LengthBetweenTwoPoints(startPointName, endPointName, true)).ToList();
            return retList;
        }


        /// <summary>
        /// 全部规划完产生某个事件更新所有数据
        /// </summary>
        /// <param name="list"></param>
        public static void SetRouteItemIndex(List<RouteItem> list)
        {
            // Makes RouteIndex match each route's list position, e.g. after a new sort; list must
            // not be null.
            for (int i = 0; i < list.Count; i++)
            {
                list[i].RouteIndex = i;
            }
        }
        
        public static void PrintPathsHelpInfo(string title, List<RouteItem> allDrivablePathsList)
        {
        }

        public static void PrintMarkedInfo(List<RouteItem> allDrivablePathsList)
        {
        }
    }
}
