/*
 * Holds the movement settings of a steered character and the geometric queries made about it. Init
 * runs the base setup first and then caches the GameObject, Rigidbody and radar. It splits the
 * attached steering components into steerings and post-processors, gives the character a nonzero
 * priority, and recomputes the squared arrival radius. The base class reports zero speed and
 * velocity, so its prediction and seek helpers treat the character as standing still until a
 * subclass overrides Speed and Velocity. The car character does this with its Rigidbody. The
 * clamping setters keep speed and force non-negative and the arrival radius at least 0.01.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace GALSATIX
{
    /// <summary>
    /// Provides functionality to move objects with steering force-based movement
    /// </summary>
    public class GALSATIXCharacterBase : GALSATIXDetectableObject
    {
        #region fields

        public Vector3 AllowedMovementAxis { get { return _allowedMovementAxis; } }

        /// <summary>
        /// Kept in step by the ArrivalRadius setter and by Init, so distance checks can compare
        /// squared magnitudes without taking a square root.
        /// </summary>
        public float SquaredArrivalRadius { get; private set; }

        public float ArrivalRadius
        {
            get
            {
                return _arrivalRadius;
            }

            set
            {
                // The 0.01 floor keeps the radius positive: 5 gives a squared radius of 25, and -3
                // becomes 0.01 with a squared radius of 0.0001.
                _arrivalRadius = Mathf.Clamp(value, 0.01f, float.MaxValue);
                SquaredArrivalRadius = _arrivalRadius * _arrivalRadius;
            }
        }

        public float MaxSpeed
        {
            get
            {
                return _maxSpeed;
            }

            set
            {
                _maxSpeed = Mathf.Clamp(value, 0f, float.MaxValue);
            }
        }

        public float MaxForce
        {
            get
            {
                return _maxForce;
            }

            set
            {
                _maxForce = Mathf.Clamp(value, 0f, float.MaxValue);
            }
        }

        public bool CanMove
        {
            get
            {
                return _canMove;
            }

            set
            {
                _canMove = value;
            }
        }

        public int MovementPriority
        {
            get
            {
                return _movementPriority;
            }

            set
            {
                _movementPriority = value;
            }
        }

        public GameObject GameObject { get; private set; }

        public Vector3 DesiredVelocity { get; protected set; }

        public Vector3 Acceleration { get; protected set; }

        public List<GALSATIXSteeringBase> Steerings { get; private set; }

        public List<GALSATIXSteeringBase> SteeringPostprocessors { get; private set; }

        public GALSATIXRadar Radar { get; private set; }

        public Rigidbody Rigidbody { get; private set; }

        public Vector3 LastRawForce { get; protected set; }

        public float TargetSpeed { get; protected set; }

        [SerializeField]
        private float _maxSpeed;
        [SerializeField]
        private float _maxForce;
        [SerializeField]
        private int _movementPriority;
        [SerializeField]
        private Vector3 _allowedMovementAxis = new Vector3(1f, 0f, 1f);
        [SerializeField]
        private float _arrivalRadius = 10f;
        [SerializeField]
        private bool _canMove = true;

        #endregion

        #region solve function
        /// <summary>
        /// The base character reports zero speed, zero velocity, lane index -10000 and a
        /// non-looping path, and subclasses override these.
        /// </summary>
        public override float Speed
        {
            get
            {
                return 0;
            }
        }

        public override Vector3 Velocity { get { return Vector3.zero; } protected set { } }

        public override float RefRoadLaneIndex
        {
            get { return -10000; }
        }

        public override bool IsPathLoop { get { return false; } protected set { } }

        #endregion
        public override void Init()
        {
            base.Init();

            GameObject = gameObject;

            Rigidbody = this.GetComponent<Rigidbody>();

            GALSATIXSteeringBase[] rawSteerings = this.GetComponents<GALSATIXSteeringBase>();
            // Each component's IsPostProcess flag decides its list, so every attached steering
            // lands in exactly one of the two, in GetComponents order.
            Steerings = rawSteerings.Where(x => !x.IsPostProcess).ToList();
            SteeringPostprocessors = rawSteerings.Where(x => x.IsPostProcess).ToList();

            // Only zero counts as unset; any other serialized value, negative ones included, is
            // kept.
            if (_movementPriority == 0)
            {
                _movementPriority = gameObject.GetInstanceID(); // Unique priority
            }

            Radar = GetComponent<GALSATIXRadar>();

            // Needed because the serialized field is filled without going through the
            // ArrivalRadius setter, and that setter is what normally updates the squared value.
            SquaredArrivalRadius = ArrivalRadius * ArrivalRadius;
        }

        public override Vector3 PredictFuturePosition(float predictionTime)
        {
            // Uses the transform position without the Center offset that Position adds; with the
            // base zero Velocity, it returns the current transform position.
            return Transform.position + Velocity * predictionTime;
        }

        public Vector3 PredictFutureDesiredPosition(float predictionTime)
        {
            return Transform.position + DesiredVelocity * predictionTime;
        }

        /// <summary>
        /// Anything closer than minDistance counts whatever its direction. Between minDistance and
        /// maxDistance it counts only inside a cone around Transform.forward, and beyond
        /// maxDistance, or when other is this object, the result is false. For example, a
        /// cosMaxAngle of 0.5 accepts neighbours within 60 degrees of forward.
        /// </summary>
        public bool IsInNeighborhood(GALSATIXDetectableObject other, float minDistance, float maxDistance, float cosMaxAngle)
        {
            bool result = false;
            if (other != this)
            {
                Vector3 offset = other.Position - Position;
                float sqDist = offset.sqrMagnitude;
                if (sqDist < minDistance * minDistance)
                {
                    result = true;
                }
                else if (sqDist <= maxDistance * maxDistance)
                {
                    Vector3 directionToOther = offset / Mathf.Sqrt(sqDist);
                    float cosBetween = Vector3.Dot(Transform.forward, directionToOther);
                    result = (cosBetween > cosMaxAngle);
                }
            }
            return result;
        }

        /// <summary>
        /// Outside the arrival radius this returns a full-speed vector toward the target, minus the
        /// current velocity when considerVelocity is set; inside the radius it returns zero.
        /// Example: with MaxSpeed 10, a target 20 units along +X and arrival radius 10, the result
        /// is (10, 0, 0).
        /// </summary>
        public Vector3 GetSeekVector(Vector3 target, bool considerVelocity = false)
        {
            Vector3 result = Vector3.zero;
            Vector3 desiredVelocity = (target - Position).normalized * _maxSpeed;
            float sqDistance = (target - Position).sqrMagnitude;
            if (sqDistance > SquaredArrivalRadius)
            {
                result = considerVelocity ? desiredVelocity - Velocity : desiredVelocity;
            }
            return result;
        }

        public Vector3 GetTargetSpeedVector(float targetSpeed)
        {
            // The speed gap is clamped to plus or minus MaxForce and applied along forward: a
            // target of 30 with Speed 0 and MaxForce 5 gives forward times 5.
            float speedOffset = targetSpeed - Speed;
            return Transform.forward * Mathf.Clamp(speedOffset, -MaxForce, MaxForce);
        }

        public float DistanceFromPerimeter(GALSATIXCharacterBase other)
        {
            // Centre distance minus both radii, which goes negative when the two circles overlap.
            return (Position - other.Position).magnitude - Radius - other.Radius;
        }

        public void ResetOrientation()
        {
            Transform.up = Vector3.up;
            Transform.forward = Vector3.forward;
        }

        /// <summary>
        /// Projects the current offset onto the direction of relative velocity and divides by
        /// relative speed, giving the time of closest approach at constant velocities; a negative
        /// result means that moment has passed. Example: we are still at the origin and the other
        /// is at (10, 0, 0) moving at (-5, 0, 0); the projection is 10, so the time is 2.
        /// </summary>
        public float PredictNearestApproachTime(GALSATIXCharacterBase other)
        {
            Vector3 relVelocity = other.Velocity - Velocity;
            float relSpeed = relVelocity.magnitude;
            if (Mathf.Approximately(relSpeed, 0f))
            {
                return 0f; // we'll say they are approaching right now
            }
            Vector3 relVelocityNorm = relVelocity / relSpeed;
            Vector3 relTangent = Position - other.Position;
            float projection = Vector3.Dot(relVelocityNorm, relTangent);
            return projection / relSpeed;
        }

        /// <summary>
        /// 計算在某個時間點, 兩台車, 分別位置, 彼此的距離是多少
        /// </summary>
        public float ComputeNearestApproachPositions(GALSATIXCharacterBase other, float time, ref Vector3 ourPosition, ref Vector3 hisPosition)
        {
            return ComputeNearestApproachPositions(other, time, ref ourPosition, ref hisPosition, Speed, Transform.forward);
        }

        public float ComputeNearestApproachPositions(GALSATIXCharacterBase other, float time, ref Vector3 ourPosition, ref Vector3 hisPosition, float ourSpeed, Vector3 ourForward)
        {
            // Both sides travel along their forward vector times scalar speed rather than along
            // their velocity vector, so sideways drift is ignored; the other side always uses its
            // own forward and Speed.
            Vector3 ourTravel = ourForward * ourSpeed * time;
            Vector3 otherTravel = other.Transform.forward * other.Speed * time;

            ourPosition = Position + ourTravel;
            hisPosition = other.Position + otherTravel;
            return Vector3.Distance(ourPosition, hisPosition);
        }
        /// <summary>
        /// The same projection, made against a fixed point: it gives the time at which this
        /// character's straight path passes closest to targetPos, or 0 when it is nearly
        /// stationary.
        /// </summary>
        public float PredictNearestApproachTimeToTargetPosition(Vector3 targetPos)
        {
            Vector3 relVelocity = Velocity;
            float relSpeed = relVelocity.magnitude;
            if (Mathf.Approximately(relSpeed, 0f))
            {
                return 0f; // we'll say they are approaching right now
            }
            Vector3 relVelocityNorm = relVelocity / relSpeed;
            Vector3 relTangent = targetPos - Position;
            float projection = Vector3.Dot(relVelocityNorm, relTangent);
            return projection / relSpeed;
        }

        public bool InForwardRange(Vector3 otherPos)
        {
            // True when the point lies ahead of the velocity or at right angles to it; with zero
            // velocity the dot product is 0, so every point counts.
            return Vector3.Dot(Velocity, otherPos - Position) >= 0f;
        }
        /// <summary>
        /// 當前車輛, 前進方向的向量方向(very importent)
        /// 透過速度向量的方向, 來獲得前進方向. 
        /// 因此請注意, 後退的時候, 車輛不要附加速度, 或者使用transform.forward也可以得到方向量 
        /// 不然會操過來, 前進方向跟著車輛本來朝向.
        /// 同理transform.forwar 也不當, 因為我多看了好幾輪, 確定方向向量不會亂的的前提下, 我們才可以使用它
        /// </summary>
        public Vector3 ForwardVelocityDirection()
        {
            // Above speed 1 this returns the raw, unnormalized velocity; at a speed of 0.5 it
            // returns the transform's forward instead.
            if (Speed > 1f)
            {
                return Velocity;
            }
            else if(null != Transform)
            {
                return Transform.forward;
            }
   
            return transform.forward;
        }

        public Vector3 NormalizedForwardVelocityDirection()
        {
            // Both sources are nonzero, either a velocity whose speed exceeds 1 or a unit forward
            // vector, so the result has length one.
            return ForwardVelocityDirection().normalized;
        }
    }
}
