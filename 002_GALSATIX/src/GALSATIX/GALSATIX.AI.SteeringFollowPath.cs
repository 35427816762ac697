/*
 * Steering behaviour that seeks a look-ahead point from a GALSATIXWayPointPath on the same
 * GameObject, fetched in Init.
 */
using UnityEngine;

namespace GALSATIX
{
	public class GALSATIXSteeringFollowPath : GALSATIXSteeringBase
	{
		GALSATIXWayPointPath _pointPath;
		public Vector3 _targetPosition = Vector3.zero;

        public override void Init()
        {
            base.Init();
            _pointPath = GetComponent<GALSATIXWayPointPath>();
            showGizoms = true;
        }

		public override Vector3 CalculateForce()
		{
			// Gives zero force when there is no path, the character cannot move, the path has no
			// points, or the path is not in AI mode.
			if (null == _pointPath 
                || !Character.CanMove
                || _pointPath.PointsCount < 1
                || !_pointPath.IsAIMode)
			{
				return Vector3.zero;
			}
            _targetPosition = _pointPath.MapPreDistanceToPointOnPath();
			Vector3 speed = Character.GetSeekVector (_targetPosition,false);
			// A zero seek vector triggers one retry with a newly mapped target.
			if (speed == Vector3.zero) 
			{
                _targetPosition = _pointPath.MapPreDistanceToPointOnPath();
                speed = Character.GetSeekVector (_targetPosition,false);
			}
            if (showGizoms)
            {
                Debug.DrawRay(Character.Position, speed, Color.black);
            }
			return speed;

		}
	}
}
