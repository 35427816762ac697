/*
 * Base class for AI racer brains. It holds tuning fields for detection, collision and obstacle
 * avoidance and stuck recovery, along with a cached transform and stored velocity and speed
 * values. InitAI fills the transform if it is unset and arms the detection timer, and ExcuteRader
 * forwards to CalculateDedection. Most calculation hooks are empty virtual methods for subclasses
 * to fill. CheckIsStuck is the one with logic: it calls RecoverCharacter once speed has stayed
 * below a limit for long enough.
 */
using UnityEngine;

namespace GALSATIX
{
    public class PRKAIBrainBase : GALSATIXRacerBase
    {
        #region AI Common Fields
        public eAIState AIState;
        public eAILevel AILevel;
        public eAIAggressiveLevel AIAggressiveLevel;
        public eAIDefendLevel AIDefendLevel;
        /// <summary>
        /// 這個值簡化運算規則數值變化
        /// 除了滿足難易度外, 也要在這個值的構劃下產生合理變化
        /// 透過他簡化運算
        /// </summary>
        public eAIStressLevel AIStressLevel;
        public LayerMask AICharacterDedectionLayer;
        public LayerMask ObstacleDedectionLayer;
        public string AIConfigFileName = string.Empty;

        public bool ShowNavDebugLines = true;
        public bool DrawCollisionGizmo = true;

        protected float _dedectionTimer = 0;
        #endregion

        #region dedection fields
        public float DedectionFrequency = 0.4f;
        public float DedectionRadius = 4f;
        public float WallSensorDistance = 5f;
        protected float _forwardSensorDistanceOriginal;
        public float ReverseSensorDistance = 1f;
        public float CollisionAvoidAngle = 10f;
        /// <summary>
        /// Starts at 0.707, about the cosine of 45 degrees.
        /// </summary>
        protected float _collisionAvoidAngleCos = 0.707f;
        public float CollisionAvoidTime = 1f;
        public float CollisionAvoidFactor = 0.06f;
        public bool ObstacleAvoidToLeft = false;
        public bool ObstacleAvoidToRight = false;
        public bool ObstacleIsAvoiding = false;
        protected bool _leftSensorOK = true;
        protected bool _rightSensorOK = true;
        public bool ObstacleAvoidingEnabled = true;
        public float ObstacleDetectionDistance = 15f;
        public float ObstacleAvoidFactor = 0.2f;

        public float StuckResetWait = 1f;
        public float StuckLimitSpeed = 1f;
        /// <summary>
        /// Accumulates time spent below StuckLimitSpeed while the state is Normal.
        /// </summary>
        private float _stuckResetTimer = 0;

        protected Vector3 _resetPosition = Vector3.zero;
        #endregion

        #region reference
        private Transform _transform = null;
        /// <summary>
        /// Stays null until InitAI or this setter runs, and both TheGameObject and Position
        /// dereference it.
        /// </summary>
        public Transform TheTransform { get { return _transform; } set { _transform = value; } }
        /// <summary>
        /// 取得這個AI Brain附加的GameObject
        /// </summary>
        public GameObject TheGameObject { get { return _transform.gameObject; } }
        // 當前車輛的速度向量
        private Vector3 _velocity = Vector3.zero;
        /// <summary>
        /// Velocity and Speed are plain stored values set from outside; this class never reads them
        /// from physics.
        /// </summary>
        public Vector3 Velocity { get { return _velocity; } set { _velocity = value; } }
        // 當前車輛前進的速度標量
        private float _speed = 0f;
        public float Speed { get { return _speed; } set { _speed = value; } }
        // 當前車輛的位置
        public Vector3 Position { get { return _transform.position; } }
        #endregion

        #region calculate value fields

        #endregion
        protected override void Start()
        {
            base.Start();
            // Start clears the timer, and InitAI later sets it to DedectionFrequency.
            _dedectionTimer = 0f;
        }

        protected override void Update()
        {
            base.Update();
        }

        protected virtual void InitAI()
        {
            if (null == _transform)
            {
                // Fills only when unset, so a transform assigned earlier through TheTransform is
                // kept.
                _transform = transform;
            }

            _dedectionTimer = DedectionFrequency;
        }

        protected virtual void LoadAICoefsFromFile(string fileName)
        {
            // Only records the file name; nothing is read here.
            AIConfigFileName = fileName;
        }

        #region AI apply function
        public virtual void ExcuteRader()
        {
            CalculateDedection();
        }

        public virtual void CalculateDedection()
        {
            
        }

        public virtual void CalculateCollision()
        {
            
        }

        public virtual void CalculateObstacle()
        {
            
        }

        public virtual void CalculateRoute()
        {
            
        }

        public virtual void CalculateStress()
        {
            
        }
        #endregion

        #region Check Common Situation
        /// <summary>
        /// 檢查是否卡住
        /// </summary>
        public virtual void CheckIsStuck()
        {
            // Runs only in the Normal state, and in any other state the timer is left as it is.
            if(AIState == eAIState.Normal)
            {
                if (_speed < StuckLimitSpeed)
                {
                    // Adds the fixed timestep per call, so the timer tracks real time only when
                    // this is called once per physics step.
                    _stuckResetTimer += Time.fixedDeltaTime;
                }
                else
                {
                    _stuckResetTimer = 0.0f;
                }

                // With a wait of 1 and a step of 0.25, four slow calls reach exactly 1, which is
                // not yet over the limit, and the fifth call reaches 1.25 and triggers recovery.
                // The timer then restarts, so a full wait must pass again.
                if (_stuckResetTimer > StuckResetWait)
                {
                    RecoverCharacter();
                    _stuckResetTimer = 0.0f;
                }
            }
        }

        /// <summary>
        /// 撞到牆了, 或者被黃骨圍了看無路可
        /// </summary>
        public virtual void CalculateEscaping()
        {

        }

        /// <summary>
        /// 卡住的恢復
        /// </summary>
        public virtual void RecoverCharacter()
        {
            
        }

        /// <summary>
        /// 卡住的恢復
        /// </summary>
        public virtual void CalculateRecoverPosition()
        {

        }
        #endregion
    }
}
