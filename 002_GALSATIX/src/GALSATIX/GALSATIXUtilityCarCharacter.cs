/*
 * A pooled utility car. Awake sets up physics, colliders, wheels, lights and an optional crash
 * animator once, and links the companion GALSATIXSimpleFollowPath that steers it.
 * GALSATIXSimplePath calls StartMoving after the spawn delay. It turns colliders and children back
 * on, loads speed and mass from the UtilityCar table row chosen by CarID, and hands the route to
 * the follower. A hit from another utility car, the collision event, a crash animation or standing
 * still for five seconds each lead to ReadyForDisappear, which freezes the body and starts
 * blinking. Update then toggles visibility until RecycleGameObject deactivates the car and frees
 * its spawn slot; reaching the end of the path recycles it directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace GALSATIX
{
    [ExecuteInEditMode]
    public class GALSATIXUtilityCarCharacter : GALSATIXDetectableObject, EventManager.EventProcessInterface
    {
        /// <summary>
        /// 与第一次用到的。AIindex保持一致
        /// </summary>
        public uint IndexId;


        public const float BlinkDelayTime = 3.0f;
        /// <summary>
        /// Blinking lasts 1.5 s with a toggle every 0.1 s, about fifteen visibility flips before
        /// recycling.
        /// </summary>
        public const float BlinkTotalTime = 1.5f;
        public const float BlinkOnceTime = 0.1f;
        /// <summary>
        /// Seconds the car may stay nearly stationary while moving before it starts to disappear.
        /// </summary>
        private const float UnMovingMaxTime = 5.0f;
        /// <summary>
        /// Seconds CheckCarPosture lets the car have no wheel on the ground before it starts to
        /// disappear.
        /// </summary>
        private const float ErrorPostureMaxTime = 1.0f;
        private const string UtilityCarCtrlName = "ucar_fir";

        [SerializeField]
        private Rigidbody _rigidbody;
        [SerializeField]
        private GALSATIXSimpleFollowPath _simpleFollowPath = null;
        private List<GALSATIXUtilityWheelRotation> _wheels = new List<GALSATIXUtilityWheelRotation>();
        private List<GALSATIXUtilityLightBlink> _blinking = new List<GALSATIXUtilityLightBlink>();

        public Animator crashAnimator;

        /// <summary>
        /// Current visibility of the children while blinking.
        /// </summary>
        private bool _blinkState = true;

        private bool _isBlinking = false;
        private float _blinkTotalTimer = 0f;
        private float _blinkOnceTimer = 0f;

        private float _unmovingTimer = 0f; //路人车长时间未移动计时
        private float _errorPostureTimer = 0f; //路人车姿势错误计时

        private List<Transform> _children = new List<Transform>();
        /// <summary>
        /// Collected in Awake, so the trigger box added later by StartMoving is not in this list
        /// and stays enabled when these are switched off.
        /// </summary>
        private List<Collider> _allColliders = null;

        /// <summary>
        /// Position at the end of the previous Update; CheckUnMoving compares against it.
        /// </summary>
        private Vector3 _lastPosition = Vector3.zero;

        /// <summary>
        /// Makes sure the extra trigger box is added only once across pool reuses.
        /// </summary>
        private bool _addPassedTrigger = false;

        [SerializeField]
        private int _carID;
        /// <summary>
        /// Table row fetched when CarID is set; StartMoving and TriggerPlayer read speed, mass,
        /// blink time, trigger size and nitro count from it.
        /// </summary>
        private Table_UtilityCar ucData;

        [SerializeField]
        private bool _isUsing = false;

        /// <summary>
        /// Set by the spawning path; the IsUsing setter mirrors its state into this slot.
        /// </summary>
        public GALSATIXUtilityCarItem UtilityCarItem;

        private float _roadLaneIndex = -10000f;

        public Rigidbody TheRigidBody
        {
            get { return _rigidbody; }
        }


        /// <summary>
        /// Fetches the follower lazily, so these overrides work even before Awake has linked it;
        /// the setter ignores writes.
        /// </summary>
        public override List<GALSATIXWayPointData> CurrentPathWayPointDataList
        {
            get
            {
                GetSimpleFollowPath();
                if (null != _simpleFollowPath)
                {
                    return _simpleFollowPath.SimplePathDataList;
                }
                return null;
            }
            protected set { }
        }
        public int CarID
        { 
            get { return _carID; }
            set
            {
                _carID = value;
                // The table lookup happens on every CarID assignment, so a CarID must be set
                // before StartMoving.
                ucData = TableInit.UtilityCar[_carID];
            }
        }

        public bool IsUsing
        {
            get { return _isUsing; }
            set
            {
                _isUsing = value;
                if (UtilityCarItem != null)
                {
                    // Writing through means that recycling the car also frees the spawn slot for
                    // the next trigger.
                    UtilityCarItem.IsUsing = _isUsing;
                }
            }
        }

        public override int PositionIndex
        {
            get
            {
                GetSimpleFollowPath();
                if (null != _simpleFollowPath)
                {
                    return _simpleFollowPath.PositionIndex;
                }
                return 0;
            }
            protected set { }
        }
        public override float Speed
        {
            get { return _rigidbody.velocity.magnitude; }
        }

        private float _maxSpeed;
        public float MaxSpeed
        {
            get { return _maxSpeed; }
            set { _maxSpeed = value; }
        }

        [SerializeField]
        private bool _isMoving = false;
        public bool IsMoving
        {
            get { return _isMoving; }
            set { _isMoving = value; }
        }

        public override bool IsPathLoop
        {
            // Reports false whatever the route's own loop state is.
            get { return false; }
            protected set { }
        }
        public override Vector3 Velocity
        {
            get { return _rigidbody.velocity; }
            protected set { }
        }

        public override float RefRoadLaneIndex
        {
            get
            {
                GetSimpleFollowPath();
                if (null != _simpleFollowPath)
                {
                    return _simpleFollowPath.RoadLane;
                }
                return 0f;
            }
        }

        /// <summary>
        /// PlayCrashAnimation's index selects from these; indices 0 and 1 play the same clip.
        /// </summary>
        private static string[] crashAnimatorName = new string[] {
            "ucar_coll_b",  "ucar_coll_b", "ucar_coll_r1", "ucar_coll_l1"
        };

        public bool playCrashAnimation = true;

        private LostPolygon.SwiftShadows.SwiftShadow _planeShadow;

        private BoxCollider _simpleBoxCollider;

        protected override void Awake()
        {
            base.Awake();

            CAppLogPrint.InfoFormat("GALSATIXUtilityCarCharacter before");
            Init();
            DetectedObjectType = eRadarDetectedObjectType.UtilityCar;
            _rigidbody = GetComponent<Rigidbody>();
            if (_rigidbody != null)
            {
                _rigidbody.useGravity = true;
                // Keeps the centre of mass's x and z but moves its height to the object's origin.
                _rigidbody.centerOfMass = new Vector3(_rigidbody.centerOfMass.x, 0f, _rigidbody.centerOfMass.z);
            }

            _simpleBoxCollider = GetComponent<BoxCollider>();
            if (null != _simpleBoxCollider)
            {
                // Radius is half the larger horizontal side: a box of 2 by 1.5 by 4 gives 2.
                Radius = Mathf.Max(_simpleBoxCollider.size.x, _simpleBoxCollider.size.z) / 2f;
                InitHalfSize = _simpleBoxCollider.size / 2f;
                // Zero static friction and 0.6 dynamic friction with no bounce, averaged with
                // whatever it touches.
                PhysicMaterial playerMat = new PhysicMaterial();
                playerMat.dynamicFriction = 0.6f;
                playerMat.staticFriction = 0f;
                playerMat.bounciness = 0f;
                playerMat.frictionCombine = PhysicMaterialCombine.Average;
                playerMat.bounceCombine = PhysicMaterialCombine.Average;
                _simpleBoxCollider.material = playerMat;
            }

            if (GetComponentsInChildren<GALSATIXUtilityWheelRotation>() != null)
            {
                _wheels = GetComponentsInChildren<GALSATIXUtilityWheelRotation>().ToList();
            }
            if (GetComponentsInChildren<GALSATIXUtilityLightBlink>() != null)
            {
                _blinking = GetComponentsInChildren<GALSATIXUtilityLightBlink>().ToList();
            }
            _simpleFollowPath = Utils.AddComponentIfNotExist<GALSATIXSimpleFollowPath>(gameObject);
            if (transform.GetComponentsInChildren<Transform>() != null)
            {
                _children = transform.GetComponentsInChildren<Transform>().ToList();
                // The root is removed so that blinking, which toggles these, never deactivates the
                // car object itself.
                _children.Remove(transform);
            }
            _simpleFollowPath.uCarCharacter = this;
            if (GetComponentsInChildren<Collider>() != null)
            {
                _allColliders = GetComponentsInChildren<Collider>().ToList();
            }
            if (_wheels != null)
            {
                foreach (var wheel in _wheels)
                {
                    wheel.uCarCharacter = this;
                }
            }
            else
            {
                CAppLogPrint.InfoFormat("GALSATIXUtilityCarCharacter wheel error ");
            }

            _planeShadow = GetComponentInChildren<LostPolygon.SwiftShadows.SwiftShadow>();
            
            EventManager.RegisterEvent(eEventDefine.EventType_UtilityCarCollision,this);
            CAppLogPrint.InfoFormat("playCrashAnimation {0}",playCrashAnimation);
            if (playCrashAnimation)
            {
                // The animator gets its controller from the shared resource path; if loading
                // fails, the crash animator is turned off.
                crashAnimator = Utils.AddComponentIfNotExist<Animator>(gameObject);
                var ucCtrlName = "CarData/Common/Animator/" + UtilityCarCtrlName;
                if (crashAnimator == null)
                {
                    CAppLogPrint.InfoFormat("GALSATIXUtilityCarCharacter crashAnimator null");
                }
                CAppLogPrint.InfoFormat("ucCtrlName {0}", ucCtrlName);
                var objs = Resource.ResourceManager.LoadResource<UnityEngine.Object>(ucCtrlName, LoadedAssetType.AssetType_CarAnimator_Con);
                CAppLogPrint.InfoFormat("ucCtrlName {0}----------------------------------", ucCtrlName);
                if (crashAnimator != null && objs != null)
                {
                    crashAnimator.runtimeAnimatorController = objs as RuntimeAnimatorController;
                    CAppLogPrint.InfoFormat(" crashAnimator != null && objs != null   crashAnimator != null && objs != null ");
                }
                if (null == crashAnimator || null == crashAnimator.runtimeAnimatorController)
                {
                    CAppLogPrint.ThrowExceptionFormat("Get runtimeAnimatorController is null : {0}", ucCtrlName);
                    crashAnimator.enabled = false;
                }
            }
            
            CAppLogPrint.InfoFormat("GALSATIXUtilityCarCharacter end");
        }

        protected override void Update()
        {
            base.Update();

            UpdateShadow();

            // Stuck checks run only while driving; blinking only advances once the car has
            // stopped.
            if (_isMoving)
            {
                CheckUnMoving();
            }
            else
            {
                CheckBlinking();
            }
            // Stored after the checks, so CheckUnMoving always measures the movement over the last
            // frame.
            _lastPosition = transform.position;
        }

        private void OnDisable()
        {
            if (crashAnimator != null)
            {
                // Returns the animator to Idle and disables it, and clears the body and wheel
                // group transforms, before the pooled car can be reused.
                crashAnimator.Play("Idle");
                crashAnimator.enabled = false;
                foreach (var child in _children)
                {
                    if (child.name == "CarBody" || child.name == "CarWheelGroup")
                    {
                        child.ClearTransform();
                    }
                }
            }
        }

        private void UpdateShadow()
        {
            if (null == _planeShadow || null == SingletonManagers.InGameMainCamera)
            {
                return;
            }
            // Compares squared distances (80 units squared) and only flips the shadow when its
            // state disagrees with the distance test.
            var shouldDisappear = Vector3.SqrMagnitude(transform.position - SingletonManagers.InGameMainCamera.transform.position) > 80f * 80f;
            if (shouldDisappear == _planeShadow.gameObject.activeSelf)
            {
                _planeShadow.gameObject.SetActive(!_planeShadow.gameObject.activeSelf);
            }
        }

        protected void OnDestroy()
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_UtilityCarCollision,this);
        }

        public override Vector3 PredictFuturePosition(float predictionTime)
        {
            // Straight-line extrapolation: with velocity (10, 0, 0) and 0.5 s, the point is 5
            // units ahead on x.
            return transform.position + Velocity * predictionTime;
        }

        private void GetSimpleFollowPath()
        {
            if (null == _simpleFollowPath)
            {
                _simpleFollowPath = GetComponent<GALSATIXSimpleFollowPath>();
            }
        }

        /// <summary>
        /// 开始跑动
        /// </summary>
        /// <param name="simplePath">路径</param>
        /// <param name="startPointName">起始点的Name</param>
        /// <param name="endPointName">结束点的Name</param>
        public void StartMoving(GALSATIXSimplePath simplePath, string startPointName, string endPointName, int roadLane)
        {
            // Undoes ReadyForDisappear: colliders, visible children and gravity come back.
            PRKAIUtils.SetCollidersEnable(_allColliders, true);
            PRKAIUtils.SetGameObjectsActive(_children, true);
            _rigidbody.useGravity = true;
            _lastPosition = transform.position;
            // Timers restart so time from a previous run cannot cause an early recycle.
            _unmovingTimer = 0f;
            _errorPostureTimer = 0f;
            _isMoving = true;

            ActiveRotation(true);

            for (int i = 0; i < _blinking.Count; i++)
            {
                _blinking[i].BlinkTime = ucData._fLightBlinkingTime;
                _blinking[i].StartBlink = false;
            }
            // The table speed is in km/h and is turned into m/s: 72 becomes 20.
            MaxSpeed = ucData._fMaxSpeed / 3.6f;
            _rigidbody.mass = ucData._fMass;

            _simpleFollowPath.StartMoving(simplePath, startPointName, endPointName);
            // Shifts the lane 0.5 toward the centre: 2 gives 1.5 and -1 gives -0.5; 0 takes the
            // else branch and gives 0.5.
            _simpleFollowPath.RoadLane = roadLane > 0
                ? roadLane - GALSATIXSimpleFollowPath.RoadLaneOffsetEcof
                : roadLane + GALSATIXSimpleFollowPath.RoadLaneOffsetEcof;

            if (!_addPassedTrigger && null != _simpleBoxCollider)
            {
                _addPassedTrigger = true;
                var simpleBoxTrigger = gameObject.AddComponent<BoxCollider>();
                simpleBoxTrigger.center = _simpleBoxCollider.center;
                // The trigger box is the body box enlarged by the table's extra size; racers
                // leaving it are reported by TriggerPlayer.
                simpleBoxTrigger.size = _simpleBoxCollider.size + ucData._v3DangerousPassExtraSize;
                simpleBoxTrigger.isTrigger = true;
            }
        }

        /// <summary>
        /// 开始旋转
        /// </summary>
        /// <param name="isActive"></param>
        public void ActiveRotation(bool isActive)
        {
            foreach (var wheel in _wheels)
            {
                wheel.StartRotation = isActive;
            }
        }

        public bool IsCarInRightPosture()
        {
            foreach (var wheel in _wheels)
            {
                // One grounded wheel is enough to count as upright.
                if (wheel.RayCastGround()) return true;
            }
            return false;
        }

        public void OnCollisionEnter(Collision collision)
        {
            if (!enabled)
            {
                return;
            }
            // Both cars in a utility-car crash start to disappear.
            if (null != collision && collision.gameObject.CompareTag("UtilityCar"))
            {
                GALSATIXLogs.ErrorFormat("两辆路人车相撞:{0} VS {1}", name, collision.gameObject.name);
                ReadyForDisappear();
                var node = collision.gameObject.GetComponent<GALSATIXUtilityCarCharacter>();
                if (null != node)
                {
                    node.ReadyForDisappear();
                }
            }
        }

        /// <summary>
        /// 检测路人车是否姿势错误
        /// </summary>
        private void CheckCarPosture()
        {
            if (IsCarInRightPosture())
            {
                _errorPostureTimer = 0f;
            }
            else
            {
                GALSATIXLogs.ErrorFormat("路人车{0}姿势错误", name);
                // The timer is checked before it is incremented, and the error is logged on every
                // frame the posture is wrong.
                if (_errorPostureTimer > ErrorPostureMaxTime)
                {
                    ReadyForDisappear();
                }
                _errorPostureTimer += Time.deltaTime;
            }
        }

        /// <summary>
        /// 检测是否允许闪烁
        /// </summary>
        private void CheckBlinking()
        {
            if (_isBlinking)
            {
                _blinkTotalTimer += Time.deltaTime;
                // After the total blink time, the car is recycled instead of toggled again.
                if (_blinkTotalTimer > BlinkTotalTime)
                {
                    _isBlinking = false;
                    RecycleGameObject();
                    return;
                }
                _blinkOnceTimer += Time.deltaTime;
                if (_blinkOnceTimer > BlinkOnceTime)
                {
                    _blinkState = !_blinkState;
                    PRKAIUtils.SetGameObjectsActive(_children, _blinkState);
                    _blinkOnceTimer = 0f;
                }
            }
        }

        /// <summary>
        /// 监测路人车当前所处的状态，回收未启动或者长时间未移动的
        /// </summary>
        private void CheckUnMoving()
        {
            // The squared threshold 0.0001 means moving less than 0.01 units in a frame counts as
            // standing still; no reset happens on movement, so stationary time accumulates across
            // the run.
            if (Vector3.SqrMagnitude(_lastPosition - transform.position) < 0.0001f)
            {
                _unmovingTimer += Time.deltaTime;
                if (_unmovingTimer > UnMovingMaxTime)
                {
                    GALSATIXLogs.ErrorFormat("{0}长时间未移动,回收到池中!", name);
                    ReadyForDisappear();
                    return;
                }
            }
        }

        /// <summary>
        /// 回收路人车，进入下一个流程
        /// </summary>
        public void RecycleGameObject()
        {
            GALSATIXLogs.ErrorFormat("路人车 {0} 回收到池中!!!", name);
            _isMoving = false;
            // Goes through the property so the spawn slot is released as well.
            IsUsing = false;
            gameObject.SetActive(false);
        }

        public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
        {
            if (evt == eEventDefine.EventType_UtilityCarCollision)
            {
                GALSATIXUtilityCarCollisionParam utilityCarCollisionParam = param as GALSATIXUtilityCarCollisionParam;
                // The event reaches every registered car; only the one whose transform matches the
                // parameter reacts.
                if (utilityCarCollisionParam == null || transform != utilityCarCollisionParam.UtilityCarTransform)
                {
                    return;
                }
                ReadyForDisappear();
            }
        }

        /// <summary>
        /// 打开碰撞盒子前使路人车消失
        /// </summary>
        public void ReadyForDisappear()
        {
            _isMoving = false;

            // With velocity zeroed and gravity off, the car hangs in place while it blinks.
            _rigidbody.velocity = Vector3.zero;
            _rigidbody.angularVelocity = Vector3.zero;
            _rigidbody.useGravity = false;
            PRKAIUtils.SetCollidersEnable(_allColliders, false);
            StartBlink();
        }

        public void SetColliderState(bool state)
        {
            PRKAIUtils.SetCollidersEnable(_allColliders, state);
        }

        /// <summary>
        /// 禁用碰撞盒子，播放指定的碰撞动画，然后进入消失状态
        /// </summary>
        /// <param name="index"></param>
        public void PlayCrashAnimation(int index, float rSpeed)
        {
            PRKAIUtils.SetCollidersEnable(_allColliders, false);
            // Only starts while the animator is disabled, so a crash animation already playing is
            // not restarted.
            if (null != crashAnimator && !crashAnimator.enabled)
            {
                if (index >= 0 && null != crashAnimatorName && crashAnimatorName.Length > index && null != crashAnimator)
                {
                    crashAnimator.enabled = true;
                    // Playback speed grows with impact speed: rSpeed 200 gives 0.5, clamped to 0.3
                    // through 1.0, where 1.0 is reached at rSpeed 700.
                    var speed = 0.3f + 0.001f * rSpeed;
                    crashAnimator.speed = Mathf.Clamp(speed, 0.3f, 1.0f);
                    crashAnimator.Play(crashAnimatorName[index]);
                    ReadyForDisappear();
                }
            }
        }

        private IEnumerator DelayBlink(float dt)
        {
            yield return new WaitForSeconds(dt);
            StartBlink();
        }

        /// <summary>
        /// 开始闪烁
        /// </summary>
        private void StartBlink()
        {
            // Stops the wheels and begins blinking from the visible state, with both timers reset.
            ActiveRotation(false);
            _isMoving = false;
            _blinkTotalTimer = 0f;
            _blinkOnceTimer = 0f;
            _blinkState = true;
            PRKAIUtils.SetGameObjectsActive(_children, _blinkState);
            _isBlinking = true;
        }

        protected void OnTriggerExit(Collider other)
        {
            if (!enabled)
            {
                return;
            }
            TriggerPlayer(other, false);
        }

        protected void TriggerPlayer(Collider other, bool isEnter)
        {
            // Reports only while not blinking, after the table row is loaded, and only for
            // colliders named "MeshCollider"; the nitro count and IndexId are passed on.
            if (!_isBlinking && ucData != null && null != other && other.gameObject.name == "MeshCollider")
            {
                var bodyTrigger = other.gameObject.GetComponent<GALSATIXBodyTrigger>();
                if (null != bodyTrigger)
                {
                    bodyTrigger.TriggerFromUtilityCar(isEnter, ucData._fDangerousPassAddNitroCount, IndexId);
                }
            }
        }
    }
}
