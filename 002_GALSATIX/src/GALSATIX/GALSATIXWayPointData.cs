/*
 * Holds the data for one waypoint on a path: its position, the plane through it, its segment, lane
 * counts and road widths on each side, and the distance back to the path start. Setters for
 * lengths, widths and lane counts clamp negative values to zero. Setting Normal rebuilds the
 * point's plane from the current center, so the center must be set first. ResetData moves a point
 * to a new segment length and returns the change in length. Copy builds a duplicate that shares
 * the pass dictionary, and explicit disposal clears that dictionary only for the point that did
 * not borrow it.
 */
using System ;
using System.Collections.Generic;
using UnityEngine;

namespace GALSATIX
{
	public class GALSATIXWayPointData : IDisposable
	{	
		public GALSATIXWayPointData ()
		{
			_toStartAlongPathLength = 0.0f ;

			_segmentLength = 0.0f ;
			_toStartAlongPathLength = 0.0f ;

			routeLengthRatio = 1.0f ;
			IsBranchPoint = false ;
		}
		
		public string ID 
		{ 
			get { return _id;}
			set { _id = value;}
		}

		public Vector3 CenterPosition 
		{
			get { return _centerPosition;}
			set { _centerPosition = value;}
		}

		public WayPointItem LastWayPointItem 
		{
			get { return _lastWayPointItem; }
			set { _lastWayPointItem = value; }
		}
		
		public WayPointItem NextWayPointItem 
		{
			get { return _nextWayPointItem; }
			set { _nextWayPointItem = value; }
		}

		public int SegmentIndex 
		{
			get { return _segmentIndex; }
			set { _segmentIndex = value; }
		}
		
		public float SegmentLength 
		{
			get { return _segmentLength; }
			// Negative lengths are stored as zero, so -3 becomes 0; the width and lane count
			// setters below do the same.
			set { _segmentLength = Mathf.Max(0.0f, value); }
		}
		
		public Vector3 Normal  
		{
			get { return _normal; }
			set { 
				_normal = value;
				// The plane is built from the center as it is at this moment; setting
				// CenterPosition later does not move it.
				_pointPlane = new Plane(_normal, _centerPosition); 
			}
		}
		
		public Vector3 RightNormal  
		{
			get { return _rightNormal; }
			set { _rightNormal = value; }
		}

		public float LeftRoadlaneCount 
		{
			get { return _leftRoadlaneCount; }
			set { _leftRoadlaneCount = Mathf.Max(0.0f, value); }
		}

		public float LeftRoadWidth 
		{
			get { return _leftRoadWidth; }
			set { _leftRoadWidth = Mathf.Max(0.0f, value); }
		}

		public float RightRoadlaneCount 
		{
			get { return _rightRoadlaneCount; }
			set { _rightRoadlaneCount = Mathf.Max(0.0f, value); }
		}
		
		public float RightRoadWidth 
		{
			get { return _rightRoadWidth; }
			set { _rightRoadWidth = Mathf.Max(0.0f, value); }
		}

		public float ToStartAlongPathLength 
		{
			// A start point always reports zero, whatever length is stored.
			get { return _isStartPoint ? 0.0f : _toStartAlongPathLength; }
			set { _toStartAlongPathLength = Mathf.Max(0.0f, value); }
		}

		public Plane PointPlane 
		{
			get { return _pointPlane; }
			set { _pointPlane = value; }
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

		public bool IsKeyPoint
		{
			get { return _isKeyPoint; }
			set { _isKeyPoint = value; }
		}

		public bool IsRightRoadSegment
		{
			get { return _isRightRoadSegment; }
			set { _isRightRoadSegment = value; }
		}

		/// <summary>
		/// Both get defaults in the constructor (1 and false) and can be changed from outside only
		/// through the Set methods below.
		/// </summary>
		public float routeLengthRatio  { get; private set; }
		public bool IsBranchPoint { get; private set;}

		public Dictionary<int, bool> HavePassedDic
		{
			get { return _havePassedDic; }
			set { _havePassedDic = value; }
		}

		public string Description
		{
			get { return _description;}
			set { _description = value;}
		}

		public bool IsSeperatedToNextPoint
		{
			get { return _isSepratedToNextPoint; }
			set { _isSepratedToNextPoint = value; }
		}

		public void SetRouteLengthRatio(float ratio)
		{
			routeLengthRatio = ratio ;
		}

		public void SetIsBranchPoint(bool state)
		{
			IsBranchPoint = state ;
		}

		public bool IsForwardSide(Vector3 position)
		{
			// Plane.GetSide returns true when the position lies on the side the normal points to.
			return _pointPlane.GetSide(position) ;		
		}

		public float ResetData(bool isKeyPoint, Vector3 centerPos, Vector3 normal, int segmentIndex, float segmentLength)
		{
			// dl is the change in segment length: an old length of 10 and a new one of 12 give dl
			// = 2, so a distance to start of 50 becomes 52. This addition is not clamped at zero
			// the way the setter is.
			float dl = segmentLength - _segmentLength ;
			_centerPosition = centerPos ;
			_isKeyPoint = isKeyPoint ;
			_segmentIndex = segmentIndex ;
			_toStartAlongPathLength += dl ;
			_segmentLength = segmentLength ;
			_normal = normal ;
			_pointPlane.SetNormalAndPosition(normal, centerPos) ;
			// LastWayPointItem must be set before this call, since the ID is built from its NodeID
			// and the segment index.
			_id = LastWayPointItem.NodeID + "_" + _segmentIndex.ToString() ;
		
			return dl ;
		}

		public GALSATIXWayPointData Copy() 
		{
			GALSATIXWayPointData wayPointData 		= new GALSATIXWayPointData (); 

			wayPointData.ID 					= ID;
			// CenterPosition is copied before Normal because Normal's setter builds the plane from
			// the center; PointPlane then replaces that plane with the source's plane.
			wayPointData.CenterPosition 		= CenterPosition;
			
			wayPointData.LastWayPointItem 		= LastWayPointItem;
			wayPointData.NextWayPointItem 		= NextWayPointItem;
			
			wayPointData.SegmentIndex 			= SegmentIndex;
			wayPointData.SegmentLength 			= SegmentLength;

			wayPointData.Normal 				= Normal;
			wayPointData.RightNormal 			= RightNormal;
			
			wayPointData.LeftRoadlaneCount 		= LeftRoadlaneCount;
			wayPointData.LeftRoadWidth 			= LeftRoadWidth;
			wayPointData.RightRoadlaneCount 	= RightRoadlaneCount;
			wayPointData.RightRoadWidth 		= RightRoadWidth;
			// Read through the getter, so copying a start point stores zero.
			wayPointData.ToStartAlongPathLength = ToStartAlongPathLength;
			
			wayPointData.PointPlane 			= PointPlane;
			
			wayPointData.IsStartPoint 			= IsStartPoint;
			wayPointData.IsEndPoint 			= IsEndPoint;
			
			wayPointData.IsRightRoadSegment = IsRightRoadSegment ;
			wayPointData.IsKeyPoint = IsKeyPoint ;
			
			// The copy holds the same dictionary instance, not a new one.
			wayPointData.HavePassedDic = HavePassedDic ;
			wayPointData._havePassedDicBorrowed = true ;
			
			wayPointData.Description = Description ;

			// 是否进入路口前的减速段
			wayPointData.IsSeperatedToNextPoint = IsSeperatedToNextPoint ;
			// 赛车线之上的相对长度比例
			wayPointData.routeLengthRatio = routeLengthRatio ;

			// 是否是分支点
			wayPointData.IsBranchPoint = IsBranchPoint ;

			if (wayPointData.IsSeperatedToNextPoint) 
				GALSATIXLogs.ErrorFormat("(data.id IsSeperatedToNextPoint == true) = {0}", new object[]{wayPointData.ID});
		
			return wayPointData;
		}

		public float RoadWidth()
		{
			// Total width across both sides, for example 4 + 6 = 10.
			return LeftRoadWidth + RightRoadWidth;
		}
		
		#region IDisposable Support
		private bool disposedValue = false; // 如果检测冗余的调用

		private WayPointItem _lastWayPointItem = null;
		private WayPointItem _nextWayPointItem = null;
		private string _id = string.Empty ;
		private Vector3 _centerPosition = Vector3.zero;
		private int _segmentIndex = 0;
		private float _segmentLength = 0.0f ;
		private Vector3 _normal = Vector3.zero ;
		private Vector3 _rightNormal = Vector3.zero ;
		private float _leftRoadlaneCount = 0;
		private float _leftRoadWidth = 0;
		private float _rightRoadlaneCount = 0 ;
		private float _rightRoadWidth = 0;
		
		private float _toStartAlongPathLength = 0;
		private Plane _pointPlane = new Plane(Vector3.zero, Vector3.zero) ;
		private bool _isStartPoint = false;
		private bool _isEndPoint = false;
		private bool _isKeyPoint = false;
		private bool _isRightRoadSegment = false;
		private Dictionary<int, bool>  _havePassedDic = new Dictionary<int, bool>() ;
		// True when the pass dictionary was taken from another point by Copy().
		private bool _havePassedDicBorrowed = false ;
		private string _description = string.Empty ;

		// 是否还是惯性运动的片段，就是进入路口前的减速段
		private bool _isSepratedToNextPoint = false;

		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposedValue) {
				if (disposing) {

				}
				// On explicit dispose, a point not made by Copy() clears its pass dictionary, which
				// also empties it for every copy that shares it.
				_lastWayPointItem = null ;
				_nextWayPointItem = null ;
				
				if (disposing && !_havePassedDicBorrowed && null != _havePassedDic)
					_havePassedDic.Clear();

				_havePassedDic = null ;
				
				_description = null ;

				disposedValue = true;
			}
		}
		
		~GALSATIXWayPointData() {
			// The finalizer path only drops references and never clears the dictionary.
			Dispose(false) ;
		}
		
		public void Dispose()
		{
			Dispose (true) ;
			// Explicit disposal has already done the work, so the finalizer will not run later.
			GC.SuppressFinalize(this) ;
		}
		#endregion
	}
}
