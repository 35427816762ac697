/*
 * Abstract base for anything the radar can detect. It holds mass, radius, half size and a centre
 * offset, and leaves speed, velocity, lane index, loop flag and future position to subclasses.
 * Init looks up the collider, syncs SquaredRadius and places the centre 0.3 units above the
 * transform; Position adds that offset to the transform position. The setters clamp mass and
 * radius and derive the diagonal length and angle from the half size.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GALSATIX
{
    public abstract class GALSATIXDetectableObject : GALSATIXBaseItem
    {
        public abstract float RefRoadLaneIndex { get; }
        #region property fields and regular fields
        public abstract float Speed { get; }
        public abstract bool IsPathLoop { get; protected set; }

        [SerializeField]
        private float _mass = 1f;
        [SerializeField]
        protected float _radius = 1f;
        [SerializeField]
        protected Vector3 _initHalfSize = Vector3.zero;
        [SerializeField]
        protected eRadarDetectedObjectType _detectedObjectType;
        [SerializeField]
        protected float _diagonalLength = 0;
        /// <summary>
        /// Set only through the InitHalfSize setter.
        /// </summary>
        protected float _angleX2Z = 0;

        protected Vector3 _center = Vector3.zero;

        protected Transform _transform = null;

        //Must get the collider stepByStep, Don't desplay declare the collider type
        protected Collider _collider = null;

        public abstract Vector3 Velocity { get; protected set; }
        #region sample predict position 
        /// <summary>
        /// A public list that starts empty and is not filled by this class.
        /// </summary>
        public List<GALSATIXSamplePredictItem> SamplePredictItemList = new List<GALSATIXSamplePredictItem>();
        #endregion
        #endregion
        #region property
        public eRadarDetectedObjectType DetectedObjectType
        {
            get { return _detectedObjectType; }
            set { _detectedObjectType = value; }
        }
        public float Mass
        {
            get
            {
                return _mass;
            }

            set
            {
                // A negative mass is clamped to zero.
                _mass = Mathf.Max(0f, value);
            }
        }
        public float SquaredRadius { get; private set; }

        public float Radius
        {
            get
            {
                return _radius;
            }

            set
            {
                _radius = Mathf.Clamp(value, 0.01f, float.MaxValue);
                SquaredRadius = _radius * _radius;
            }
        }
        public virtual List<GALSATIXWayPointData> CurrentPathWayPointDataList { get; protected set; }
        public virtual int PositionIndex { get; protected set; }

        public Vector3 InitHalfSize
        {
            get
            {
                return _initHalfSize;
            }

            set
            {
                _initHalfSize = value;
                // Uses only X and Z, so this is the half diagonal in the horizontal plane: a half
                // size of (1, 0.5, 2) gives sqrt(5), about 2.236, and an angle of atan(0.5), about
                // 26.57 degrees.
                _diagonalLength = Mathf.Sqrt(_initHalfSize.x * _initHalfSize.x + _initHalfSize.z * _initHalfSize.z);
                // When z is 0.001 or less, the angle keeps its previous value.
                if(_initHalfSize.z > 0.001f)
                {
                    _angleX2Z = Mathf.Atan(_initHalfSize.x / _initHalfSize.z) * Mathf.Rad2Deg;
                }
            }
        }
        public float DiagonalLength
        {
            get
            {
                return _diagonalLength;
            }
        }
        public float AngleX2Z
        {
            get
            {
                return _angleX2Z;
            }
        }
        public Transform Transform
        {
            get
            {
                // Falls back to the component's own transform while _transform is null.
                return _transform == null ? transform : _transform;
            }
        }

        public Collider TheCollider
        {
            get
            {
                return _collider;
            }
            set
            {
                _collider = value;
            }
        }
        public Vector3 Center
        {
            get
            {
                return _center;
            }
            set
            {
                _center = value;
            }
        }
        /// <summary>
        /// The offset is not rotated, so after Init, Position sits 0.3 world units above the pivot.
        /// </summary>
        public Vector3 Position { get { return Transform.position + _center; } }
        #endregion

        #region overrided functions
        public override void Init()
        {
            base.Init();
            // Try to get the collider component stepByStep, Don't desplay declare the collider type
            _collider = GetComponent<Collider>();
            // Recomputed because the serialized _radius bypasses the Radius setter.
            SquaredRadius = _radius * _radius;

            _center = Vector3.up * 0.300f;
        }
        #endregion

        public void ScaleRadiusWithTransform(float baseRadius)
        {
            Vector3 theScale = Transform.lossyScale;
            // Scales by the largest lossyScale axis: a base of 1 with scale (2, 1, 3) gives a
            // radius of 3, and the Radius setter still enforces the 0.01 floor.
            Radius = baseRadius * Mathf.Max(theScale.x, Mathf.Max(theScale.y, theScale.z));
        }
        public bool IsInForwardRange(Vector3 otherPos)
        {
            return Vector3.Dot(Velocity, otherPos - Position) >= 0f;
        }

        public abstract Vector3 PredictFuturePosition(float predictionTime);
    }
}
