/*
 * Defines the concrete states of the camera finite-state machine for a driving car: airborne
 * rising, lock, normal nitro, normal driving, perfect nitro, switching out of reverse, reversing,
 * switching into reverse, and view-style switching. Each constructor sets its state ID and takes
 * its position and FOV setting blocks from GALSATIXCameraConfigData. DoBeforeEntering and
 * DoBeforeLeaving prepare or clear values on the shared CameraFMS and on this state. Update either
 * runs the base calculation pipeline or its own ordered copy of it (reference vectors, FOV,
 * offsets, combined values, look-at point), and checks car conditions such as grounded wheels or
 * speed thresholds that call CameraFMS.SetTransition. RecvMessage always lets the base class see a
 * message first, then turns nitro, destruction and direction messages into transitions.
 */
using UnityEngine;
using GALSATIX;

namespace GALSATIX.CameraFMS
{
    /// <summary>
    /// 首先进入这个状态(天空上升状态)
    /// </summary>
    public class GALSATIXCameraFlyRisingState : GALSATIXCameraFMSStateBase
    {
        #region 构造
        public GALSATIXCameraFlyRisingState() : base()
        {
            _stateID = eCameraFMSStateID.FlyRisingState;
            _posSettingDataCache = GALSATIXCameraConfigData.FlyRising_PosSettingData;
            _fovSettingDataCache = GALSATIXCameraConfigData.FlyRising_FOVSettingData;
        }
        #endregion

        #region 重写方法
        /// <summary>
        /// When every wheel is grounded, the state leaves through DropToFloor and skips the camera
        /// math for that frame. Otherwise it runs its own pipeline instead of base.Update. This
        /// pipeline leaves out the base relative value and shaking steps that the
        /// direction-switching states call, and computes the look-at point last, after the offsets
        /// it depends on.
        /// </summary>
        public override void Update()
        {
            if (null != CameraFMS && null != CameraFMS.TheCamera && null != CameraFMS.TheCamera.ActiveCarPhysics && CameraFMS.TheCamera.ActiveCarPhysics.IsAllWheelsGrounded())
            {
                GALSATIXLogs.ErrorFormat("当前状态:{0},离地后无上升状态，所有车轮着地,转换到Normal状态", StateID);
                CameraFMS.SetTransition(eCameraTransition.DropToFloor);
            }
            else
            {
                CalculateReferenceVectors();
                CalculateFOV();
                //速度影响独立出来
                CaculateXOffsetDistance();
                CalculteMinusOffset();
                //计算综合值
                CalculateFullRelativeValues();
                CalculateLookAtPoint();
            }   
        }
        public override void DoBeforeEntering()
        {
            // Shadows are turned off before the base entering logic and SetBeforeEnteringFly run.
            // In this class only the destroy and quick-reset messages turn them back on, so
            // leaving through FlyToHighestPoint keeps them off.
            SetSwiftShadowEnable(false);
            base.DoBeforeEntering();
            SetBeforeEnteringFly();
        }
        /// <summary>
        /// 横坐标
        /// 速度影响横坐标偏移
        /// </summary>
        public override void CaculateXOffsetDistance()
        {
            // During flight the lateral offset comes from the flying auto-rewind rather than from
            // the ground speed rule.
            AutoRewindXForForFlying();
        }
        public override void CalculateFullRelativeValues()
        {
            // The combined relative position uses the flight variant instead of the base ground
            // calculation.
            CalculateRelativePositionForFly();
        }
        public override void CalculateLookAtPoint()
        {
            // In the virtual view style, while a barrel roll or flat spin is active, the look-at
            // offset cache is forced to zero and the base calculation is skipped for that frame.
            // Any other style or moment falls through to the base look-at calculation.
            if (null != _posSettingDataCache && null != CameraFMS && null != CameraFMS.TheCamera)
            {
                if (CameraFMS.TheCamera.CameraViewStyle == eGALSATIXCameraViewStyle.VirtualStyle)
                    if (CameraFMS.IsInBarrelRollState || CameraFMS.IsInFlatSpinState)
                    {
                        CameraFMS.LookAtOffsetCache = Vector3.zero;
                        return;
                    }
            }
            base.CalculateLookAtPoint();
        }
        public override void RecvMessage(eCameraFMSMessageID msgID, object argv)
        {
            // The base class handles the message first; the state-specific switch runs only when
            // the car physics object is present.
            base.RecvMessage(msgID, argv);
            if (null != CameraFMS && null != CameraFMS.TheCamera && null != CameraFMS.TheCamera.ActiveCarPhysics)
            {
                switch (msgID) //分消息ID处理
                {
                    // Destruction also restores the shadows that this state disabled on entry.
                    case eCameraFMSMessageID.TriggerDestroyed: //激活撞毁
                        GALSATIXLogs.ErrorFormat("当前状态:{0},激活撞毁,转换到撞毁状态", StateID);
                        CameraFMS.SetTransition(eCameraTransition.Destroyed);
                        SetSwiftShadowEnable(true);
                        break;
                    case eCameraFMSMessageID.TriggerFlyDroppingStart:
                        GALSATIXLogs.ErrorFormat("当前状态:{0},达到最高点,转换到下落状态", StateID);
                        CameraFMS.SetTransition(eCameraTransition.FlyToHighestPoint);
                        break;
                    // A quick reset does not change state here; it only restores the shadows
                    // turned off on entry.
                    case eCameraFMSMessageID.TriggerQuickReset:
                        SetSwiftShadowEnable(true);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// 【进入使用推拉】除镜头1和镜头4外
    /// </summary>
    public class GALSATIXCameraLockState : GALSATIXCameraFMSStateBase
    {
        /// <summary>
        /// 当从空中下降到地面后，要使PosOffset和LookAt复位
        /// </summary>
        float _shakeLerpToNormal;
        /// <summary>
        /// Set by a TriggerPreAcc message outside the virtual style and cleared on leaving. While
        /// it is true, Update blends the camera from the snapshot below toward the values just
        /// computed, with _shakeLerpToNormal accumulating DeltaTime for the blend.
        /// </summary>
        bool _isShakingToNormal;
        /// <summary>
        /// _posOffset, _lookAt and _upAxis hold the snapshot taken when a blend starts. _upAxis is
        /// always set to Vector3.up rather than copied from the camera.
        /// </summary>
        Vector3 _posOffset = Vector3.zero;
        Vector3 _lookAt = Vector3.zero;
        Vector3 _upAxis = Vector3.up;
        /// <summary>
        /// 下落切换到地面(推拉)动作是否完成
        /// </summary>
        bool _lerpFinish;
        #region 构造
        public GALSATIXCameraLockState() : base()
        {
            _stateID = eCameraFMSStateID.LockState;
            _posSettingDataCache = GALSATIXCameraConfigData.Lock_PosSettingData;
            _fovSettingDataCache = GALSATIXCameraConfigData.Lock_FOVSettingData;
        }
        #endregion

        #region 重写方法
        /// <summary>
        /// base.Update first fills this frame's caches, then the optional blend overwrites both the
        /// live and cached vectors, and the release check runs last.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (_isShakingToNormal)
            {
                // Blend progress is the accumulated time divided by 3, and Vector3.Lerp clamps it.
                // For example, at 1.5 accumulated the vectors sit halfway between the snapshot and
                // the cached values, and from 3 onward they equal the cached values.
                float deltaTimeRatio = _shakeLerpToNormal / 3f;
                CameraFMS.LookAtUpAxis = CameraFMS.LookAtUpAxisCache = Vector3.Lerp(_upAxis, CameraFMS.LookAtUpAxisCache, deltaTimeRatio);
                CameraFMS.RelativeOffset = CameraFMS.RelativeOffsetCache = Vector3.Lerp(_posOffset, CameraFMS.RelativeOffsetCache, deltaTimeRatio);
                CameraFMS.LookAtOffset = CameraFMS.LookAtOffsetCache = Vector3.Lerp(_lookAt, CameraFMS.LookAtOffsetCache, deltaTimeRatio);
                _shakeLerpToNormal += DeltaTime;
                // _lerpFinish uses the ratio from before this frame's time was added, so it turns
                // true on the first frame whose ratio already exceeds 1.
                _lerpFinish = deltaTimeRatio > 1;
            }
            if (null != CameraFMS && null != CameraFMS.TheCamera && null != CameraFMS.TheCamera.ActiveCarPhysics)
            {
                // While a blend is running, the lock cannot be released until the blend finishes.
                // Release also needs all wheels grounded and SpeedCurrent above 5; for example, a
                // speed of 6 on the ground releases it.
                if (!_isShakingToNormal || _lerpFinish)
                    if (CameraFMS.TheCamera.ActiveCarPhysics.IsAllWheelsGrounded() && CameraFMS.TheCamera.ActiveCarPhysics.SpeedCurrent > 5f)
                    {
                        GALSATIXLogs.ErrorFormat("当前状态:{0},Lock状态速度大于{1},转换到Normal状态", StateID, 5f);
                        CameraFMS.SetTransition(eCameraTransition.ReleaseLock);
                    }
            }
        }
        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            if (null != CameraFMS)
            {
                // Uses the ground lerp axis for relative offset smoothing, as the other ground
                // states do on entry.
                CameraFMS.RelativeOffsetLerpValueAxis = GALSATIXCameraConfigData.RelativeOffsetLerpAxisForGround;
            }
        }
        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
            // Clearing the lerp length, the start value and the blend flags returns the Lock
            // settings and this state to a fresh start for the next entry.
            _posSettingDataCache.LerpingLength = 0;
            _shakeLerpToNormal = 0.0f;
            _posSettingDataCache.SetOutStartValue(Vector3.zero);
            _isShakingToNormal = false;
            _lerpFinish = false;
        }

        public override void RecvMessage(eCameraFMSMessageID msgID, object argv)
        {
            base.RecvMessage(msgID, argv);
            // A pre-acceleration message outside the virtual view style snapshots the current
            // offsets and restarts the blend from zero. A second message during a blend restarts
            // it from wherever the camera is at that moment.
            if (msgID == eCameraFMSMessageID.TriggerPreAcc)
            {
                if (null != _posSettingDataCache &&  CameraFMS.TheCamera.CameraViewStyle != eGALSATIXCameraViewStyle.VirtualStyle)
                {
                    _isShakingToNormal = true;
                    _shakeLerpToNormal = 0.0f;
                    _posOffset = CameraFMS.RelativeOffset;
                    _lookAt = CameraFMS.LookAtOffset;
                    _upAxis = Vector3.up;
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// 【进入使用推】
    /// </summary>
    public class GALSATIXCameraNormalNitroState : GALSATIXCameraFMSStateBase
    {
        #region 构造
        public GALSATIXCameraNormalNitroState() : base()
        {
            _stateID = eCameraFMSStateID.NormalNitroState;
            _posSettingDataCache = GALSATIXCameraConfigData.NitroStart_PosSettingData;
            _fovSettingDataCache = GALSATIXCameraConfigData.NitroStart_FOVSettingData;
        }
        #endregion

        #region 重写方法
        /// <summary>
        /// Losing ground contact switches to the rising state and skips base.Update for that frame;
        /// otherwise the base pipeline runs.
        /// </summary>
        public override void Update()
        {
            if (IsCarLeaveGround())
            {
                GALSATIXLogs.ErrorFormat("当前状态:{0},四轮离地,转换到空中上升状态", StateID);
                CameraFMS.SetTransition(eCameraTransition.LeaveFloor);
            }
            else
            {
                base.Update();
            }
        }
        public override void RecvMessage(eCameraFMSMessageID msgID, object argv)
        {
            base.RecvMessage(msgID, argv);
            if (null != CameraFMS && null != CameraFMS.TheCamera && null != CameraFMS.TheCamera.ActiveCarPhysics)
            {
                // Nitro end returns to normal driving, a perfectly timed nitro press moves to the
                // perfect nitro state, and destruction moves to the destroyed state.
                switch (msgID) //分消息ID处理
                {
                    case eCameraFMSMessageID.TriggerNitroEnd: //激活普通氮气
                        GALSATIXLogs.ErrorFormat("当前状态:{0},氮气耗尽,正常行驶", StateID);
                        CameraFMS.SetTransition(eCameraTransition.NitroEnd);
                        break;
                    case eCameraFMSMessageID.TriggerPerfectNitroStart:
                        GALSATIXLogs.ErrorFormat("当前状态:{0},完美氮气时机点击氮气,转换到完美氮气状态", StateID);
                        CameraFMS.SetTransition(eCameraTransition.PrefectNitroActive);
                        break;
                    case eCameraFMSMessageID.TriggerDestroyed: //激活撞毁
                        GALSATIXLogs.ErrorFormat("当前状态:{0},激活撞毁,转换到撞毁状态", StateID);
                        CameraFMS.SetTransition(eCameraTransition.Destroyed);
                        break;
                    default:
                        break;
                }
            }
        }
        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            if (null != CameraFMS)
            {
                CameraFMS.RelativeOffsetLerpValueAxis = GALSATIXCameraConfigData.RelativeOffsetLerpAxisForGround;
            }
        }
        #endregion
    }
    /// <summary>
    /// 【镜头1和4】
    /// </summary>
    public class GALSATIXCameraNormalState : GALSATIXCameraFMSStateBase
    {
        #region 构造
        public GALSATIXCameraNormalState() : base()
        {
            _stateID = eCameraFMSStateID.NormalState;
            _posSettingDataCache = GALSATIXCameraConfigData.NorDriving_PosSettingData;
            _fovSettingDataCache = GALSATIXCameraConfigData.NorDriving_FOVSettingData;
            // NormalState is the only state in this file that sets _canResponseShakingData to
            // true.
            _canResponseShakingData = true;
        }
        #endregion

        #region 重写方法
        /// <summary>
        /// Checks run in priority order: leaving the ground first, then the reverse trigger. The
        /// base pipeline runs only when neither fires.
        /// </summary>
        public override void Update()
        {
            if (IsCarLeaveGround())
            {
                GALSATIXLogs.ErrorFormat("当前状态:{0},四轮离地,转换到空中上升状态", StateID);
                CameraFMS.SetTransition(eCameraTransition.LeaveFloor);
            }
            else if (CameraFMS.TheCamera.CameraViewStyle != eGALSATIXCameraViewStyle.VirtualStyle && null != CameraFMS && null != CameraFMS.TheCamera && CameraFMS.TheCamera.Speed > 20f && _haveTriggerReverse)
            {
                // Reversing requires a non-virtual view style, Speed above 20 and
                // _haveTriggerReverse. For example, Speed 25 with the flag set clears the
                // direction flags and starts the switch into reverse.
                ResetDirectionState();//不置为false不能立即执行，置为false才能下次侦测
                GALSATIXLogs.ErrorFormat("当前状态:{0},反向倒车速度>{1},激活反向,转换到预备反向倒车【过程】状态", StateID, 20f);
                CameraFMS.SetTransition(eCameraTransition.StartReversing);
            }
            else
            {
                base.Update();
            }
        }
        public override void RecvMessage(eCameraFMSMessageID msgID, object argv)
        {
            base.RecvMessage(msgID, argv);
            if (null != CameraFMS && null != CameraFMS.TheCamera && null != CameraFMS.TheCamera.ActiveCarPhysics)
            {
                switch (msgID) //分消息ID处理
                {
                    case eCameraFMSMessageID.TriggerNitroStart: //激活普通氮气
                        GALSATIXLogs.ErrorFormat("当前状态:{0},激活普通氮气,转换到普通氮气状态", StateID);
                        CameraFMS.SetTransition(eCameraTransition.NormalNitroActive);
                        break;
                    case eCameraFMSMessageID.TriggerDestroyed: //激活撞毁
                        GALSATIXLogs.ErrorFormat("当前状态:{0},激活撞毁,转换到撞毁状态", StateID);
                        CameraFMS.SetTransition(eCameraTransition.Destroyed);
                        break;
                    default:
                        break;
                }
            }
        }
        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            if (null != CameraFMS)
            {
                CameraFMS.RelativeOffsetLerpValueAxis = GALSATIXCameraConfigData.RelativeOffsetLerpAxisForGround;
            }
            // If shared shake data exists on entry, this state adopts it as its own shake cache
            // and puts the FMS into DroppingToGroundSwitching mode.
            if (null != SharingShakeSettingData)
            {
                _shakeSettingDataCache = SharingShakeSettingData;
                CameraFMS.EnterSwitchingState(eGALSATIXCameraSwitchingType.DroppingToGroundSwitching);
            }
        }
        #endregion
    }
    /// <summary>
    /// 【镜头1和4】
    /// </summary>
    public class GALSATIXCameraPrefectNitroState : GALSATIXCameraFMSStateBase
    {

        #region 构造
        public GALSATIXCameraPrefectNitroState() : base()
        {
            _stateID = eCameraFMSStateID.PrefectNitroState;
            _posSettingDataCache = GALSATIXCameraConfigData.PerfectNitro_PosSettingData;
            _fovSettingDataCache = GALSATIXCameraConfigData.PerfectNitro_FOVSettingData;
            // This is the only state here whose constructor takes a shake setting block from
            // config.
            _shakeSettingDataCache = GALSATIXCameraConfigData.PerfectNitro_ShakingData;
        }
        #endregion

        #region 重写方法
        public override void Update()
        {
            // base.Update runs before the ground check. The frame on which the car leaves the
            // ground therefore still gets a full camera update, unlike in the normal and normal
            // nitro states.
            base.Update();
            if (IsCarLeaveGround())
            {
                GALSATIXLogs.ErrorFormat("当前状态:{0},四轮离地,转换到空中上升状态", StateID);
                CameraFMS.SetTransition(eCameraTransition.LeaveFloor);
            }
        }

        public override void RecvMessage(eCameraFMSMessageID msgID, object argv)
        {
            base.RecvMessage(msgID, argv);
            if (null != CameraFMS && null != CameraFMS.TheCamera && null != CameraFMS.TheCamera.ActiveCarPhysics)
            {
                switch (msgID) //分消息ID处理
                {
                    case eCameraFMSMessageID.TriggerNitroEnd: //激活普通氮气
                        GALSATIXLogs.ErrorFormat("当前状态:{0},氮气耗尽,正常行驶", StateID);
                        CameraFMS.SetTransition(eCameraTransition.NitroEnd);
                        break;
                    case eCameraFMSMessageID.TriggerDestroyed: //激活撞毁
                        GALSATIXLogs.ErrorFormat("当前状态:{0},激活撞毁,转换到撞毁状态", StateID);
                        CameraFMS.SetTransition(eCameraTransition.Destroyed);
                        break;
                    default:
                        break;
                }
            }
        }
        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            if (null != CameraFMS)
            {
                CameraFMS.RelativeOffsetLerpValueAxis = GALSATIXCameraConfigData.RelativeOffsetLerpAxisForGround;
            }
            // The shake data is reset on each entry, so the effect starts over every time this
            // state begins.
            if (null != _shakeSettingDataCache)
            {
                _shakeSettingDataCache.Reset();
            }
        }
        #endregion
    }
    /// <summary>
    /// 【镜头1和4】
    /// </summary>
    public class GALSATIXCameraResetForwardState : GALSATIXCameraFMSStateBase
    {
        #region 构造
        public GALSATIXCameraResetForwardState() : base()
        {
            _stateID = eCameraFMSStateID.ResetForwardState;
            _posSettingDataCache = GALSATIXCameraConfigData.ForwardAfterReverse_PosSettingData;
            _fovSettingDataCache = GALSATIXCameraConfigData.ForwardAfterReverse_FOVSettingData;
        }
        #endregion

        #region 重写方法
        /// <summary>
        /// Runs the full pipeline itself, including the base relative value and the shaking vector.
        /// It then fires OverChangingDirectionSpeed when Speed is above 20 and the forward flag is
        /// set. CalculateFullRelativeValues may already have requested a transition earlier in the
        /// same call.
        /// </summary>
        public override void Update()
        {
            CalculateReferenceVectors();
            CalculateFOV();
            //速度影响独立出来
            CalculateBaseRelativeValue();
            //震动影响不需要单独计算了
            CalculateShakingVector();
            CaculateXOffsetDistance();
            //计算综合值
            CalculateFullRelativeValues();
            CalculateLookAtPoint();
            if (null != CameraFMS && null != CameraFMS.TheCamera && CameraFMS.TheCamera.Speed > 20f && _haveTriggerForward)
            {
                ResetDirectionState();//不置为false不能立即执行，置为false才能下次侦测
                GALSATIXLogs.ErrorFormat("当前状态:{0},正向速度>{1},激活正向,转换到预备正向恢复状态", StateID, 20f);
                CameraFMS.SetTransition(eCameraTransition.OverChangingDirectionSpeed);
            }
        }
        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            // Both direction-switching states reset the Bezier move item after the base entering
            // logic.
            ResetBezierMoveItem();
            if (null != CameraFMS)
            {
                CameraFMS.RelativeOffsetLerpValueAxis = GALSATIXCameraConfigData.RelativeOffsetLerpAxisForGround;
            }
        }
        public override void CalculateFullRelativeValues()
        {
            if (null == CameraFMS || null == _posSettingDataCache || null == CameraFMS.TheCamera)
                return;
            // The switch counts as running while IsDirectionSwitching holds. Each frame the timer
            // drops by DeltaTime / LerpingLength; with LerpingLength 0.5 and DeltaTime 0.02 it
            // falls by 0.04 per frame, so a drop of 1 takes 25 frames.
            if (IsDirectionSwitching())
            {
                // The added offset runs from -_minusOffset at timer 0 to +_minusOffset at timer 1.
                // The lateral switch offset is read from the camera's zSwitchingOffsetCurve at the
                // same timer value.
                CameraFMS.RelativeOffsetCache += Vector3.Lerp(-_minusOffset, _minusOffset, CameraFMS.DirectionSwitchingTimer);
                _xSwitchingOffset = CameraFMS.TheCamera.zSwitchingOffsetCurve.Evaluate(CameraFMS.DirectionSwitchingTimer);
                CameraFMS.DirectionSwitchingTimer -= (DeltaTime / _posSettingDataCache.LerpingLength);
            }
            else
            {
                // Once switching has ended, the lateral offset is zeroed and the state reports
                // DirectionSwitchingFinish.
                _xSwitchingOffset = 0;
                GALSATIXLogs.ErrorFormat("当前状态:{0},预备正向过程完成,转换到正常状态", StateID);
                CameraFMS.SetTransition(eCameraTransition.DirectionSwitchingFinish);
            }
            // The base combination runs last in both branches, after this frame's
            // RelativeOffsetCache and _xSwitchingOffset are set.
            base.CalculateFullRelativeValues();
        }

        public override void RecvMessage(eCameraFMSMessageID msgID, object argv)
        {
            base.RecvMessage(msgID, argv);
            if (null != CameraFMS && null != CameraFMS.TheCamera && null != CameraFMS.TheCamera.ActiveCarPhysics)
            {
                switch (msgID) //分消息ID处理
                {
                    case eCameraFMSMessageID.TriggerDestroyed: //激活撞毁
                        GALSATIXLogs.ErrorFormat("当前状态:{0},激活撞毁,转换到撞毁状态", StateID);
                        CameraFMS.SetTransition(eCameraTransition.Destroyed);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
    }
    public class GALSATIXCameraReversingState : GALSATIXCameraFMSStateBase
    {
        #region 构造
        public GALSATIXCameraReversingState() : base()
        {
            _stateID = eCameraFMSStateID.ReversingState;
            _posSettingDataCache = GALSATIXCameraConfigData.Reverse_PosSettingData;
            _fovSettingDataCache = GALSATIXCameraConfigData.Reverse_FOVSettingData;
        }
        #endregion

        #region 重写方法
        public override void Update()
        {
            // After the base pipeline, Speed above 20 with the forward flag fires
            // OverChangingDirectionSpeed. Here the direction flags are cleared after the
            // transition call rather than before it.
            base.Update();
            if (null != CameraFMS && null != CameraFMS.TheCamera && _haveTriggerForward && CameraFMS.TheCamera.Speed > 20f)
            {
                GALSATIXLogs.ErrorFormat("当前状态:{0},激活预备恢复正向,转换到预备恢复正向状态", StateID);
                CameraFMS.SetTransition(eCameraTransition.OverChangingDirectionSpeed);
                ResetDirectionState();//不置为false不能立即执行，置为false才能下次侦测
            }
        }
        public override void RecvMessage(eCameraFMSMessageID msgID, object argv)
        {
            base.RecvMessage(msgID, argv);
            if (null != CameraFMS && null != CameraFMS.TheCamera && null != CameraFMS.TheCamera.ActiveCarPhysics)
            {
                switch (msgID) //分消息ID处理
                {
                    case eCameraFMSMessageID.TriggerDestroyed: //激活撞毁
                        GALSATIXLogs.ErrorFormat("当前状态:{0},激活撞毁,转换到撞毁状态", StateID);
                        CameraFMS.SetTransition(eCameraTransition.Destroyed);
                        break;
                    default:
                        break;
                }
            }
        }
        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            if (null != CameraFMS)
            {
                CameraFMS.RelativeOffsetLerpValueAxis = GALSATIXCameraConfigData.RelativeOffsetLerpAxisForGround;
            }
        }
        #endregion
    }
    /// <summary>
    /// 【镜头1和4】倒车方向转变状态
    /// </summary>
    public class GALSATIXCameraSwitchingToReverseState : GALSATIXCameraFMSStateBase
    {
        #region 构造
        public GALSATIXCameraSwitchingToReverseState() : base()
        {
            _stateID = eCameraFMSStateID.SwitchingToRevereState;
            // Shares the reverse position and FOV blocks with the reversing state, so the switch
            // duration comes from that block's LerpingLength.
            _posSettingDataCache = GALSATIXCameraConfigData.Reverse_PosSettingData;
            _fovSettingDataCache = GALSATIXCameraConfigData.Reverse_FOVSettingData;
        }
        #endregion

        #region 重写方法
        /// <summary>
        /// Uses the same pipeline as the switch back to forward, but has no speed check. It leaves
        /// only when switching ends or when a message arrives.
        /// </summary>
        public override void Update()
        {
            CalculateReferenceVectors();
            CalculateFOV();
            //速度影响独立出来
            CalculateBaseRelativeValue();
            //震动影响不需要单独计算了
            CalculateShakingVector();
            CaculateXOffsetDistance();
            //计算综合值
            CalculateFullRelativeValues();
            CalculateLookAtPoint();
        }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
            ResetBezierMoveItem();
            if (null != CameraFMS)
            {
                CameraFMS.RelativeOffsetLerpValueAxis = GALSATIXCameraConfigData.RelativeOffsetLerpAxisForGround;
            }
        }
        public override void CalculateFullRelativeValues()
        {
            if (null == CameraFMS || null == _posSettingDataCache || null == CameraFMS.TheCamera)
                return;
            if (IsDirectionSwitching())
            {
                // Mirrors the forward switch: the added offset runs from +_minusOffset at timer 0
                // to -_minusOffset at timer 1.
                CameraFMS.RelativeOffsetCache += Vector3.Lerp(_minusOffset, -_minusOffset, CameraFMS.DirectionSwitchingTimer);
                _xSwitchingOffset = CameraFMS.TheCamera.zSwitchingOffsetCurve.Evaluate(CameraFMS.DirectionSwitchingTimer);
                CameraFMS.DirectionSwitchingTimer -= (DeltaTime / _posSettingDataCache.LerpingLength);
                GALSATIXLogs.ErrorFormat("正在转换过程中！{0} _xSwitchingOffset = {1},z = {2}", CameraFMS.DirectionSwitchingTimer, _xSwitchingOffset, CameraFMS.RelativeOffsetCache.z);
            }
            else
            {
                _xSwitchingOffset = 0;
                GALSATIXLogs.ErrorFormat("当前状态:{0},反向倒车过程完成,转换到反向行驶状态", StateID);
                // When switching ends it fires OverChangingDirectionSpeed, which the log describes
                // as moving on to reverse driving.
                CameraFMS.SetTransition(eCameraTransition.OverChangingDirectionSpeed);
            }
            base.CalculateFullRelativeValues();
        }
        public override void RecvMessage(eCameraFMSMessageID msgID, object argv)
        {
            base.RecvMessage(msgID, argv);
            if (null != CameraFMS && null != CameraFMS.TheCamera && null != CameraFMS.TheCamera.ActiveCarPhysics)
            {
                switch (msgID) //分消息ID处理
                {
                    case eCameraFMSMessageID.TriggerDestroyed: //激活撞毁
                        GALSATIXLogs.ErrorFormat("当前状态:{0},激活撞毁,转换到撞毁状态", StateID);
                        CameraFMS.SetTransition(eCameraTransition.Destroyed);
                        break;
                    // A forward-driving message ends the reverse switch through
                    // DirectionSwitchingFinish.
                    case eCameraFMSMessageID.TriggerStartForwardFromReversing: //回正
                        GALSATIXLogs.ErrorFormat("当前状态:{0},前向行驶,恢复前行预准备", StateID);
                        CameraFMS.SetTransition(eCameraTransition.DirectionSwitchingFinish);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Every override only forwards to the base implementation. The state therefore behaves as the
    /// base state with the reverse settings and has no transition checks of its own.
    /// </summary>
    public class GALSATIXCameraSwitchingViewStyleState : GALSATIXCameraFMSStateBase
    {
        #region 构造
        public GALSATIXCameraSwitchingViewStyleState() : base()
        {
            _stateID = eCameraFMSStateID.ViewStyleSwitching;
            _posSettingDataCache = GALSATIXCameraConfigData.Reverse_PosSettingData;
            _fovSettingDataCache = GALSATIXCameraConfigData.Reverse_FOVSettingData;
        }
        #endregion

        #region 重写方法
        public override void Update()
        {
            base.Update();
        }
        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();
        }
        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
        }
        public override void CalculateFOV()
        {
            base.CalculateFOV();
        }
        #endregion
    }
}
