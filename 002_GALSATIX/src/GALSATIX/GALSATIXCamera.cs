/*
 * Drives a Unity camera that follows one car at a time. Assigning Target only records the car. The
 * next Update binds it in SwitchingTarget: it stores that car's physics and control, rebuilds the
 * look-at points and moves the camera state machine's event subscriptions from the old car to the
 * new one. LateUpdate does nothing until a car has been bound. After that, it places the camera by
 * path type: free mode takes position, FOV and look-at from GALSATIXRacingCameraFMS, then applies
 * the per-axis rotation locks and the steering tilt; the zone modes read the GALSATIXCameraZone
 * stored by SwitchingCameraPathType. Awake loads the saved view settings and creates the state
 * machine before any of this runs.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GALSATIX
{
    public class GALSATIXCamera : GALSATIXBaseItem
    {
        /// <summary>
        /// Assigned in Awake, so the last camera to wake wins. SetInitPosition and
        /// SetPreAccPosition move and aim through this field rather than through this.
        /// </summary>
        public static GALSATIXCamera Instance = null;

        private Camera _cameraComponent;
        public Camera CameraComponent
        {
            get
            {
                return _cameraComponent;
            }
            set
            {
                _cameraComponent = value;
            }
        }

        /// <summary>
        /// SwitchingToAnotherCar walks this list backwards, so its order is the cycling order. An
        /// empty list makes that method throw.
        /// </summary>
        private List<Transform> _targetsList = new List<Transform>(){};
        public List<Transform> TargetsList
        {
            get
            {
                return _targetsList;
            }
            set
            {
                _targetsList = value;
            }
        }
        /// <summary>
        /// The car that was last fully bound. SwitchingTarget compares it with _target to detect a
        /// change, and LateUpdate skips all camera work while it is null.
        /// </summary>
        private Transform _targetCache;
        /// <summary>
        /// SwitchToSelf copies this into _target, and the camera rebinds to it on the next Update.
        /// </summary>
        public Transform SelfTarget;
        /// <summary>
        /// Writing this field or the Target property only records the wish. The rebinding happens
        /// in the next SwitchingTarget call, or at once through OnChangeTarget.
        /// </summary>
        private Transform _target;
        public Transform Target
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;
            }
        }

        private CarPhysics _activeCarPhysics;
        public CarPhysics ActiveCarPhysics
        {
            get
            {
                return _activeCarPhysics;
            }
        }

        /// <summary>
        /// Control object of the bound car, whose events feed the camera state machine.
        /// ClearLastEvents must read the old value before SwitchingTarget overwrites it, or the old
        /// car keeps calling the state machine.
        /// </summary>
        private CarControl _carCtrl;

        /// <summary>
        /// Chosen by SetCurrentLookAtPosition. The three zone modes return early while it is null.
        /// </summary>
        private Transform _crtLookAtTransform;
        public Transform CrtLookAtTransform
        {
            get
            {
                    return _crtLookAtTransform;
            }
        }

        private GALSATIX.CameraFMS.GALSATIXRacingCameraFMS _cameraFMS;
        public GALSATIX.CameraFMS.GALSATIXRacingCameraFMS CameraFMS
        {
            get
            {
                return _cameraFMS;
            }
        }

        
        #region Camera Path Type and View Style

        private eGALSATIXCameraPathType _cameraPathType = eGALSATIXCameraPathType.FreeMode;
        public eGALSATIXCameraPathType CameraPathType
        {
            get
            {
                return _cameraPathType;
            }
            set
            {
                _cameraPathType = value;
            }
        }

        /// <summary>
        /// Starts with every bit except the sign bit set.
        /// </summary>
        private int _cameraPathTypeMask = int.MaxValue;
        public int CameraPathTypeMask
        {
            get
            {
                return _cameraPathTypeMask;
            }
            set
            {
                _cameraPathTypeMask = value;
            }
        }

        /// <summary>
        /// Starts outside the cycle of view styles; Awake replaces it with the stored preference.
        /// </summary>
        private eGALSATIXCameraViewStyle _cameraViewStyle = eGALSATIXCameraViewStyle.MaxValue;
        public eGALSATIXCameraViewStyle CameraViewStyle
        {
            get
            {
                return _cameraViewStyle;
            }
            // Each assignment recomputes the axis locks and, once the state machine exists, starts
            // a view-style transition. In Awake the style is set before _cameraFMS is created, so
            // startup enters no transition.
            set
            {
                _cameraViewStyle = value;
                SetLockedAngleAxis();
                if (null != _cameraFMS)
                {
                    // When we change the view style, the camera enters a switching transition state.
                    _cameraFMS.EnterSwitchingState(eGALSATIXCameraSwitchingType.ViewStyleSwitching);
                }
            }
        }

        // properties used to lock the rotation of camera. 0 : lock, 1 : free..
        private Vector3 _lockedAngleAxis = Vector3.one;
        /// <summary>
        /// RevisedAngle treats a component below 0.5 as locked and restores that axis from the
        /// captured starting angle. For example, (1,1,0) locks only roll.
        /// </summary>
        public Vector3 LockedAngleAxis
        {
            get
            {
                return _lockedAngleAxis;
            }
            set
            {
                _lockedAngleAxis = value;
            }
        }

        // This value is equal to the part of car's "VirtualPlanePoint" localPosition, this value is a const value.
        private Vector3 _virtualPlaneLocalPosition = Vector3.zero;
        public Vector3 VirtualPlaneLocalPosition
        {
            get
            {
                return _virtualPlaneLocalPosition;
            }
        }

        public float Speed
        {
            get
            {
                // Reports 0 while no car is bound, so callers need no null check.
                return null != ActiveCarPhysics ? (float)ActiveCarPhysics.SpeedCurrent : 0f;
            }
        }

        /// <summary>
        /// Half of the bound car's MeshCollider size, which gives half-extents per axis. If
        /// measuring it throws, the value from the previous car remains.
        /// </summary>
        private Vector3 _carSizeVector = Vector3.zero;
        public Vector3 CarSizeVector
        {
            get
            {
                return _carSizeVector;
            }
        }

        #endregion

        #region look at position full path.

        /// <summary>
        /// Rebuilt on each rebinding and holds only DefaultCenter and AnchorCenter.
        /// SetCurrentLookAtPosition falls back to DefaultCenter for any other key.
        /// </summary>
        private Dictionary<eGALSATIXCameraLookAtTargetPosType, Transform> _camLookAtPosDic = new Dictionary<eGALSATIXCameraLookAtTargetPosType, Transform>();
        public Dictionary<eGALSATIXCameraLookAtTargetPosType, Transform> CamLookAtPosDic
        {
            get
            {
                return _camLookAtPosDic;
            }
        }

        private eGALSATIXCameraLookAtTargetPosType _crtCamLookAtTargetPosType = eGALSATIXCameraLookAtTargetPosType.MaxValue;
        public eGALSATIXCameraLookAtTargetPosType CrtCamLookAtTargetPosType
        {
            get
            {
                return _crtCamLookAtTargetPosType;
            }
            set
            {
                _crtCamLookAtTargetPosType = value;
            }
        }

        #endregion



        #region Slow Motion, zoom in and zoom out (The LayerMask used for detecting distance between camera and target).

        private int _detectionLayerMask;
        public int DetectionLayerMask
        {
            get
            {
                return _detectionLayerMask;
            }
            set
            {
                _detectionLayerMask = value;
            }
        }

        private List<string> _detectionTagList = new List<string>();
        public List<string> DetectionTagList
        {
            get
            {
                return _detectionTagList;
            }
            set
            {
                _detectionTagList = value;
            }
        }

        /// <summary>
        /// Maps 0 to 0 and 200 to 0.5. Unity curves hold the end value outside the key range, so
        /// inputs above 200 still give 0.5.
        /// </summary>
        public AnimationCurve zOffsetCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(200, 0.5f));
        /// <summary>
        /// A single bump: 0 at time 0, peak 5 at 0.5, back to 0 at 1.
        /// </summary>
        public AnimationCurve zSwitchingOffsetCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 5), new Keyframe(1, 0));
        #endregion

        #region Virbration of camera after switching to another car.
        /// <summary>
        /// Loaded from player prefs in Awake. ShakingScreen does nothing while it is false.
        /// </summary>
        private bool _isShakingScreen = false;
        public bool IsShakingScreen
        {
            get
            {
                return _isShakingScreen;
            }
            set
            {
                _isShakingScreen = value;
            }
        }

        private InGamingControl _inGamingControl;

        /// <summary>
        /// The camera and look-at euler angles captured in SetCurrentLookAtPosition. RevisedAngle
        /// puts locked axes back to the camera's value.
        /// </summary>
        private Vector3 _initCameraEularAngle = Vector3.zero;
        private Vector3 _initTargetEularAngle = Vector3.zero;
        /// <summary>
        /// Becomes true once those angles have been captured. ShakingScreen waits for it so no roll
        /// is added before a look-at point exists.
        /// </summary>
        private bool _getInitCameraProperty = false;

        #endregion

        #region Other.

        /// <summary> Do switching to pre-acceleration camera position & angle or not. </summary>
        public bool PreAccLogic = false;


        /// <summary>
        /// Invoked in LateUpdate after the camera has been placed, and only while a car is bound.
        /// </summary>
        public System.Action lateUpdateAction;

        private bool _openDestroyedNPCLookAtOption = false;
        public bool OpenDestroyedNPCLookAtOption
        {
            get
            {
                return _openDestroyedNPCLookAtOption;
            }
            set
            {
                _openDestroyedNPCLookAtOption = value;
            }
        }


        /// <summary>
        /// Looked up on the parent object in Awake. Its DoUpdate runs last in LateUpdate, so its
        /// offsets sit on top of the final placement.
        /// </summary>
        public ShakeCamera shakeCamera { get; private set; }

        #endregion

        protected override void Awake()
        {
            base.Awake();

            // Set before anything else so code reached from the calls below already sees this
            // instance.
            Instance = this;
            if (null == CameraComponent)
            {
                CameraComponent = GetComponent<Camera>();
            }

            // Stored as an int preference with default 0 and cast straight to the enum, so a
            // stored value is not range-checked.
            CameraViewStyle = (eGALSATIXCameraViewStyle)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.AngleOfView, 0);

            _inGamingControl = ControlManager.GetControl<InGamingControl>();

            IsShakingScreen = Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.ShakeState);
            OpenDestroyedNPCLookAtOption = Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.ColliderView);

            CameraPathType = eGALSATIXCameraPathType.FreeMode;
            // Camera configuration is loaded before the state machine component is added.
            GALSATIXCameraConfigData.LoadData();

            // Reuses an existing state machine on the camera object instead of adding a second
            // one.
            _cameraFMS = Utils.AddComponentIfNotExist<CameraFMS.GALSATIXRacingCameraFMS>(CameraComponent.gameObject);

            SetCameraDetectionCollision();

            _getInitCameraProperty = false;

            // Relies on this camera having a parent object.
            shakeCamera = UIUtils.GetCustomComponent<ShakeCamera>(transform.parent.gameObject);
        }

        /// <summary>
        /// Rebinding runs in Update, so a new target is fully wired before LateUpdate places the
        /// camera in the same frame.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            TrySwitchingToAnotherCar();
            SwitchingTarget();
        }

        /// <summary>
        /// Dispatches on path type. Free mode is driven by the state machine, the other three by
        /// the current camera zone.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (null == _targetCache)
            {
                return;
            }

            switch (_cameraPathType)
            {
                case eGALSATIXCameraPathType.FreeMode:
                    SubmitResultData();
                    break;
                case eGALSATIXCameraPathType.DynamicAlongPath:
                    SubmitDataForDynamicAlongPathMode();
                    break;
                case eGALSATIXCameraPathType.StaticAlongPath:
                    SubmitDataForStaticAlongPathMode();
                    break;
                case eGALSATIXCameraPathType.FixedPosition:
                    SubmitDataForFixedAnchorPointMode();
                    break;
            }

            if (lateUpdateAction != null)
                lateUpdateAction();

            if (shakeCamera != null)
            {
                shakeCamera.DoUpdate();
            }
        }

        /// <summary>
        /// Set possible layer mask and his tag name for detecting distance between target and camera.
        /// </summary>
        protected void SetCameraDetectionCollision()
        {
            // Turns the layer index into a single-bit mask; layer 8 would give 256.
            DetectionLayerMask = 1 << Layers.WallLayerMask;
            // Appends on every call. Only Awake calls it here, so the tag appears once.
            DetectionTagList.Add("Wall"); // Any wall or the object is (or say has) a collider with the tag name is "Wall".
        }
            
        /// <summary>
        /// Detecting car object switched, if is, we have to do some reference node switching work.
        /// </summary>
        public virtual void SwitchingTarget()
        {
            // A null target is ignored, so clearing Target keeps the previous car bound.
            if (_targetCache != _target && null != _target)
            {
                _targetCache = _target;
                // Must run before _carCtrl is replaced, so the old car's events are the ones
                // detached.
                ClearLastEvents();
                _activeCarPhysics = _target.GetComponent<CarPhysics>();
                _carCtrl = _activeCarPhysics.getCarControl();
                // Each target needs a child named VirtualPlanePoint.
                _virtualPlaneLocalPosition = _target.Find("VirtualPlanePoint").localPosition;

                // Runs after _target is updated, because it reads child nodes of the new car.
                SetLookAtPosDic();

                AddNewEvents();

                // One-shot: the pre-acceleration placement applies to the first rebinding after
                // the flag is set, then the flag clears.
                if(PreAccLogic)
                {
                    SetPreAccPosition();
                    PreAccLogic = false ;
                }
            }
        }

        /// <summary>
        /// change camera trail for np.
        /// </summary>
        public void OnChangeCamera(Character oldCharacter, Character newCharacter)
        {
            // Nitro and skid sounds of the previous car are stopped whether or not the character
            // changes.
            if (Singleton<SoundManager>.Instance != null)
            {
                Singleton<SoundManager>.Instance.StopNitroSound();
                Singleton<SoundManager>.Instance.StopSoundSfx(SoundManager.carSkid, false);
            }

            // Shadow focus moves only on a real change, and newCharacter must then be non-null.
            if (oldCharacter != newCharacter)
            {
                Camera cameraset = SingletonManagers.InGameMainCamera;
                UniqueShadow uniqueShadow = cameraset.GetComponent<UniqueShadow>();
                if (uniqueShadow != null)
                {
                    uniqueShadow.SetFocus(newCharacter.mGameCarItem.nRealtimeShadowID);
                }
            }
        }

        /// <summary>
        /// Same binding steps as SwitchingTarget, but applied at once. Setting both _target and
        /// _targetCache means the next SwitchingTarget sees no change and does not bind again.
        /// </summary>
        public void OnChangeTarget(Transform targetS)
            {
            if (_targetCache != targetS && null != targetS)
            {
                _targetCache = targetS;
                _target = targetS;
                ClearLastEvents();
                _activeCarPhysics = _targetCache.GetComponent<CarPhysics>();
                _carCtrl = _activeCarPhysics.getCarControl();
                _virtualPlaneLocalPosition = _targetCache.Find("VirtualPlanePoint").localPosition;

                SetLookAtPosDic();

                AddNewEvents();

                if (PreAccLogic)
                {
                    SetPreAccPosition();
                    PreAccLogic = false;
                }
            }
            }

        /// <summary>
        /// Some nodes must be pointed out when start racing each round.
        /// </summary>
        public void SetLookAtPosDic()
        {
            // Cleared first because Dictionary.Add throws on a key that already exists.
            _camLookAtPosDic.Clear();
            _camLookAtPosDic.Add(eGALSATIXCameraLookAtTargetPosType.DefaultCenter, _target.transform);
            _camLookAtPosDic.Add(eGALSATIXCameraLookAtTargetPosType.AnchorCenter, _target.Find("AnchorCenter"));

            // AnchorCenter becomes the look-at point each time a car is bound, and the starting
            // angles are recaptured.
            SetCurrentLookAtPosition(eGALSATIXCameraLookAtTargetPosType.AnchorCenter);

            try
            {
                // The car needs a MeshCollider child for its size. A failure here is logged and
                // does not stop the binding.
                _carSizeVector = Utils.GetMeshSize(_target.Find("MeshCollider")) / 2.0f;
            }
            catch (System.Exception ex)
            {
                CAppLogPrint.logicAnomalyFormatToNet(ex, "Get MeshCollider for car {0} error!", _target.name);
            }
        }

        public void SetCurrentLookAtPosition(eGALSATIXCameraLookAtTargetPosType lookAtPosTp)
        {
            _crtCamLookAtTargetPosType = lookAtPosTp;
            // Requires SetLookAtPosDic to have run, because the fallback indexes DefaultCenter
            // directly.
            _crtLookAtTransform = _camLookAtPosDic.ContainsKey(lookAtPosTp) ? _camLookAtPosDic[lookAtPosTp] : _camLookAtPosDic[eGALSATIXCameraLookAtTargetPosType.DefaultCenter];

            // These angles are the reference RevisedAngle returns locked axes to.
            _initTargetEularAngle = _crtLookAtTransform.eulerAngles;
            _initCameraEularAngle = _cameraComponent.transform.eulerAngles;
            _getInitCameraProperty = true;
        }

        /// <summary> Public data accessable interface... </summary>
        public void SubmitResultData()
        {
            if (null == _cameraComponent || null == _cameraFMS)
            {
                return;
            }

            // The state machine must update first so the position, FOV and look-at read below
            // belong to this frame.
            _cameraFMS.DoUpdate();
            _cameraComponent.transform.position = _cameraFMS.ResultWorldPosition;
            UIUtils.SetCameraFiledOfView(_cameraComponent, _cameraFMS.FOV);
            // Uses the state machine's up axis rather than world up, so the roll it computes
            // survives.
            _cameraComponent.transform.LookAt(_cameraFMS.ResultLookAtWorldPosition, _cameraFMS.LookAtUpAxis);

            // RevisedAngle rewrites the rotation from LookAt, and ShakingScreen then adds roll.
            // Swapping them would let the lock erase the shake.
            RevisedAngle();
            ShakingScreen();
        }

        /// <summary>
        /// Anti-camera-rotation 制锁镜头.
        /// </summary>
        protected void RevisedAngle()
        {
            // While watching another destroyed car, the LookAt rotation is kept as is.
            if (null != _cameraFMS && _cameraFMS.IsLookingAtOtherDestroyedCar)
            {
                return;
            }
            // Lock the appropriate axies 根据视角的选择，锁上对应的axis.

            if (CameraViewStyle == eGALSATIXCameraViewStyle.VirtualStyle)
            {
                // Virtual style frees roll except during a barrel roll or flat spin. This
                // overrides what SetLockedAngleAxis set for that style.
                if (null != _cameraFMS && (_cameraFMS.IsInBarrelRollState || _cameraFMS.IsInFlatSpinState))
                {
                    _lockedAngleAxis = new Vector3(1, 1, 0);
                }
                else
                {
                    _lockedAngleAxis = new Vector3(1, 1, 1);
                }
            }

            // Example: locks (1,1,0), LookAt angles (10,90,15) and captured angles (5,0,0) give
            // (10,90,0).
            float xAngle = _lockedAngleAxis.x < 0.5f ? _initCameraEularAngle.x : _cameraComponent.transform.eulerAngles.x;
            float yAngle = _lockedAngleAxis.y < 0.5f ? _initCameraEularAngle.y : _cameraComponent.transform.eulerAngles.y;
            float zAngle = _lockedAngleAxis.z < 0.5f ? _initCameraEularAngle.z : _cameraComponent.transform.eulerAngles.z;
            Quaternion rotation = Quaternion.Euler(xAngle, yAngle, zAngle);
            _cameraComponent.transform.rotation = rotation;
        }

        /// <summary>
        ///  Shaking during racing 制造震动切换汽车发生.
        /// </summary>
        protected void ShakingScreen()
        {
            // Shakes only when the option is on, starting angles exist, a car is bound and the
            // race is in the Going state.
            if (!_isShakingScreen || !_getInitCameraProperty || null == _cameraComponent || null == ActiveCarPhysics || null == RacingManager.Instance || RacingManager.Instance.GamingState != eGamingState.Going)
            {
                return;
            }

            // Only mobile builds get this tilt.
            if (RuntimePlatform.Android == Application.platform || RuntimePlatform.IPhonePlayer == Application.platform)
            {
                if (_inGamingControl.mOperationControl != null && !_inGamingControl.bGamePause)
                {
                    EOperationMode mode = _inGamingControl.mOperationControl.GetOperationMode();
                    // Only the gyroscope and HandAcce control modes tilt the view.
                    if (mode != EOperationMode.Gyroscope && mode != EOperationMode.HandAcce)
                    {
                        return;
                    }

                    // Example: SteeringValue 0.5 gives -15 degrees. A value of 1.5 gives -45,
                    // which is clamped to -37.
                    float steeringZAngle = -ActiveCarPhysics.SteeringValue * 30; //*30倍的默认系数
                    steeringZAngle = Mathf.Clamp(steeringZAngle, -37f, 37f);
                    // Rotating about the local forward axis rolls the view after RevisedAngle has
                    // set the base rotation.
                    _cameraComponent.transform.Rotate(Vector3.forward, steeringZAngle, Space.Self);
                }
            }
        }

        // This function only run when camera mode is free mode, if else, this return directly.
        public void SetInitPosition()
        {
            // Places the camera behind the human racer, not necessarily the bound target, using
            // the car's own axes.
            if (_cameraPathType == eGALSATIXCameraPathType.FreeMode)
            {
                // Important!! Randomly used this from the configuration data, should order by id.
                Vector3 relativePos = GALSATIXCameraConfigData.Lock_PosSettingData.EndRelativePos;

                // Get initial data for positioning (camera at target's rear).
                if (null != RacingManager.Instance.HumanRacerInstance)
                {
                    Transform pointTransform = RacingManager.Instance.HumanRacerInstance.transform;

                    Vector3 rightVector = pointTransform.TransformDirection(Vector3.right).normalized;
                    Vector3 upVector = pointTransform.TransformDirection(Vector3.up).normalized;
                    Vector3 forwardVector = pointTransform.TransformDirection(Vector3.forward).normalized;

                    // Uses the end FOV of the lock settings, so the view starts at its settled
                    // zoom.
                    UIUtils.SetCameraFiledOfView(Instance.CameraComponent, GALSATIXCameraConfigData.Lock_FOVSettingData.EndFov);

                    // half height of car.
                    Vector3 halfHeightOffset = Utils.GetMeshSize(pointTransform.Find("MeshCollider")) / 2.0f;

                    // set camera world position
                    Instance.transform.position = pointTransform.position + (relativePos.z - halfHeightOffset.z) * forwardVector + relativePos.y * upVector + rightVector * relativePos.x;

                    // set camera look at world position
                    Instance.transform.LookAt(pointTransform.position, upVector);

                    // Record the relative offset.
                    if (null != CameraFMS)
                    {
                        // The same vector is written as both position offset and look-at offset,
                        // and both cached copies match, so the state machine starts from this
                        // placement.
                        Vector3 tempOffset = new Vector3(relativePos.x, relativePos.y, relativePos.z - halfHeightOffset.z);
                        CameraFMS.RelativeOffset = CameraFMS.RelativeOffsetCache = tempOffset;
                        CameraFMS.LookAtOffset = CameraFMS.LookAtOffsetCache = tempOffset;
                    }
                }
            }
        }

        // This function only run when camera mode is free mode, if else, this return directly.
        public void SetPreAccPosition()
        {
            // Unlike SetInitPosition, this pivots on the human racer's AnchorCenter child, uses
            // world up and adds half the car width to the sideways offset.
            if (_cameraPathType == eGALSATIXCameraPathType.FreeMode)
            {
                // Important!! Randomly used this from the configuration data, should order by id.
                Vector3 preAccPosOffset = GALSATIXCameraConfigData.PreAccPosOffset;
                Vector3 preAccLookAtPos = GALSATIXCameraConfigData.PreAccLookAtOffset;

                // Get initial data for positioning (camera at target's rear).
                Transform pointTransform = RacingManager.Instance.HumanRacerInstance.transform.Find("AnchorCenter");

                Vector3 rightVector = pointTransform.TransformDirection(Vector3.right).normalized;
                Vector3 upVector = Vector3.up;
                Vector3 forwardVector = pointTransform.TransformDirection(Vector3.forward).normalized;

                UIUtils.SetCameraFiledOfView(Instance.CameraComponent, GALSATIXCameraConfigData.Lock_FOVSettingData.EndFov);

                // half height of car.
                Vector3 halfHeightOffset = Utils.GetMeshSize(RacingManager.Instance.HumanRacerInstance.transform.Find("MeshCollider")) / 2.0f;

                // Example: offset (1,1.5,3) with half-size (0.9,0.6,2) gives 1 along forward, 1.5
                // up and 1.9 to the right.
                Vector3 offset = (preAccPosOffset.z - halfHeightOffset.z) * forwardVector + preAccPosOffset.y * upVector + rightVector * (preAccPosOffset.x + halfHeightOffset.x);
                // set camera world position
                Instance.transform.position = pointTransform.position + offset;

                // The look-at offset is expressed in car right and forward but world up, matching
                // the position offset.
                Vector3 lookatPos = preAccLookAtPos.x * rightVector + preAccLookAtPos.y * upVector + preAccLookAtPos.z * forwardVector;
                // set camera look at world position
                Instance.transform.LookAt(pointTransform.position + lookatPos, Vector3.up);

                // Record the relative offset.
                if (null != CameraFMS)
                {
                    // Records the exact offsets used above so the state machine continues from
                    // this pose.
                    CameraFMS.RelativeOffset = CameraFMS.RelativeOffsetCache = new Vector3(preAccPosOffset.x + halfHeightOffset.x, preAccPosOffset.y, preAccPosOffset.z - halfHeightOffset.z);
                    CameraFMS.LookAtOffset = CameraFMS.LookAtOffsetCache = preAccLookAtPos;
                }
            }
        }

        /// <summary>
        /// Detaches every handler AddNewEvents attaches, and the two lists must stay identical. On
        /// the first binding there is no previous control, so it returns.
        /// </summary>
        protected void ClearLastEvents()
        {
            if (null == _carCtrl || null == _cameraFMS)
            {
                return;
            }

            _carCtrl.OnLockAction -= _cameraFMS.OnLock;
            _carCtrl.OnNormalDrivingStartAction -= _cameraFMS.OnNormalDrivingStart;
            _carCtrl.OnFlyDroppingStartAction -= _cameraFMS.OnFlyDroppingStart;
            _carCtrl.OnFlyDroppingToFloorAction -= _cameraFMS.OnFlyDroppingToFloor;
            _carCtrl.OnCollisionNotDestroyedAction -= _cameraFMS.OnCollisionNotDestroyed;
            _carCtrl.OnDestroyedAction -= _cameraFMS.OnDestroyed;
            _carCtrl.OnNitroStartAction -= _cameraFMS.OnNitroStart;
            _carCtrl.OnPerfectNitroStartAction -= _cameraFMS.OnPerfectNitroStart;
            _carCtrl.OnNitroEndAction -= _cameraFMS.OnNitroEnd;
            _carCtrl.OnStartReversingAction -= _cameraFMS.OnStartReversing;
            _carCtrl.OnStartForwardFromReversingAction -= _cameraFMS.OnStartForwardFromReversing;
            _carCtrl.OnFlatSpinAction -= _cameraFMS.OnFlatSpin;
            _carCtrl.OnBarrelRollAction -= _cameraFMS.OnBarrelRoll;
        }

        /// <summary>
        /// No check on _cameraFMS here. Because ClearLastEvents runs first on each rebinding,
        /// handlers are not doubled.
        /// </summary>
        protected void AddNewEvents()
        {
            if (null == _carCtrl)
            {
                return;
            }

            _carCtrl.OnLockAction += _cameraFMS.OnLock;
            _carCtrl.OnNormalDrivingStartAction += _cameraFMS.OnNormalDrivingStart;
            _carCtrl.OnFlyDroppingStartAction += _cameraFMS.OnFlyDroppingStart;
            _carCtrl.OnFlyDroppingToFloorAction += _cameraFMS.OnFlyDroppingToFloor;
            _carCtrl.OnCollisionNotDestroyedAction += _cameraFMS.OnCollisionNotDestroyed;
            _carCtrl.OnDestroyedAction += _cameraFMS.OnDestroyed;
            _carCtrl.OnNitroStartAction += _cameraFMS.OnNitroStart;
            _carCtrl.OnPerfectNitroStartAction += _cameraFMS.OnPerfectNitroStart;
            _carCtrl.OnNitroEndAction += _cameraFMS.OnNitroEnd;
            _carCtrl.OnStartReversingAction += _cameraFMS.OnStartReversing;
            _carCtrl.OnStartForwardFromReversingAction += _cameraFMS.OnStartForwardFromReversing;
            _carCtrl.OnFlatSpinAction += _cameraFMS.OnFlatSpin;
            _carCtrl.OnBarrelRollAction += _cameraFMS.OnBarrelRoll;
        }
        
        #region Take Full Control of car(player or NPC)

        private void TrySwitchingToAnotherCar()
        {
        }

        /// <summary>
        /// Takes effect on the next Update through SwitchingTarget.
        /// </summary>
        public void SwitchToSelf()
        {
            _target = SelfTarget;
        }

        /// <summary>
        /// Cycles backwards: null goes to the first entry, an index above 0 to the previous one,
        /// and index 0 or a target not in the list to the last. With [A,B,C]: B goes to A, A goes
        /// to C.
        /// </summary>
        public void SwitchingToAnotherCar()
        {
            if (null == _target)
            {
                _target = _targetsList[0];
            }
            else
            {
                int indexOfCrt = _targetsList.IndexOf(_target);
                if (indexOfCrt > 0)
                {
                    _target = _targetsList[indexOfCrt - 1];
                }
                else
                {
                    _target = _targetsList[_targetsList.Count - 1];
                }
            }
        }

        /// <summary>
        /// Localized name of the current style. MaxValue and other values give an empty string.
        /// </summary>
        public string CameraViewStyleDes
        {
            get
            {
                switch (CameraViewStyle)
                {
                    case eGALSATIXCameraViewStyle.ActionStyle:
                        return Language.ValueForKey("View_dongzuo");
                    case eGALSATIXCameraViewStyle.FixedStyle:
                          return Language.ValueForKey("View_guding");
                    case eGALSATIXCameraViewStyle.ApproachingStyle:
                          return Language.ValueForKey("View_kaojin");
                    case eGALSATIXCameraViewStyle.VirtualStyle:
                          return Language.ValueForKey("View_nizhen");
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Wrapping assigns the style twice, first MaxValue and then ActionStyle, so the setter's
        /// switching transition is entered twice on that step.
        /// </summary>
        public void SwitchToNextCameraViewStyle()
        {
            CameraViewStyle = (eGALSATIXCameraViewStyle)((int)CameraViewStyle + 1);

            if ((int)CameraViewStyle >= (int)eGALSATIXCameraViewStyle.MaxValue)
            {
                CameraViewStyle = eGALSATIXCameraViewStyle.ActionStyle;
            }

            // Stores the new style so Awake restores it next time.
            Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.AngleOfView, (int)CameraViewStyle);
        }

        /// <summary>
        /// Roll is locked for action, fixed and approaching styles and free for virtual style. Any
        /// other value leaves the current locks unchanged.
        /// </summary>
        private void SetLockedAngleAxis()
        {
            switch (CameraViewStyle)
            {
                case eGALSATIXCameraViewStyle.ActionStyle:
                    LockedAngleAxis = new Vector3(1, 1, 0);
                    break;

                case eGALSATIXCameraViewStyle.FixedStyle:
                    LockedAngleAxis = new Vector3(1, 1, 0);
                    break;

                case eGALSATIXCameraViewStyle.ApproachingStyle:
                    LockedAngleAxis = new Vector3(1, 1, 0);
                    break;

                case eGALSATIXCameraViewStyle.VirtualStyle:
                    LockedAngleAxis = new Vector3(1, 1, 1);
                    break;
            }
        }

        #endregion


        #region Camera Zones get and judge.

        /// <summary>
        /// Submit positon-determined data in dynamic along path mode.
        /// </summary>
        protected virtual void SubmitDataForDynamicAlongPathMode()
        {
            // Position is the look-at transform's position plus the zone's path offset. The
            // camera's up follows the look-at transform's up.
            if (null == CameraComponent || null == _crtCameraZone || null == _crtLookAtTransform)
            {
                return;
            }

            float fov = _crtCameraZone.GetFOV();

            // A FOV of zero or less keeps the current field of view.
            if (fov > 0)
            {
                UIUtils.SetCameraFiledOfView(CameraComponent, fov);
            }
            Vector3 normFOfLookAt = _crtLookAtTransform.TransformDirection(Vector3.up).normalized;
            Vector3 pos = _crtLookAtTransform.position + _crtCameraZone.GetPosOnCameraPath();
            _cameraComponent.transform.position = pos;

            _cameraComponent.transform.LookAt(_crtLookAtTransform, normFOfLookAt);
        }

        protected virtual void SubmitDataForStaticAlongPathMode()
        {
            if (null == CameraComponent || null == _crtCameraZone || null == _crtLookAtTransform)
            {
                return;
            }

            // Updated before GetFOV and the path position below are read.
            _crtCameraZone.CalculatePercentage();

            float fov = _crtCameraZone.GetFOV();

            if (fov > 0)
            {
                UIUtils.SetCameraFiledOfView(CameraComponent, fov);
            }

            Vector3 normFOfLookAt = _crtLookAtTransform.TransformDirection(Vector3.up).normalized;
            // Here the path point is used directly as a world position, not as an offset.
            _cameraComponent.transform.position = _crtCameraZone.GetPosOnCameraPath();
            _cameraComponent.transform.LookAt(_crtLookAtTransform, normFOfLookAt);
        }

        /// <summary>
        /// Only rotation changes here. SwitchingCameraPathType set the position once when the zone
        /// was entered.
        /// </summary>
        protected virtual void SubmitDataForFixedAnchorPointMode()
        {
            if (null == CameraComponent || null == _crtCameraZone || null == _crtLookAtTransform)
            {
                return;
            }
            // In this mode, the camera will not move, but just rotating.
            Vector3 normFOfLookAt = _crtLookAtTransform.TransformDirection(Vector3.up).normalized;
            _cameraComponent.transform.LookAt(_crtLookAtTransform.position, normFOfLookAt);
        }

        /// <summary>
        /// Set on entering a zone and not cleared on leaving. Free mode ignores it.
        /// </summary>
        private GALSATIXCameraZone _crtCameraZone;

        /// <summary>
        /// 有些镜头点是有这些东西，进入后镜头由地板状态变成固定位置拍摄状态。
        /// </summary>
        /// <param name="camZone">Cam zone.</param>
        /// <param name="isEnter">If set to <c>true</c> is enter.</param>
        public void SwitchingCameraPathType(GALSATIXCameraZone camZone, bool isEnter)
        {
            // Stored before the null check, so entering with a null zone clears the zone without
            // changing the path type.
            if (isEnter)
            {
                _crtCameraZone = camZone;
            }

            if (null == camZone)
            {
                return;
            }

            // Leaving any zone returns to free mode.
            if (isEnter == false)
            {
                CameraPathType = eGALSATIXCameraPathType.FreeMode;
                return;
            }

            switch (camZone.CamPathType)
            {
                case eGALSATIXCameraPathType.DynamicAlongPath:
                    CameraPathType = eGALSATIXCameraPathType.DynamicAlongPath;
                    camZone.TargetTransform = _target;
                    camZone.PlayDynamicAlongPathAni(this);
                    break;

                case eGALSATIXCameraPathType.StaticAlongPath:
                    CameraPathType = eGALSATIXCameraPathType.StaticAlongPath;
                    camZone.TargetTransform = _target;
                    camZone.PlayStaticAlongPathAni(this);
                    break;

                case eGALSATIXCameraPathType.FixedPosition:
                    CameraPathType = eGALSATIXCameraPathType.FixedPosition;
                    camZone.TargetTransform = _target;
                    if (null != _cameraComponent)
                    {
                        UIUtils.SetCameraFiledOfView(_cameraComponent, camZone.FixedAnchorPointItem.FOV);
                    }
                    // Set camera to fixed position.
                    transform.position = camZone.FixedAnchorPointItem.FixedAnchorPoint.position;
                    break;
            }
        }

        #endregion

        #region Camera Detecting Other method.

        /// <summary>
        /// Resets the camera if the destroyed car is the bound one. Otherwise it ends viewing
        /// another destroyed car.
        /// </summary>
        public void TryResetCamera(CarPhysics destroyedCar)
        {
            if (null == _cameraFMS)
            {
                return;
            }

            if (destroyedCar == ActiveCarPhysics)
            {
                _cameraFMS.ResetCamera();
            }
            else
            {
                _cameraFMS.IsLookingAtOtherDestroyedCar = false;
            }
        }

        public void QuickReset(CarPhysics quickResetCarPhy)
        {
            if (null == quickResetCarPhy)
            {
                return;
            }

            // Only the bound car's quick reset affects the camera, and _cameraFMS is used without
            // a null check.
            if (quickResetCarPhy == ActiveCarPhysics)
            {
                _cameraFMS.QuickReset();
            }
        }

        /// <summary>
        /// Shared by both raycasts below and overwritten on each call.
        /// </summary>
        private RaycastHit hitInfo;

        /// <summary>
        /// Checks the right side first and then the left, within the configured x distance and only
        /// against colliders whose tag is listed. The sign depends on whether the car moves along
        /// the camera's forward. Example: a wall 1.2 to the right while moving forward gives +1.2,
        /// and on the left it gives -1.2. Moving backwards flips both. No hit gives 0.
        /// </summary>
        public float RaycastCollsionForX()
        {
            // Priority Checking.

            // First in the right direction of the camera(left-to-right sense).
            if (Physics.Raycast(transform.position, transform.right, out hitInfo, GALSATIXCameraConfigData.CameraAvoidWallDistance.x, DetectionLayerMask) && DetectionTagList.Contains(hitInfo.collider.tag))
            {
                float distanceSign = Vector3.Dot(ActiveCarPhysics.VelocityVector, transform.forward) > 0.01f ? 1 : -1;
                return distanceSign * hitInfo.distance;
            }

            // Second in the left direction of the camera(left-to-right sense).
            if (Physics.Raycast(transform.position, -transform.right, out hitInfo, GALSATIXCameraConfigData.CameraAvoidWallDistance.x, DetectionLayerMask) && DetectionTagList.Contains(hitInfo.collider.tag))
            {
                float distanceSign = Vector3.Dot(ActiveCarPhysics.VelocityVector, transform.forward) > 0.01f ? -1 : 1;
                return distanceSign * hitInfo.distance;
            }

            return 0.0f;
        }

        /// <summary>
        /// Always 0, so the y axis gets no wall correction.
        /// </summary>
        public float RaycastCollsionForY()
        {
            // Early exit. This more improve the system performance.
            return 0.0f;
        }


        /// <summary>
        /// Always 0, so the z axis gets no wall correction.
        /// </summary>
        public float RaycastCollsionForZ()
        {
            // Early exit. This more improve the system performance.
            return 0.0f;
        }

        #endregion
    }
}
