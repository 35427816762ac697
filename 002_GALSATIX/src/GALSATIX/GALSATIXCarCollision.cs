/*
 * Tracks whether a car's collider is touching something that passes a tag and layer filter. It
 * records where the first such contact happened and classifies that contact as a left or right
 * side scrape. Unity's collision callbacks drive it. Enter sets the state, stores the point and
 * classifies it. Stay keeps the state set. Exit clears it. An empty tag or a zero mask makes that
 * filter match everything.
 */
using UnityEngine;

namespace GALSATIX
{
    public class GALSATIXCarCollision : GALSATIXBaseItem
    {
        /// <summary>
        /// A bit per layer; 0 turns layer filtering off.
        /// </summary>
        [SerializeField]
        protected int _filterLayerMask;
        [SerializeField]
        protected bool _isCollisionState;                     // 碰撞进入状态
        /// <summary>
        /// Written only when a side contact falls inside a tolerance band; otherwise it keeps
        /// whatever it last held, since nothing shown resets it.
        /// </summary>
        [SerializeField]
        protected eCollisionPositionType _collisionPositionType;
        [SerializeField]
        protected string _collisionFilterTag = string.Empty;       // 需要碰撞的Tag
        [SerializeField]
        protected Vector3 _enterContactPoint = Vector3.zero;       // 进入时候的碰撞位置点
        [SerializeField]
        protected Vector3 _boundingHalfSize = Vector3.zero;       // 碰撞体半身大小
        /// <summary>
        /// x sets the left-side band and y the right-side band; z and w are not read here.
        /// </summary>
        [SerializeField]
        protected Vector4 _toleranceVector4 = Vector4.zero;       // 碰撞容易量

        public string CollisionFilterTag
        {
            get
            {
                return _collisionFilterTag;
            }
            set
            {
                _collisionFilterTag = value;
            }
        }

        public int FilterLayerMask
        {
            get
            {
                return _filterLayerMask;
            }
            set
            {
                _filterLayerMask = value;
            }
        }

        public Vector3 EnterContactPoint
        {
            get
            {
                return _enterContactPoint;
            }
            set
            {
                _enterContactPoint = value;
            }
        }

        public bool IsCollisionState
        {
            get
            {
                return _isCollisionState;
            }
            set
            {
                _isCollisionState = value;
            }
        }

        public eCollisionPositionType CollisionPositionType
        {
            get
            {
                return _collisionPositionType;
            }
            set
            {
                _collisionPositionType = value;
            }
        }

        public Vector3 BoundingHalfSize
        {
            get
            {
                return _boundingHalfSize;
            }
            set
            {
                _boundingHalfSize = value;
            }
        }

        public Vector4 ToleranceVector4
        {
            get
            {
                return _toleranceVector4;
            }
            set
            {
                _toleranceVector4 = value;
            }
        }


        override protected void Awake()
        {
            base.Awake();
            _isCollisionState = false;
        }

        /// <summary>
        /// Only the first contact point is stored and classified.
        /// </summary>
        virtual protected void OnCollisionEnter(Collision other)
        {
            if (!enabled || (!FilterSuccess(other)))
            {
                return;
            }
            _isCollisionState = true;
            _enterContactPoint = other.contacts[0].point;
            CalculeteCollisionPositionType(_enterContactPoint);
        }

        virtual protected void OnCollisionStay(Collision other)
        {
            if (!enabled || (!FilterSuccess(other)))
            {
                return;
            }
            _isCollisionState = true;
        }


        /// <summary>
        /// One flag serves all matching colliders, so the first exit clears it. A collider still
        /// touching sets it again through OnCollisionStay on its next physics step.
        /// </summary>
        virtual protected void OnCollisionExit(Collision other)
        {
             if (!enabled || (!FilterSuccess(other)))
            {
                return;
            }
            _isCollisionState = false;
        }

        virtual protected bool FilterSuccess(Collision other)
        {
            if (null == other)
            {
                return false;
            }

            // Compares the root object's tag, not the tag of the collider that was hit.
            bool tagFilterResule = string.IsNullOrEmpty(CollisionFilterTag) || (CollisionFilterTag == other.collider.transform.root.tag);
            // For a collider on layer 8, its bit is 256; a mask of 256 passes and a mask of 128
            // fails.
            bool layerMaskResule = FilterLayerMask == 0 || ((FilterLayerMask & (1 << other.collider.gameObject.layer)) > 0);

            return tagFilterResule && layerMaskResule;
        }

        /// <summary>
        /// Builds a plane through the object's position with its left direction as normal, so
        /// GetSide is true for points on the left and the distance is signed. With half size x of 1
        /// and tolerance x of 0.1, a left contact counts only at distances between 0.9 and 1.1.
        /// Right-side distances are negative, so their absolute value is tested against tolerance
        /// y.
        /// </summary>
        protected void CalculeteCollisionPositionType(Vector3 contactPos)
        {
            Plane calculetePlane = new Plane(transform.TransformDirection(Vector3.left), transform.position);
            float dis = calculetePlane.GetDistanceToPoint(contactPos);
            if (calculetePlane.GetSide(contactPos))
            {
                 if (dis > BoundingHalfSize.x - ToleranceVector4.x)
                 {
                     if (dis < BoundingHalfSize.x + ToleranceVector4.x)
                     {
                         _collisionPositionType = eCollisionPositionType.Left;
                         GALSATIXLogs.ErrorFormat("{0}的左侧边与其他发生了擦触", name);
                     }
                 }
            }
            else
            {
                if (Mathf.Abs(dis) > BoundingHalfSize.x - ToleranceVector4.y)
                {
                    if (Mathf.Abs(dis) < BoundingHalfSize.x + ToleranceVector4.y)
                    {
                        _collisionPositionType = eCollisionPositionType.Right;
                        GALSATIXLogs.ErrorFormat("{0}的右侧边与其他发生了擦触", name);
                    }
                }
            }
        }
    }
}
