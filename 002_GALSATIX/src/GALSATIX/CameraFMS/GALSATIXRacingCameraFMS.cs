/*
 * Drives a racing camera through a finite state machine. Each frame, DoUpdate lets the active
 * state fill the "Cache" target fields. SubmitCalculateData then eases the live fields toward
 * those targets and turns them into a world camera position and look-at point around
 * TheCamera.CrtLookAtTransform. Game events arrive through the On... methods, which forward a
 * message to the active state; that state may call SetTransition along the routes that MakeFMS
 * wires. EnterSwitchingState temporarily replaces the lerp axes, and CheckSwitchingProgress
 * restores them later. The destroyed state and the fly-dropping state shown here place the camera
 * after a crash and decide when a landing ends the flight.
 */
using System;
using UnityEngine;

namespace GALSATIX.CameraFMS
{
	public class GALSATIXRacingCameraFMS : GALSATIXCameraAdvancedFMS
	{
		/// <summary>
		/// Taken from the GALSATIXCamera singleton in Awake and cleared in OnDestroy.
		/// SubmitCalculateData checks it for null before it uses it.
		/// </summary>
		public GALSATIXCamera TheCamera;

		/// <summary>
		/// Live FOV, eased each frame toward FOVCache. Every field pair named X and XCache works
		/// the same way: states write XCache, and SubmitCalculateData moves X toward it.
		/// </summary>
		public float FOV;

		public float FOVCache;

		/// <summary>
		/// Right, up and forward basis vectors that turn RelativeOffset and LookAtOffset into world
		/// space. They are normalized again after each lerp, because a lerp between two unit
		/// vectors is shorter than one; halfway between right and forward gives a length of about
		/// 0.707.
		/// </summary>
		public Vector3 TargetRightNormalized = Vector3.zero;

		public Vector3 TargetRightNormalizedCache = Vector3.zero;

		public Vector3 TargetForwardNormalized = Vector3.zero;

		public Vector3 TargetForwardNormalizedCache = Vector3.zero;

		public Vector3 TargetUpNormalized = Vector3.zero;

		public Vector3 TargetUpNormalizedCache = Vector3.zero;

		/// <summary>
		/// Camera offset from the look-at transform, with x along TargetRightNormalized, y along
		/// TargetUpNormalized and z along TargetForwardNormalized.
		/// </summary>
		public Vector3 RelativeOffset = Vector3.zero;

		public Vector3 RelativeOffsetCache = Vector3.zero;

		public Vector3 LookAtOffset = Vector3.zero;

		public Vector3 LookAtOffsetCache = Vector3.zero;

		public Vector3 LookAtUpAxis = Vector3.zero;

		public Vector3 LookAtUpAxisCache = Vector3.zero;

		/// <summary>
		/// Per-axis lerp factors for the right (x), up (y) and forward (z) basis vectors. A landing
		/// switch replaces them with the switching values for a short time.
		/// </summary>
		private Vector3 _directionLerpValueAxis = GALSATIXCameraConfigData.DirectionLerpValueAxis;

		[SerializeField]
		private Vector3 _saveRelativeOffsetLerpValueAxis = GALSATIXCameraConfigData.RelativeOffsetLerpAxisForGround;

		[SerializeField]
		private Vector3 _relativeOffsetLerpValueAxis = GALSATIXCameraConfigData.RelativeOffsetLerpAxisForGround;

		public Vector3 LookAtOffsetLerpValueAxis = GALSATIXCameraConfigData.LookAtOffsetLerpValueAxis;

		public Vector3 LookAtRotationLerpValueAxis = GALSATIXCameraConfigData.LookAtRotationLerpValueAxis;

		/// <summary>
		/// A value of 1 makes FOV jump straight to FOVCache, because Lerp(a, b, 1) returns b.
		/// </summary>
		public float FOVLerpValue = 1f;

		/// <summary>
		/// Final camera position for the frame. SubmitCalculateData writes it, except in the
		/// destroyed state, where GALSATIXCameraDestroyedState writes it directly.
		/// </summary>
		public Vector3 ResultWorldPosition = Vector3.zero;

		public Vector3 ResultLookAtWorldPosition = Vector3.zero;

		public float ResetYTimer;

		public float xOffsetDis;

		public float xOffsetDisCache;

		/// <summary>
		/// Horizontal unit direction from the collision transform to the look-at point. OnDestroyed
		/// sets it, and the destroyed state uses it to place the camera.
		/// </summary>
		public Vector3 C2CDirection = Vector3.zero;

		/// <summary>
		/// Set and cleared by OnFlatSpin and OnBarrelRoll. IsFlyingState counts it as flying.
		/// </summary>
		public bool IsInFlatSpinState;

		public bool IsInBarrelRollState;

		[SerializeField]
		protected Vector3 _collisionFixedValue = Vector3.zero;

		[SerializeField]
		protected Vector3 _collisionFixedCacheValue = Vector3.zero;

		public float DirectionSwitchingTimer;

		/// <summary>
		/// Timer for the view-style switch, which runs for 2 seconds.
		/// </summary>
		public GALSATIXFloatSettingData FloatSwitchingData = new GALSATIXFloatSettingData();

		/// <summary>
		/// Only one switch is tracked at a time; UnKnown means no switch is running.
		/// </summary>
		protected eGALSATIXCameraSwitchingType _cameraSwitchingType;

		protected bool _isLookingAtOtherDestroyedCar;

		protected Transform _destroyedLookAtTransform;

		protected float _droppingToFloorToNormalTimer;

		protected bool _isInDroppingToFloorToNormalState;

		public Vector3 DirectionLerpValueAxis
		{
			get
			{
				return _directionLerpValueAxis;
			}
			set
			{
				_directionLerpValueAxis = value;
			}
		}

		/// <summary>
		/// The setter ends any switch: it resets the type to UnKnown and undoes a running landing
		/// switch. A view-style switch that is running stops too, so its saved axes are not
		/// restored, and the value assigned here stays in place.
		/// </summary>
		public Vector3 RelativeOffsetLerpValueAxis
		{
			get
			{
				return _relativeOffsetLerpValueAxis;
			}
			set
			{
				_relativeOffsetLerpValueAxis = value;
				_cameraSwitchingType = eGALSATIXCameraSwitchingType.UnKnown;
				TryResetSwitchingProgress();
			}
		}

		public eGALSATIXCameraSwitchingType CameraSwitchingType
		{
			get
			{
				return _cameraSwitchingType;
			}
		}

		public bool IsLookingAtOtherDestroyedCar
		{
			get
			{
				return _isLookingAtOtherDestroyedCar;
			}
			set
			{
				_isLookingAtOtherDestroyedCar = value;
			}
		}

		/// <summary>
		/// MakeFMS must run before InitFMSState, because InitFMSState walks the states that MakeFMS
		/// adds in order to give each one its back-reference.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			MakeFMS();
			InitFMSState();
			TheCamera = GALSATIXCamera.Instance;
		}

		protected void OnDestroy()
		{
			TheCamera = null;
		}

		/// <summary>
		/// Does nothing while no state is active. SubmitCalculateData runs after the state's
		/// Update, so it uses the targets set in this same frame.
		/// </summary>
		public virtual void DoUpdate()
		{
			if (_currentState != null)
			{
				_currentState.Update();
				SubmitCalculateData();
			}
		}

		/// <summary>
		/// Switch progress is checked first, so any lerp axes it restores take effect in this
		/// frame. Only FOV is eased in the destroyed state, because that state writes
		/// ResultWorldPosition and the look-at values itself, and this block would overwrite them.
		/// </summary>
		protected virtual void SubmitCalculateData()
		{
			CheckSwitchingProgress();
			CheckDestroyedOthersCarProgress();
			FOV = Mathf.Lerp(FOV, FOVCache, FOVLerpValue);
			if (_currentStateID != eCameraFMSStateID.DestroyedState && null != TheCamera && null != TheCamera.CrtLookAtTransform)
			{
				// The right and forward factors come from GetFixedLerpValueFor_XZ, so steering
				// speeds up how fast they follow; the up factor does not depend on steering.
				TargetRightNormalized = Vector3.Lerp(TargetRightNormalized, TargetRightNormalizedCache, GetFixedLerpValueFor_XZ(DirectionLerpValueAxis.x)).normalized;
				TargetUpNormalized = Vector3.Lerp(TargetUpNormalized, TargetUpNormalizedCache, GetFixedLerpValueFor_Y(DirectionLerpValueAxis.y)).normalized;
				TargetForwardNormalized = Vector3.Lerp(TargetForwardNormalized, TargetForwardNormalizedCache, GetFixedLerpValueFor_XZ(DirectionLerpValueAxis.z)).normalized;
				// The x axis takes away the previous collision correction before the lerp and adds
				// the new one back two steps later. For example, x = 1.5 with a correction of 0.5
				// lerps from 1.0, and then the fresh correction is added.
				RelativeOffset.x = Mathf.Lerp(RelativeOffset.x - _collisionFixedValue.x, RelativeOffsetCache.x, RelativeOffsetLerpValueAxis.x);
				RelativeOffset.y = Mathf.Lerp(RelativeOffset.y, RelativeOffsetCache.y, RelativeOffsetLerpValueAxis.y);
				RelativeOffset.z = Mathf.Lerp(RelativeOffset.z, RelativeOffsetCache.z, RelativeOffsetLerpValueAxis.z);
				RelativeOffset.x += FixedCameraCollision(TheCamera.RaycastCollsionForX(), ref _collisionFixedCacheValue.x, GALSATIXCameraConfigData.CameraAvoidWallDistance.x, ref _collisionFixedValue.x, GALSATIXCameraConfigData.CameraAvoidWallLerpValueAxis.x);
				LookAtOffset.x = Mathf.Lerp(LookAtOffset.x, LookAtOffsetCache.x, LookAtOffsetLerpValueAxis.x);
				LookAtOffset.y = Mathf.Lerp(LookAtOffset.y, LookAtOffsetCache.y, LookAtOffsetLerpValueAxis.y);
				LookAtOffset.z = Mathf.Lerp(LookAtOffset.z, LookAtOffsetCache.z, LookAtOffsetLerpValueAxis.z);
				LookAtUpAxis.x = Mathf.Lerp(LookAtUpAxis.x, LookAtUpAxisCache.x, LookAtRotationLerpValueAxis.x);
				LookAtUpAxis.y = Mathf.Lerp(LookAtUpAxis.y, LookAtUpAxisCache.y, LookAtRotationLerpValueAxis.y);
				LookAtUpAxis.z = Mathf.Lerp(LookAtUpAxis.z, LookAtUpAxisCache.z, LookAtRotationLerpValueAxis.z);
				// The world position is the anchor plus each offset component times its basis
				// vector. An offset of (0, 2, -5) puts the camera 5 units behind the anchor along
				// forward and 2 units above it.
				ResultWorldPosition = TheCamera.CrtLookAtTransform.position + TargetForwardNormalized * RelativeOffset.z + TargetRightNormalized * RelativeOffset.x + TargetUpNormalized * RelativeOffset.y;
				ResultLookAtWorldPosition = TheCamera.CrtLookAtTransform.position + TargetForwardNormalized * LookAtOffset.z + TargetRightNormalized * LookAtOffset.x + TargetUpNormalized * LookAtOffset.y;
				// While a destroyed car is being watched, it replaces the computed look-at point
				// and the up axis becomes world up. In the next frame, the up-axis lerp starts
				// again from Vector3.up.
				if (_isLookingAtOtherDestroyedCar && null != _destroyedLookAtTransform)
				{
					ResultLookAtWorldPosition = _destroyedLookAtTransform.position;
					LookAtUpAxis = Vector3.up;
				}
			}
		}

		/// <summary>
		/// Turns a signed raycast distance into an x correction. When there is a hit (|d| &gt;
		/// 0.001), the target is sign(d) * (|d| - avoidDis), and calVal eases toward it by lerpVal.
		/// For example, d = -0.8 with avoidDis = 1 gives a target of 0.2. When there is no hit,
		/// calVal drifts back toward zero at 0.1 units per second. The returned value is calVal.
		/// </summary>
		protected float FixedCameraCollision(float rayCastDis, ref float cacheVal, float avoidDis, ref float calVal, float lerpVal)
		{
			float absDis = Mathf.Abs(rayCastDis);
			if (absDis > 0.001f)
			{
				cacheVal = ((!(rayCastDis > 0f)) ? (-1) : 1) * (absDis - avoidDis);
				calVal = Mathf.Lerp(calVal, cacheVal, lerpVal);
			}
			else if (Mathf.Abs(calVal) > 0.001f)
			{
				calVal += ((!(calVal > 0f)) ? 1 : (-1)) * 0.1f * TheCamera.DeltaTime;
			}
			return calVal;
		}

		/// <summary>
		/// When flying or when there is no active car, a fixed config value is used. Otherwise the
		/// result is the base factor plus the absolute steering value, so 0.1 with steering -0.5
		/// gives 0.6. Values above 1 are clamped by the Unity Lerp calls.
		/// </summary>
		protected float GetFixedLerpValueFor_XZ(float val)
		{
			if (null == TheCamera.ActiveCarPhysics || IsFlyingState())
			{
				return GALSATIXCameraConfigData.FlyingDirectionLerpValueAxis;
			}
			return val + Mathf.Abs(TheCamera.ActiveCarPhysics.SteeringValue);
		}

		/// <summary>
		/// Same as the XZ version but without the steering term, so the up vector does not react to
		/// steering.
		/// </summary>
		protected float GetFixedLerpValueFor_Y(float val)
		{
			if (null == TheCamera.ActiveCarPhysics || IsFlyingState())
			{
				return GALSATIXCameraConfigData.FlyingDirectionLerpValueAxis;
			}
			return val;
		}

		/// <summary>
		/// True while rising or dropping in the air, or during a barrel roll or flat spin, even if
		/// the state is a ground state.
		/// </summary>
		public bool IsFlyingState()
		{
			return _currentStateID == eCameraFMSStateID.FlyRisingState || _currentStateID == eCameraFMSStateID.FlyDroppingState || IsInBarrelRollState || IsInFlatSpinState;
		}

		/// <summary>
		/// Builds all ten states and their allowed transitions. The lock state leaves only through
		/// ReleaseLock, and the destroyed state only through ResetFinish; both go to NormalState.
		/// The normal state has no QuickReset route. OverChangingDirectionSpeed leads from
		/// switching-to-reverse into reversing, and from reversing into reset-forward. The two
		/// nitro states can hand over to each other.
		/// </summary>
		protected override void MakeFMS()
		{
			GALSATIXCameraLockState galsaTixCameraLockState = new GALSATIXCameraLockState();
			galsaTixCameraLockState.AddTransition(eCameraTransition.ReleaseLock, eCameraFMSStateID.NormalState);
			AddState(galsaTixCameraLockState);
			GALSATIXCameraNormalState galsaTixCameraNormalState = new GALSATIXCameraNormalState();
			galsaTixCameraNormalState.AddTransition(eCameraTransition.LeaveFloor, eCameraFMSStateID.FlyRisingState);
			galsaTixCameraNormalState.AddTransition(eCameraTransition.NormalNitroActive, eCameraFMSStateID.NormalNitroState);
			galsaTixCameraNormalState.AddTransition(eCameraTransition.StartReversing, eCameraFMSStateID.SwitchingToRevereState);
			galsaTixCameraNormalState.AddTransition(eCameraTransition.Destroyed, eCameraFMSStateID.DestroyedState);
			AddState(galsaTixCameraNormalState);
			GALSATIXCameraFlyRisingState galsaTixCameraFlyRisingState = new GALSATIXCameraFlyRisingState();
			galsaTixCameraFlyRisingState.AddTransition(eCameraTransition.FlyToHighestPoint, eCameraFMSStateID.FlyDroppingState);
			galsaTixCameraFlyRisingState.AddTransition(eCameraTransition.DropToFloor, eCameraFMSStateID.NormalState);
			galsaTixCameraFlyRisingState.AddTransition(eCameraTransition.Destroyed, eCameraFMSStateID.DestroyedState);
			galsaTixCameraFlyRisingState.AddTransition(eCameraTransition.QuickReset, eCameraFMSStateID.NormalState);
			AddState(galsaTixCameraFlyRisingState);
			GALSATIXCameraFlyDroppingState galsaTixCameraFlyDroppingState = new GALSATIXCameraFlyDroppingState();
			galsaTixCameraFlyDroppingState.AddTransition(eCameraTransition.DropToFloor, eCameraFMSStateID.NormalState);
			galsaTixCameraFlyDroppingState.AddTransition(eCameraTransition.Destroyed, eCameraFMSStateID.DestroyedState);
			galsaTixCameraFlyDroppingState.AddTransition(eCameraTransition.QuickReset, eCameraFMSStateID.NormalState);
			AddState(galsaTixCameraFlyDroppingState);
			GALSATIXCameraDestroyedState galsaTixCameraDestroyedState = new GALSATIXCameraDestroyedState();
			galsaTixCameraDestroyedState.AddTransition(eCameraTransition.ResetFinish, eCameraFMSStateID.NormalState);
			AddState(galsaTixCameraDestroyedState);
			GALSATIXCameraNormalNitroState galsaTixCameraNormalNitroState = new GALSATIXCameraNormalNitroState();
			galsaTixCameraNormalNitroState.AddTransition(eCameraTransition.PrefectNitroActive, eCameraFMSStateID.PrefectNitroState);
			galsaTixCameraNormalNitroState.AddTransition(eCameraTransition.NitroEnd, eCameraFMSStateID.NormalState);
			galsaTixCameraNormalNitroState.AddTransition(eCameraTransition.Destroyed, eCameraFMSStateID.DestroyedState);
			galsaTixCameraNormalNitroState.AddTransition(eCameraTransition.QuickReset, eCameraFMSStateID.NormalState);
			AddState(galsaTixCameraNormalNitroState);
			GALSATIXCameraPrefectNitroState galsaTixCameraPrefectNitroState = new GALSATIXCameraPrefectNitroState();
			galsaTixCameraPrefectNitroState.AddTransition(eCameraTransition.NormalNitroActive, eCameraFMSStateID.NormalNitroState);
			galsaTixCameraPrefectNitroState.AddTransition(eCameraTransition.NitroEnd, eCameraFMSStateID.NormalState);
			galsaTixCameraPrefectNitroState.AddTransition(eCameraTransition.Destroyed, eCameraFMSStateID.DestroyedState);
			galsaTixCameraPrefectNitroState.AddTransition(eCameraTransition.QuickReset, eCameraFMSStateID.NormalState);
			AddState(galsaTixCameraPrefectNitroState);
			GALSATIXCameraSwitchingToReverseState galsaTixCameraSwitchingToReverseState = new GALSATIXCameraSwitchingToReverseState();
			galsaTixCameraSwitchingToReverseState.AddTransition(eCameraTransition.OverChangingDirectionSpeed, eCameraFMSStateID.ReversingState);
			galsaTixCameraSwitchingToReverseState.AddTransition(eCameraTransition.DirectionSwitchingFinish, eCameraFMSStateID.ResetForwardState);
			galsaTixCameraSwitchingToReverseState.AddTransition(eCameraTransition.Destroyed, eCameraFMSStateID.DestroyedState);
			galsaTixCameraSwitchingToReverseState.AddTransition(eCameraTransition.QuickReset, eCameraFMSStateID.NormalState);
			AddState(galsaTixCameraSwitchingToReverseState);
			GALSATIXCameraReversingState galsaTixCameraReversingState = new GALSATIXCameraReversingState();
			galsaTixCameraReversingState.AddTransition(eCameraTransition.OverChangingDirectionSpeed, eCameraFMSStateID.ResetForwardState);
			galsaTixCameraReversingState.AddTransition(eCameraTransition.Destroyed, eCameraFMSStateID.DestroyedState);
			galsaTixCameraReversingState.AddTransition(eCameraTransition.QuickReset, eCameraFMSStateID.NormalState);
			AddState(galsaTixCameraReversingState);
			GALSATIXCameraResetForwardState galsaTixCameraResetForwardState = new GALSATIXCameraResetForwardState();
			galsaTixCameraResetForwardState.AddTransition(eCameraTransition.DirectionSwitchingFinish, eCameraFMSStateID.NormalState);
			galsaTixCameraResetForwardState.AddTransition(eCameraTransition.Destroyed, eCameraFMSStateID.DestroyedState);
			galsaTixCameraResetForwardState.AddTransition(eCameraTransition.QuickReset, eCameraFMSStateID.NormalState);
			AddState(galsaTixCameraResetForwardState);
		}

		/// <summary>
		/// Gives each state its back-reference to this machine, which the states use to reach
		/// TheCamera and the shared fields.
		/// </summary>
		protected void InitFMSState()
		{
			foreach (GALSATIXCameraFMSStateBase fmsState in _fmsStates)
			{
				fmsState.CameraFMS = this;
			}
		}

		/// <summary>
		/// Public route for states to ask the machine for a transition.
		/// </summary>
		public void SetTransition(eCameraTransition trans)
		{
			PerformTransition(trans);
		}

		public virtual void OnLock()
		{
			DistributeMessage(eCameraFMSMessageID.TriggerLock);
		}

		public virtual void OnNormalDrivingStart()
		{
			DistributeMessage(eCameraFMSMessageID.TriggerNormalDrivingStart);
		}

		public virtual void OnFlyDroppingStart(Vector3 pos)
		{
			DistributeMessage(eCameraFMSMessageID.TriggerFlyDroppingStart);
		}

		public virtual void OnFlyDroppingToFloor(Vector3 pos)
		{
			DistributeMessage(eCameraFMSMessageID.TriggerFlyDroppingToFloor);
		}

		public virtual void OnCollisionNotDestroyed()
		{
			DistributeMessage(eCameraFMSMessageID.TriggerCollisionNotDestroyed);
		}

		/// <summary>
		/// Ignored unless the camera, the active car and destroyedCar all exist. If the player's
		/// car was destroyed, the active state is told, and C2CDirection is flattened to the
		/// horizontal. For example, a look-at point at (0,0,0) and a collider at (3,1,4) give
		/// (-3,0,-4), which normalizes to (-0.6,0,-0.8). If another car was destroyed and the
		/// option is on, the camera only changes where it looks.
		/// </summary>
		public virtual void OnDestroyed(CarPhysics destroyedCar, Transform colTrans)
		{
			if (null == TheCamera || null == TheCamera.ActiveCarPhysics || null == destroyedCar)
			{
				return;
			}
			if (TheCamera.ActiveCarPhysics == destroyedCar)
			{
				if (null != TheCamera.CrtLookAtTransform)
				{
					DistributeMessage(eCameraFMSMessageID.TriggerDestroyed);
					C2CDirection = TheCamera.CrtLookAtTransform.position - colTrans.position;
					C2CDirection.y = 0f;
					C2CDirection.Normalize();
				}
			}
			else if (TheCamera.OpenDestroyedNPCLookAtOption)
			{
				_destroyedLookAtTransform = destroyedCar.transform;
				_isLookingAtOtherDestroyedCar = true;
				xOffsetDis = 0f;
			}
		}

		public virtual void OnNitroStart(int nitroState)
		{
			DistributeMessage(eCameraFMSMessageID.TriggerNitroStart);
		}

		public virtual void OnPerfectNitroStart(int nitroState)
		{
			DistributeMessage(eCameraFMSMessageID.TriggerPerfectNitroStart);
		}

		public virtual void OnNitroEnd()
		{
			DistributeMessage(eCameraFMSMessageID.TriggerNitroEnd);
		}

		public virtual void OnStartReversing()
		{
			DistributeMessage(eCameraFMSMessageID.TriggerStartReversing);
		}

		public virtual void OnStartForwardFromReversing()
		{
			DistributeMessage(eCameraFMSMessageID.TriggerStartForwardFromReversing);
		}

		/// <summary>
		/// The flag is updated before the message goes out, so the active state sees the new value.
		/// Progress values other than Start and Finish leave the flag as it is.
		/// </summary>
		public virtual void OnFlatSpin(eActionProgress actProgress)
		{
			switch (actProgress)
			{
			case eActionProgress.Start:
				IsInFlatSpinState = true;
				break;
			case eActionProgress.Finish:
				IsInFlatSpinState = false;
				break;
			}
			DistributeMessage(eCameraFMSMessageID.TriggerFlatSpin, true, actProgress);
		}

		public virtual void OnBarrelRoll(eActionProgress actProgress)
		{
			switch (actProgress)
			{
			case eActionProgress.Start:
				IsInBarrelRollState = true;
				break;
			case eActionProgress.Finish:
				IsInBarrelRollState = false;
				break;
			}
			DistributeMessage(eCameraFMSMessageID.TriggerBarrelRoll, true, actProgress);
		}

		/// <summary>
		/// Sends TriggerRecoverFinish, which the destroyed state uses to arm its check that the car
		/// is back on the ground.
		/// </summary>
		public virtual void ResetCamera()
		{
			DistributeMessage(eCameraFMSMessageID.TriggerRecoverFinish);
		}

		public virtual void QuickReset()
		{
			DistributeMessage(eCameraFMSMessageID.TriggerQuickReset);
		}

		public virtual void EnterSwitchingState(eGALSATIXCameraSwitchingType switchingType)
		{
			// An earlier switch of another type is ended here, because only one type is tracked.
			bool wasViewStyleSwitching = _cameraSwitchingType == eGALSATIXCameraSwitchingType.ViewStyleSwitching;
			if (wasViewStyleSwitching && switchingType != eGALSATIXCameraSwitchingType.ViewStyleSwitching)
			{
				_relativeOffsetLerpValueAxis = _saveRelativeOffsetLerpValueAxis;
			}
			// A landing switch sets up its own state below. Any other type first ends a landing
			// switch that is running, which restores the default direction axes.
			if (switchingType != eGALSATIXCameraSwitchingType.DroppingToGroundSwitching)
			{
				TryResetSwitchingProgress();
			}
			_cameraSwitchingType = switchingType;
			switch (switchingType)
			{
			case eGALSATIXCameraSwitchingType.ViewStyleSwitching:
				// Only when leaving NaturalStyle are the start and end values set, from the
				// current forward offset target to 0. In other styles the previous values stay.
				if (null != TheCamera && TheCamera.CameraViewStyle == eGALSATIXCameraViewStyle.NaturalStyle)
				{
					GALSATIXLogs.ErrorFormat("_____对于从拟真-->动作，先加上插值，否则会在中间过程中插入车辆内部______{0}", Time.realtimeSinceStartup);
					FloatSwitchingData.StartValue = RelativeOffsetCache.z;
					FloatSwitchingData.EndValue = 0f;
				}
				// The current offset lerp axes are saved, unless a view-style switch is already
				// active, so CheckSwitchingProgress can restore them after the 2 second switch.
				if (!wasViewStyleSwitching)
				{
					_saveRelativeOffsetLerpValueAxis = _relativeOffsetLerpValueAxis;
				}
				_relativeOffsetLerpValueAxis = GALSATIXCameraConfigData.RelativeOffsetLerpAxisForViewStyleSwitching;
				FloatSwitchingData.LerpingLength = 2f;
				FloatSwitchingData.ResetTimer();
				break;
			// For about 0.3 seconds after landing, the direction axes use the switching values.
			// CheckSwitchingProgress then puts the defaults back.
			case eGALSATIXCameraSwitchingType.DroppingToGroundSwitching:
				_directionLerpValueAxis = GALSATIXCameraConfigData.SwitchingDirectionLerpValueAxis;
				_droppingToFloorToNormalTimer = 0f;
				_isInDroppingToFloorToNormalState = true;
				break;
			}
		}

		/// <summary>
		/// Runs every frame from SubmitCalculateData and advances the active switch by
		/// TheCamera.DeltaTime. A view-style switch ends when FloatSwitchingData reports it has
		/// finished, and the saved offset axes are restored. A landing switch ends once its timer
		/// passes 0.3, and the default direction axes are restored.
		/// </summary>
		public virtual void CheckSwitchingProgress()
		{
			if (_cameraSwitchingType == eGALSATIXCameraSwitchingType.UnKnown)
			{
				return;
			}
			switch (_cameraSwitchingType)
			{
			case eGALSATIXCameraSwitchingType.ViewStyleSwitching:
				FloatSwitchingData.TickTimer(TheCamera.DeltaTime);
				if (FloatSwitchingData.IsFinish())
				{
					_cameraSwitchingType = eGALSATIXCameraSwitchingType.UnKnown;
					_relativeOffsetLerpValueAxis = _saveRelativeOffsetLerpValueAxis;
					GALSATIXLogs.ErrorFormat("ViewStyleSwitching_____CheckSwitchingProgress________Finish____________{0}", Time.realtimeSinceStartup);
				}
				break;
			case eGALSATIXCameraSwitchingType.DroppingToGroundSwitching:
				_droppingToFloorToNormalTimer += TheCamera.DeltaTime;
				if (_droppingToFloorToNormalTimer > 0.3f)
				{
					_cameraSwitchingType = eGALSATIXCameraSwitchingType.UnKnown;
					_directionLerpValueAxis = GALSATIXCameraConfigData.DirectionLerpValueAxis;
					_isInDroppingToFloorToNormalState = false;
					GALSATIXLogs.ErrorFormat("DroppingToGroundSwitching_____CheckSwitchingProgress________Finish____________");
				}
				break;
			}
		}

		/// <summary>
		/// Stops watching a destroyed car once its transform is gone, since a destroyed Unity
		/// object compares equal to null, or once GALSATIXUtils.IsOutRangeDistance reports the
		/// camera is out of range for 25.
		/// </summary>
		public virtual void CheckDestroyedOthersCarProgress()
		{
			if (_isLookingAtOtherDestroyedCar && !(null == TheCamera) && !(null == TheCamera.CameraComponent))
			{
				if (null == _destroyedLookAtTransform)
				{
					_isLookingAtOtherDestroyedCar = false;
				}
				else if (_isLookingAtOtherDestroyedCar && GALSATIXUtils.IsOutRangeDistance(TheCamera.CameraComponent.transform.position - _destroyedLookAtTransform.position, 25f))
				{
					_isLookingAtOtherDestroyedCar = false;
				}
			}
		}

		/// <summary>
		/// Undoes only a landing switch, by restoring the direction axes and clearing its flag. It
		/// leaves _cameraSwitchingType for the caller to set.
		/// </summary>
		private void TryResetSwitchingProgress()
		{
			if (_isInDroppingToFloorToNormalState)
			{
				_directionLerpValueAxis = GALSATIXCameraConfigData.DirectionLerpValueAxis;
				_isInDroppingToFloorToNormalState = false;
				GALSATIXLogs.ErrorFormat("DroppingToGroundSwitching_____CheckSwitchingProgress________Finish____________");
			}
		}

		private bool IsDirectionApproachingInRange(Vector3 norVal, Vector3 norValCache)
		{
			return GALSATIXUtils.IsApproachingInRangePercentage(norVal.x, norValCache.x, 0.02f) && GALSATIXUtils.IsApproachingInRangePercentage(norVal.y, norValCache.y, 0.02f) && GALSATIXUtils.IsApproachingInRangePercentage(norVal.z, norValCache.z, 0.02f);
		}

		/// <summary>
		/// By default, the message goes only to the active state and is dropped when there is none.
		/// With onlySendToActiveState false, it goes to every state that is not null. The callers
		/// in this class always pass true.
		/// </summary>
		public void DistributeMessage(eCameraFMSMessageID msgID, bool onlySendToActiveState = true, object argv = null)
		{
			if (onlySendToActiveState)
			{
				if (_currentState != null)
				{
					_currentState.RecvMessage(msgID, argv);
				}
				return;
			}
			foreach (GALSATIXCameraFMSStateBase fmsState in _fmsStates)
			{
				if (!(fmsState == null))
				{
					fmsState.RecvMessage(msgID, argv);
				}
			}
		}
	}
	/// <summary>
	/// Keeps the camera at a horizontal distance along C2CDirection and at a height above the
	/// wrecked car, moved in front of any wall that a raycast finds, and looking at the car. It
	/// stays in this state until a recovery is signalled and the car is on the ground again.
	/// </summary>
	public class GALSATIXCameraDestroyedState : GALSATIXCameraFMSStateBase
	{
		/// <summary>
		/// Time spent in this state, set to zero on entry. The move toward the end position starts
		/// only once it passes 1000.
		/// </summary>
		protected float _timer;

		/// <summary>
		/// Current horizontal distance along C2CDirection, and in the next field the height, used
		/// by CalculateLookAtPoint.
		/// </summary>
		protected float _c2cDis;

		protected float _height;

		protected RaycastHit hitInfo;

		/// <summary>
		/// Start values for the lerp toward EndRelativePos. Until the lerp begins, they follow the
		/// wall-clipped distance, so the lerp starts from where the camera really is.
		/// </summary>
		protected float _lerpStartRelPos_z;

		protected float _lerpStartRelPos_y;

		protected bool _isLerping;

		protected bool _isOnGround;

		public GALSATIXCameraDestroyedState()
		{
			_stateID = eCameraFMSStateID.DestroyedState;
			_posSettingDataCache = GALSATIXCameraConfigData.Destroyed_PosSettingData;
			_fovSettingDataCache = GALSATIXCameraConfigData.Destroyed_FOVSettingData;
			_shakeSettingDataCache = GALSATIXCameraConfigData.Destroyed_ShakingData;
		}

		/// <summary>
		/// The ground check runs first. _isOnGround only becomes true after TriggerRecoverFinish,
		/// and the state leaves once IsCarLeaveGround returns false. Lerp progress counts from
		/// 1000: with a LerpingLength of 2 and a timer of 1001, progress is 0.5, which is halfway
		/// to the end position.
		/// </summary>
		public override void Update()
		{
			if (_isOnGround && !IsCarLeaveGround())
			{
				GALSATIXLogs.ErrorFormat("当前状态:{0},激活恢复完成,转换到正常状态", StateID);
				CameraFMS.SetTransition(eCameraTransition.ResetFinish);
				_isOnGround = false;
				return;
			}
			if (_timer > 1000f)
			{
				float progress = (_timer - 1000f) / _posSettingDataCache.LerpingLength;
				_c2cDis = Mathf.Lerp(_lerpStartRelPos_z, _posSettingDataCache.EndRelativePos.z, progress);
				_height = Mathf.Lerp(_lerpStartRelPos_y, _posSettingDataCache.EndRelativePos.y, progress);
				_isLerping = true;
			}
			CalculateLookAtPoint();
			_timer += DeltaTime;
		}

		/// <summary>
		/// Setting RelativeOffsetLerpValueAxis through the property also ends any switch that is
		/// running. The start values come from the config, and the clipped start values are
		/// recomputed on the first CalculateLookAtPoint call.
		/// </summary>
		public override void DoBeforeEntering()
		{
			base.DoBeforeEntering();
			_timer = 0f;
			_c2cDis = (_lerpStartRelPos_z = _posSettingDataCache.StartRelativePos.z);
			_height = (_lerpStartRelPos_y = _posSettingDataCache.StartRelativePos.y);
			_isLerping = false;
			_isOnGround = false;
			if (null != CameraFMS)
			{
				CameraFMS.RelativeOffsetLerpValueAxis = GALSATIXCameraConfigData.RelativeOffsetLerpAxisForGround;
				CameraFMS.xOffsetDisCache = 0f;
			}
		}

		public override void DoBeforeLeaving()
		{
			SetSwiftShadowEnable(true);
			base.DoBeforeLeaving();
			if (null != CameraFMS)
			{
				CameraFMS.xOffsetDisCache = 0f;
				ResetToInitPosition();
			}
		}

		/// <summary>
		/// The offset is C2CDirection * _c2cDis plus UpAxis * _height. The raycast runs from the
		/// anchor along the offset and is only as long as the offset. A hit counts only if the
		/// collider's tag is in DetectionTagList, and then the camera stops 0.2 short of it. For
		/// example, a distance of 6 and a height of 8 give a length of 10; a hit at 5.2 gives 5, so
		/// the start values become 3 and 4.
		/// </summary>
		public override void CalculateLookAtPoint()
		{
			if (null == CameraFMS || _posSettingDataCache == null || null == CameraFMS.TheCamera)
			{
				return;
			}
			Vector3 offset = CameraFMS.C2CDirection * _c2cDis + GALSATIXCameraConfigData.UpAxis * _height;
			float offsetLength = offset.magnitude;
			if (Physics.Raycast(CameraFMS.TheCamera.CrtLookAtTransform.position, offset, out hitInfo, offsetLength, CameraFMS.TheCamera.DetectionLayerMask) && CameraFMS.TheCamera.DetectionTagList.Contains(hitInfo.collider.tag))
			{
				float hitDis = hitInfo.distance - 0.2f;
				CameraFMS.ResultWorldPosition = CameraFMS.TheCamera.CrtLookAtTransform.position + hitDis * offset.normalized;
				if (!_isLerping)
				{
					_lerpStartRelPos_z = hitDis * _c2cDis / offsetLength;
					_lerpStartRelPos_y = hitDis * _height / offsetLength;
				}
			}
			else
			{
				CameraFMS.ResultWorldPosition = CameraFMS.TheCamera.CrtLookAtTransform.position + offset;
			}
			CameraFMS.ResultLookAtWorldPosition = CameraFMS.TheCamera.CrtLookAtTransform.position;
			CameraFMS.LookAtUpAxis = GALSATIXCameraConfigData.UpAxis;
		}

		/// <summary>
		/// Apart from what the base class does, this state only reacts to TriggerRecoverFinish, and
		/// only while an active car exists.
		/// </summary>
		public override void RecvMessage(eCameraFMSMessageID msgID, object argv)
		{
			base.RecvMessage(msgID, argv);
			if (null != CameraFMS && null != CameraFMS.TheCamera && null != CameraFMS.TheCamera.ActiveCarPhysics && msgID == eCameraFMSMessageID.TriggerRecoverFinish)
			{
				_isOnGround = true;
			}
		}
	}
	public class GALSATIXCameraFlyDroppingState : GALSATIXCameraFMSStateBase
	{
		/// <summary>
		/// True after touching the ground during a barrel roll or flat spin. Update then waits for
		/// the yaw to settle before it leaves.
		/// </summary>
		protected bool _haveDropToFloor;

		/// <summary>
		/// Car yaw from the previous check. It starts at MaxValue and is seeded with the real yaw
		/// on landing.
		/// </summary>
		protected float _yDeltaAngle = float.MaxValue;

		public GALSATIXCameraFlyDroppingState()
		{
			_stateID = eCameraFMSStateID.FlyDroppingState;
			_posSettingDataCache = GALSATIXCameraConfigData.FlyDroppingStart_PosSettingData;
			_fovSettingDataCache = GALSATIXCameraConfigData.FlyDroppingStart_FOVSettingData;
			_canResponseShakingData = true;
		}

		/// <summary>
		/// After landing in the middle of a spin, the yaw rate is |current - previous| / DeltaTime
		/// in degrees per second. A change of 0.5 over 0.02 seconds is 25, which is below 40, so
		/// the state goes to normal driving. Otherwise the full base calculation pipeline runs in
		/// order.
		/// </summary>
		public override void Update()
		{
			if (_haveDropToFloor && null != CameraFMS && null != CameraFMS.TheCamera && null != CameraFMS.TheCamera.ActiveCarPhysics)
			{
				float y = CameraFMS.TheCamera.ActiveCarPhysics.transform.eulerAngles.y;
				if (Mathf.Abs(y - _yDeltaAngle) / DeltaTime < 40f)
				{
					GALSATIXLogs.ErrorFormat("当前状态:{0},桶滚或水平螺旋,轮胎着地,转换到正常行驶状态", StateID);
					CameraFMS.SetTransition(eCameraTransition.DropToFloor);
					return;
				}
				_yDeltaAngle = y;
			}
			CalculateReferenceVectors();
			CalculateFOV();
			CalculateShakingVector();
			CaculateXOffsetDistance();
			CalculteMinusOffset();
			CalculateFullRelativeValues();
			CalculateLookAtPoint();
		}

		public override void DoBeforeEntering()
		{
			base.DoBeforeEntering();
			SetBeforeEnteringFly();
			_haveDropToFloor = false;
		}

		public override void DoBeforeLeaving()
		{
			base.DoBeforeLeaving();
			SetSwiftShadowEnable(true);
			_haveDropToFloor = false;
		}

		public override void CaculateXOffsetDistance()
		{
			AutoRewindXForForFlying();
		}

		public override void CalculateFullRelativeValues()
		{
			CalculateRelativePositionForFly();
		}

		/// <summary>
		/// In VirtualStyle during a roll or spin, the look-at offset target becomes zero, so the
		/// camera aims at the anchor itself instead of using the base calculation.
		/// </summary>
		public override void CalculateLookAtPoint()
		{
			if (null != CameraFMS && CameraFMS.TheCamera.CameraViewStyle == eGALSATIXCameraViewStyle.VirtualStyle && (CameraFMS.IsInBarrelRollState || CameraFMS.IsInFlatSpinState))
			{
				CameraFMS.LookAtOffsetCache = Vector3.zero;
			}
			else
			{
				base.CalculateLookAtPoint();
			}
		}

		/// <summary>
		/// Handles crashes and landings. On landing, the shared shake data is replaced and reset
		/// for this state. Without a roll or spin, the state goes to normal at once. During a roll
		/// or spin, the transition waits for Update's yaw-rate check, which starts from the yaw at
		/// landing.
		/// </summary>
		public override void RecvMessage(eCameraFMSMessageID msgID, object argv)
		{
			base.RecvMessage(msgID, argv);
			if (null == CameraFMS || null == CameraFMS.TheCamera || null == CameraFMS.TheCamera.ActiveCarPhysics)
			{
				return;
			}
			switch (msgID)
			{
			case eCameraFMSMessageID.TriggerDestroyed:
				GALSATIXLogs.ErrorFormat("当前状态:{0},激活撞毁,转换到撞毁状态", StateID);
				CameraFMS.SetTransition(eCameraTransition.Destroyed);
				break;
			case eCameraFMSMessageID.TriggerFlyDroppingToFloor:
				GALSATIXCameraFMSStateBase.SharingShakeSettingData = GALSATIXCameraConfigData.FlyDroppingToFloor_ShakingData;
				GALSATIXCameraFMSStateBase.SharingShakeSettingData.Reset();
				_shakeSettingDataCache = GALSATIXCameraFMSStateBase.SharingShakeSettingData;
				if (!CameraFMS.IsInBarrelRollState && !CameraFMS.IsInFlatSpinState)
				{
					GALSATIXLogs.ErrorFormat("当前状态:{0},非桶滚或水平螺旋，轮胎着地,转换到正常行驶状态", StateID);
					CameraFMS.SetTransition(eCameraTransition.DropToFloor);
				}
				else
				{
					_haveDropToFloor = true;
					_yDeltaAngle = CameraFMS.TheCamera.ActiveCarPhysics.transform.eulerAngles.y;
				}
				break;
			}
		}
	}
}
