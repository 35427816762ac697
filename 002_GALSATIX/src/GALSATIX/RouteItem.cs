/*
 * Holds one driving route both as the ordered scene waypoints in WayPointList and as
 * PointDataList, per-point data built from those waypoints plus the interpolated points between
 * each pair. UpdatePointDataList rebuilds PointDataList and gathers branch stretches into
 * dicBranch. UpdateFullLength then gives each entry its cumulative distance and sets the full and
 * effective lengths that LengthBetweenTwoPoints reads. The lookups match only entries flagged
 * IsKeyPoint. ReverseWayPointList changes only WayPointList, so both update methods must run again
 * afterwards.
 */
namespace GALSATIX
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class RouteItem : IDisposable
	{
		//老路线一条
		public List<WayPointItem> WayPointList = new List<WayPointItem>();
		//生成路径网格后的一条路线,保存路径点的数据，【主要是路径点都有的四个关键属性】
		public List<GALSATIXWayPointData> PointDataList = new List<GALSATIXWayPointData>();

		public int RouteIndex = -1;
		public float SimpleTotalLength = 0.0f;
		public float FullTotalLength = 0.0f;
		public float EffectiveTotalLength = 0.0f;
		public float EffectiveStartPointLengthToFirstPoint = 0.0f;
		public bool IsReverse = false;
		public bool IsEffective = false;
		public bool IsSepratedRoute = false;

		public Dictionary<string,BranchWayPoint> dicBranch = new Dictionary<string, BranchWayPoint>();
	
		public RouteItem()
		{
			WayPointList.Clear();

			PointDataList.Clear();
		}

		public void UpdateSimplePathLength()
		{
			SimpleTotalLength = 0.0f;
			// Straight-line sum between consecutive waypoints, e.g. (0,0,0), (3,4,0), (3,4,5)
			// gives 5 + 5 = 10; fewer than two waypoints give 0.
			for (int i = 1; i < WayPointList.Count; i++)
			{
				SimpleTotalLength += Vector3.Magnitude(WayPointList[i - 1].transform.position - WayPointList[i].transform.position);
			}
		}

		/// <summary>
		/// 更新路线的,总长度、从起点到终点的长度，
		/// </summary>
		/// <param name="startIndex">Start index.</param>
		/// <param name="endIndex">End index.</param>
		public void UpdateFullLength(int startIndex = 0, int endIndex = -1)
		{
			// A negative endIndex means the whole list, and a startIndex above 0 relies on the
			// entry before it already holding its distance. FullTotalLength is read from the last
			// entry even when the range stops earlier, and an empty list puts that index out of
			// range.
			int end = (endIndex < 0 ? PointDataList.Count : endIndex);

			bool isEffectiveSegmentBegin = false;
			GALSATIXWayPointData curPointData = null;
			GALSATIXWayPointData lastPointData = null;

			//从startIndex要结束点的列表中，把生成路径格网后的每一个
			for (int i = startIndex; i < end && i < PointDataList.Count; i++)
			{
				curPointData = PointDataList[i];
				// Each distance is the previous entry's distance plus its SegmentLength scaled by
				// routeLengthRatio, e.g. 10 + 4 × 0.5 = 12.
				if (i == 0) 
				{
					// 第1个路径点，ToStartAlongPathLength 等于0
					curPointData.ToStartAlongPathLength = 0.0f;
				}
				else
				{
					//上一个路径点
					lastPointData = PointDataList[i - 1];
					//当前点的（距离起点的长度）= 上一个路径点距离起点的长度 + 当前点到上一个点的长度【一个路径点的长度】 * 该路线的长度比例
					curPointData.ToStartAlongPathLength = lastPointData.ToStartAlongPathLength + lastPointData.SegmentLength * lastPointData.routeLengthRatio;
				}

				// Only SegmentIndex 0 entries are compared: the first start-name match fixes the
				// offset, and each later end-name match overwrites EffectiveTotalLength. Neither
				// value is reset here, so without matches both keep earlier values.
				if (curPointData.SegmentIndex == 0)
				{
					//如果是第一个点 并且 下一个route不是首尾相连从 startPoint 开始,并且上一个点的ID 是起点的ID
					if (!isEffectiveSegmentBegin && curPointData.LastWayPointItem.NodeID == RacingManager.Instance.StartPointName)
					{
						isEffectiveSegmentBegin = true;
						//设置了生效的起点到第一个点的距离属性
						EffectiveStartPointLengthToFirstPoint = curPointData.ToStartAlongPathLength;
					}
					//如果是第二个点 并且 下一个route不是首尾相连从 startPoint 开始,并且上一个点的ID 是终点的ID
					else if (isEffectiveSegmentBegin && curPointData.LastWayPointItem.NodeID == RacingManager.Instance.EndPointName)
					{
						//设置了生效的长度
						EffectiveTotalLength =curPointData.ToStartAlongPathLength - EffectiveStartPointLengthToFirstPoint;
					}
				}
			}
			//该路的整个长度
			FullTotalLength = PointDataList[PointDataList.Count - 1].ToStartAlongPathLength;
		}

		public void CheckSeprated()
		{
			for (int i = 0; i < PointDataList.Count; i++)
			{
				if (null == PointDataList[i].LastWayPointItem)
				{
					continue;
				}

				GALSATIXWayPointData pointData = PointDataList[i];
				// Only a hop joining a start point and an end point, either way round, is tested;
				// it counts as separated beyond 2 units, and IsSepratedRoute is set here but never
				// cleared.
				if ((pointData.LastWayPointItem.IsStartPoint && pointData.NextWayPointItem.IsEndPoint) 
					|| (pointData.LastWayPointItem.IsEndPoint && pointData.NextWayPointItem.IsStartPoint))
				{
					pointData.IsSeperatedToNextPoint = Vector3.Magnitude(pointData.LastWayPointItem.transform.position - pointData.NextWayPointItem.transform.position) > 2.0f;

					if (pointData.IsSeperatedToNextPoint)
					{
						IsSepratedRoute = true;
						GALSATIXLogs.ErrorFormat("断头路端点(1)= {0} 端点(2){1}",pointData.ID, PointDataList[(i + 1) % PointDataList.Count].ID);
					}
				}
			}
		}
		///老路线是没有插值的，此函数，就是根据插值来生成相应的路径数据
		public void UpdatePointDataList()
		{
			//路径项目:WayPointItem   路径数据项:GALSATIXWayPointData
			PointDataList.Clear();
			dicBranch.Clear();

			// isBegin turns on at the first start-named waypoint and isLineEnd at the first
			// end-named one after it. isLineHead turns on in that same step, after the waypoint's
			// own entry but before its interpolated points.
			bool isBegin = false;
			bool isLineHead = false;
			bool isLineEnd = false;
			WayPointItem beginWayPoint = null;
			WayPointItem nextWayPoint = null;

			bool isCreate = false;
			string name=string.Empty;
			//生成路径数据：插值出来的点，和路径网格的点 是一样的结构。
			for (int i = 0; i < WayPointList.Count; i++)
			{
				//老路径上的一个点
				WayPointItem item = WayPointList[i];
				if (i + 1 < WayPointList.Count) 
				{
					nextWayPoint = WayPointList[i + 1];
				}
				else
				{
					nextWayPoint = null;
				}

				if (item.NodeID == RacingManager.Instance.StartPointName && !isBegin)
				{
					beginWayPoint = item;
					isBegin = true;
				}
				else if (item.NodeID == RacingManager.Instance.EndPointName && isBegin && !isLineEnd)
				{
					isLineEnd = true;
				}

				// The flag is set on the source before copying, so both keep it: waypoints from
				// the start through the end are marked, and after the end only the start waypoint
				// itself.
				item.WayPointData.IsRightRoadSegment = isBegin && (!isLineHead || beginWayPoint == item);

				//把老点路的属性 复制给 路径数据对象
				GALSATIXWayPointData wayPointData = item.WayPointData.Copy();

				bool isBranck = IsBranck(item, nextWayPoint);
				if(isBranck)
				{
					name = GetName(item.NodeID);
					if(!dicBranch.ContainsKey(name))
					{
						dicBranch.Add(name,new BranchWayPoint());
					}

					// Lead-in data is taken only at the first waypoint of a consecutive run of
					// branch waypoints: the previous waypoint becomes startId, and the four newest
					// entries are added newest first. This needs i ≥ 1 and at least four built
					// entries.
					if(!isCreate)
					{
						dicBranch[name].startId = WayPointList[i-1].NodeID;
						for(int j=0; j< 4; j++)
						{
							GALSATIXWayPointData pointData = PointDataList[(PointDataList.Count - 1 - j)];
							dicBranch[name].listPoints.Add(pointData);
							dicBranch[name].totalLength += pointData.SegmentLength;
						}
					}
                    isCreate = true;
					wayPointData.SetIsBranchPoint(true);
					dicBranch[name].listPoints.Add(wayPointData);
					dicBranch[name].totalLength += wayPointData.SegmentLength;
				}
				// The first non-branch waypoint after a run becomes its endId, stored under the
				// last computed name.
				if(isCreate && !isBranck)
				{
					isCreate = false;
					dicBranch[name].endId = item.NodeID;
				}
				PointDataList.Add(wayPointData);

				wayPointData.Description = item.NodeID;


				if (isLineEnd)
				{
					isLineHead = true;
				}
				if (i < WayPointList.Count - 1)
				{
					WayPointItem next = WayPointList[i + 1];
					// Each waypoint must hold interpolation data keyed by the next waypoint.
					if (!item.InterpolationDataDic.ContainsKey(next))
					{
						GALSATIXLogs.ThrowExceptionFormat("{0} can not connect to {1}", item.NodeID, next.NodeID);
					}

					//插值出来的点
					foreach (GALSATIXWayPointData interpolation in item.InterpolationDataDic[next])
					{
						// Interpolated points are marked only while isLineHead is off, so those
						// after the end waypoint are not; the flag is also left on the source
						// object.
						interpolation.IsRightRoadSegment = isBegin && !isLineHead;
						GALSATIXWayPointData copy = interpolation.Copy();
						if(isBranck)
						{
							copy.SetIsBranchPoint(true);
							dicBranch[name].listPoints.Add(copy);
							dicBranch[name].totalLength += copy.SegmentLength;
						}
						PointDataList.Add(copy);
					}
				}
				else
				{
					// The last entry then adds no length to any later distance; the change reaches
					// PointDataList because the entry is already in it by reference.
					wayPointData.SegmentLength = 0;
					wayPointData.IsEndPoint = true;
				}
			}
		}
		private string GetName(string nodeId)
		{
			// "a/b/c" gives "ab"; IDs with fewer than three parts all share the same empty name.
			var strs = nodeId.Split ('/');
			if (strs.Length < 3)
				return "";

			return strs[0] + strs[1];
		}
		private bool IsBranck(WayPointItem item, WayPointItem lastPoint)
		{
			if (item.NodeID.Contains("_branch") ) 
			{
				return true;
			}

			return false;
		}


		/// <summary>
		/// 行车路线逆转
		/// </summary>
		public void ReverseWayPointList()
		{
			WayPointList.Reverse();
		}

		public string UniqueIDBetweenTwoPoints(string startNodeID, string endNodeID)
		{
			// Joins key-point NodeIDs from the first startNodeID up to, but not including, the
			// next endNodeID: key points A, B, C, D with B and D give "BC". A missing start gives
			// an empty string; a missing end runs to the end of the list.
			bool begin = false;
			string result = string.Empty;
			foreach (GALSATIXWayPointData pointData in PointDataList)
			{
				if (pointData.IsKeyPoint)
				{
					if (begin && pointData.LastWayPointItem.NodeID == endNodeID)
					{
						break;
					}

					if (pointData.LastWayPointItem.NodeID == startNodeID)
					{
						begin = true;
					}

					if (begin)
					{
						result += pointData.LastWayPointItem.NodeID;
					}
				}
			}

			return result;
		}

		public float LengthBetweenTwoPoints(string startNodeID, string endNodeID, bool isCircleMode = true)
		{
			// Equal IDs mean a full lap in circle mode, otherwise no distance.
			if (startNodeID == endNodeID)
			{
				return isCircleMode ? FullTotalLength : 0;
			}

			GALSATIXWayPointData startPoint = WayPointDataWithNodeID(startNodeID);
			GALSATIXWayPointData endPoint = WayPointDataWithNodeID(endNodeID);

			if (startPoint != null && endPoint != null)
			{
				// Subtracts the first key-point occurrences, e.g. 80 − 30 = 50; the result is
				// negative if the end comes first.
				return endPoint.ToStartAlongPathLength - startPoint.ToStartAlongPathLength;
			}

			return 0.0f;
		}

		// 获得路径点的数据
		public GALSATIXWayPointData WayPointDataWithNodeID(string nodeID)
		{
			foreach (GALSATIXWayPointData pointData in PointDataList)
			{
				if (pointData.IsKeyPoint && pointData.LastWayPointItem.NodeID == nodeID)
				{
					return pointData;
				}
			}

			return null;
		}
		/// <summary>
		/// 当前路线点是否经过某个结点
		/// </summary>
		/// <param name="nodeID">Node I.</param>
		public bool IncludeWayPoint(string nodeID)
		{
			return null == WayPointDataWithNodeID(nodeID) ? false : true;
		}
		/// <summary>
		/// 当前路线是否路过某个路线点
		/// </summary>
		/// <returns><c>true</c>, if wayPoint item was containsed , <c>false</c> otherwise.</returns>
		/// <param name="wpIt">Wp it.</param>
		public bool ContainsWayPointItem(WayPointItem wpIt)
		{
			if (null == wpIt)
			{
				return false;
			}

			foreach (GALSATIXWayPointData pointData in PointDataList)
			{
				// Compares waypoint references, whereas IndexOfWayPointItem compares NodeIDs.
				if (pointData.IsKeyPoint && pointData.LastWayPointItem == wpIt)
				{
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// 经过该点的个数
		/// </summary>
		/// <param name="wpIt">Wp it.</param>
		public int IndexOfWayPointItem(WayPointItem wpIt)
		{
			if (null == wpIt)
			{
				return -1;
			}

			for (int i = 0; i < PointDataList.Count; i++)
			{
				// The result is a position in PointDataList, interpolated entries included, not a
				// visit count.
				if (PointDataList[i].IsKeyPoint && PointDataList[i].LastWayPointItem.NodeID == wpIt.NodeID)
				{
					return i;
				}
			}

			return -1;
		}

		public int IndexOfPointData(GALSATIXWayPointData wpData)
		{
			if (null == wpData)
			{
				return -1;
			}

			for (int i = 0; i < PointDataList.Count; i++)
			{
				// Matches by source waypoint, segment index and end flag rather than by identity,
				// so a copy finds the original's position.
				if (wpData.LastWayPointItem == PointDataList[i].LastWayPointItem && PointDataList[i].SegmentIndex == wpData.SegmentIndex && PointDataList[i].IsEndPoint == wpData.IsEndPoint)
				{
					return i;
				}
			}
			return -1;
		}

		#region IDisposable implementation

		/// <summary>
		/// To detect redundant calls
		/// </summary>
		private bool disposedValue = false;

		protected virtual void Dispose(bool disposing)
		{
			// disposedValue makes repeated calls do nothing.
			if (!disposedValue)
			{
				if (null != WayPointList)
				{
					WayPointList.Clear();
				}
				Utils.DisposeList(PointDataList);        
				disposedValue = true;
			}
		}

		// This code added to correctly implement the disposable pattern.
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~RouteItem()
		{
			Dispose(false);
		}

		#endregion
		public void PrintFormatPath()
		{
			GALSATIXLogs.ErrorFormat("【PrintFormatPath】路线index:{0} Full长度:{1},isEffitive = {2} effectiveLength = {3} IsSepratedRoute = {4}", RouteIndex, FullTotalLength, IsEffective, EffectiveTotalLength, IsSepratedRoute);
		}
	}

	/// <summary>
	/// One branch stretch: listPoints holds lead-in, branch and interpolated entries, and
	/// totalLength sums their raw SegmentLength, not scaled by routeLengthRatio.
	/// </summary>
	public class BranchWayPoint
	{
		public string startId;
		public string endId;
		public List<GALSATIXWayPointData> listPoints =new List<GALSATIXWayPointData>();
		public float totalLength;
	}
}
