/*
 * Steers a pooled utility car along a copied waypoint list by writing its rigidbody velocity and
 * yaw rate each physics step. The car character calls StartMoving, which fetches the route from a
 * GALSATIXSimplePath and resets progress. FixedUpdate then runs UpdatePositionIndex only while the
 * linked car reports IsMoving. Each step aims at a look-ahead point shifted sideways by RoadLane,
 * blends the horizontal velocity toward it, turns the body toward it and advances past waypoints;
 * after the last waypoint it asks the car to recycle itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GALSATIX
{
    public class GALSATIXSimpleFollowPath : GALSATIXBaseItem
    {
        public const int RightTotalRoadLaneCount = 2;
        public const int LeftTotalRoadLaneCount = 2;
        /// <summary>
        /// Serves two roles: the velocity lerp factor in UpdatePositionIndex, and elsewhere the
        /// half-lane shift that turns a lane index into a lane-centre offset (lane 2 becomes 1.5).
        /// </summary>
        public const float RoadLaneOffsetEcof = 0.5f;
        /// <summary>
        /// Scales the yaw rate: angular velocity y = heading error in radians * current speed *
        /// 0.4.
        /// </summary>
        public const float AngularVelocityFollowEcof = 0.4f;
        /// <summary>
        /// Index of the next waypoint the car has not yet passed; UpdatePositionIndex only ever
        /// increments it.
        /// </summary>
        [SerializeField] private int _positionIndex = 0;
        /// <summary>
        /// Lateral lane position used by the look-ahead helper; the car character sets it to the
        /// lane index moved 0.5 toward zero.
        /// </summary>
        [SerializeField] private float _roadLane = 0f;
        
        public List<GALSATIXWayPointData> SimplePathDataList { get { return _simplePath; } }

        public int PositionIndex
        {
            get { return _positionIndex; }
            set { _positionIndex = value; }
        }

        public float RoadLane
        {
            get { return _roadLane; }
            set { _roadLane = value; }
        }
        
        public bool IsLoopPath = false;
        
        /// <summary>
        /// Empty until StartMoving replaces it, so UpdatePositionIndex returns early for a car that
        /// was never started.
        /// </summary>
        protected List<GALSATIXWayPointData> _simplePath = new List<GALSATIXWayPointData>();
        
        /// <summary>
        /// 是否是逆行
        /// </summary>
        private bool _isReverse = false;

        /// <summary>
        /// Linked by the car character in its Awake; while it is null, no steering happens.
        /// </summary>
        public GALSATIXUtilityCarCharacter uCarCharacter = null;

        /// <summary>
        /// 跑的目标点的序列号
        /// </summary>
        private int _targetIndex = 0;

        /// <summary>
        /// 开始跑动
        /// </summary>
        /// <param name="simplePath"></param>
        public void StartMoving(GALSATIXSimplePath simplePath, string startPointName, string endPointName)
        {
            // Reset so a car reused from the pool starts again from the first waypoint.
            _positionIndex = 0;
            _simplePath = simplePath.GetDrivablePath(out _isReverse, startPointName, endPointName);
            // Needs a non-empty route; the car initially faces along the first waypoint's normal.
            transform.rotation = Quaternion.LookRotation(_simplePath[0].Normal);
            IsLoopPath = simplePath.IsPathLoop();
        }

        private void FixedUpdate()
        {
            if (null != uCarCharacter && uCarCharacter.IsMoving)
            {
                UpdatePositionIndex();
            }
        }

        public void UpdatePositionIndex()
        {
            if (_simplePath.Count < 1 || null == uCarCharacter)
            {
                return;
            }
            // Look-ahead distance grows with top speed (MaxSpeed 20 gives 2.4 units); _targetIndex
            // is passed by ref so the helper's chosen target carries over between steps.
            var prePoint = PRKAIUtils.MapPreDistanceToPointOnPath(_simplePath, transform.position, _positionIndex, uCarCharacter.MaxSpeed * 0.12f,ref _targetIndex, RoadLane);
            var targetDir = (prePoint - transform.position).normalized;

            // Only x and z move halfway toward the target each step, while y is kept so gravity
            // still acts: from vx 0 toward 10, it becomes 5, then 7.5.
            uCarCharacter.TheRigidBody.velocity = new Vector3(Mathf.Lerp(uCarCharacter.TheRigidBody.velocity.x,targetDir.x*uCarCharacter.MaxSpeed,RoadLaneOffsetEcof),
                uCarCharacter.TheRigidBody.velocity.y,Mathf.Lerp(uCarCharacter.TheRigidBody.velocity.z,targetDir.z*uCarCharacter.MaxSpeed,RoadLaneOffsetEcof));
            
            Vector2 targetDir2d = new Vector2(targetDir.x, targetDir.z);
            Vector2 userDir2d = new Vector2(transform.right.x, transform.right.z);

            // The dot of the right vector and target direction is the cosine of the angle between
            // them, so pi/2 minus its arccos is the signed heading error in [-pi/2, pi/2]; a
            // target 30 degrees right of forward gives pi/2 - pi/3 = pi/6.
            var rOffAngle = Mathf.PI / 2 - Mathf.Acos(Vector2.Dot(userDir2d.normalized, targetDir2d.normalized));
            
            // Yaw rate scales with speed, so a car that is standing still does not spin in place.
            uCarCharacter.TheRigidBody.angularVelocity = new Vector3(uCarCharacter.TheRigidBody.angularVelocity.x,
                rOffAngle * uCarCharacter.TheRigidBody.velocity.magnitude * AngularVelocityFollowEcof,
                uCarCharacter.TheRigidBody.angularVelocity.z);
            
            // At most one waypoint is passed per physics step, and only once the car is on that
            // waypoint's forward side.
            if (_positionIndex < _simplePath.Count - 1)
            {
                if (_simplePath[_positionIndex].IsForwardSide(transform.position))
                {
                    _positionIndex++;
                }
            }  
            else if (_simplePath[_positionIndex].IsForwardSide(transform.position) || uCarCharacter.TheRigidBody.velocity.magnitude < 1f)
            {
                // Reached once past the final waypoint or when slower than 1 unit per second on
                // the final segment.
                uCarCharacter.RecycleGameObject();
            }
        }
    }
}
