/*
 * Implements the shared base for the camera state machine's states: each state keeps a table from
 * transition IDs to target state IDs and, on every frame, runs a fixed pipeline that writes its
 * results into caches on CameraFMS. Update computes, in order, the reference axes, the FOV, the
 * base relative offset, the shake vector, the lateral offset, the minus offset, the final relative
 * offset and the look-at point, and each step reads what the earlier steps wrote. Static fields
 * carry reference axes, the last base offset and some setting data from one state to the next, so
 * a new state can start its interpolation where the previous one stopped. DoBeforeEntering must
 * run before a state's first Update, because it captures the current offset and resets timers,
 * direction flags, interpolation start values and working vectors.
 */
namespace GALSATIX.CameraFMS
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// _stateID starts as NullStateID and the setting caches start as null. Several pipeline steps
    /// return early while their cache is null, so a state only produces offsets once those fields
    /// are assigned.
    /// </summary>
    public abstract class GALSATIXCameraFMSStateBase
    {
        #region Members

        /// <summary>
        /// 自动相机系统的引用
        /// </summary>
        public GALSATIXRacingCameraFMS CameraFMS = null;

        /// <summary>
        /// 使用过的数据缓存
        /// </summary>
        protected GALSATIXCameraPosSettingData _posSettingDataCache = null;
        /// <summary>
        /// The FOV cache is read by CalculateFOV and ResetLerpState. The shake cache drives
        /// CalculateShakingVector, and a collision message replaces it with a shared config object.
        /// </summary>
        protected PRKFOVSettingData _fovSettingDataCache = null;
        protected GALSATIXShakeSettingsData _shakeSettingDataCache = null;

        /// <summary>
        /// 状态名称
        /// </summary>
        protected eCameraFMSStateID _stateID = eCameraFMSStateID.NullStateID;

        /// <summary>
        /// 状态过渡表
        /// </summary>
        protected Dictionary<eCameraTransition, eCameraFMSStateID> map = new Dictionary<eCameraTransition, eCameraFMSStateID>();
        #endregion


        #region Methods
        /// <summary>
        /// 添加状态过渡
        /// </summary>
        public void AddTransition(eCameraTransition trans, eCameraFMSStateID stateID)
        {

            // NullTransition is rejected with a log and the table is left unchanged, so
            // GetOutputState can use NullStateID as its "no mapping" result.
            if (eCameraTransition.NullTransition == trans)
            {
                GALSATIXLogs.ErrorFormat("Transition cannot be NullTransition!");
                return;
            }

            if (eCameraFMSStateID.NullStateID == stateID)
            {
                GALSATIXLogs.ErrorFormat("FMS state id cannot be NullStateID");
                return;
            }


            // Dictionary.Add throws on a duplicate key, so this check keeps the first mapping for
            // a transition and only logs the second one.
            if (map.ContainsKey(trans))
            {
                GALSATIXLogs.ErrorFormat("Transition of :{0} has been included!", trans);
                return;
            }


            map.Add(trans, stateID);
        }

        /// <summary>
        /// 删除状态过渡
        /// </summary>
        public void DeleteTransition(eCameraTransition trans)
        {

            if (eCameraTransition.NullTransition == trans)
            {
                GALSATIXLogs.ErrorFormat("Transition cannot be NullTransition!");
                return;
            }


            // Removing a transition that is not in the table is a silent no-op, unlike a duplicate
            // add, which logs.
            if (!map.ContainsKey(trans))
            {
                return;
            }


            map.Remove(trans);

        }

        /// <summary>
        /// 获得目标状态
        /// </summary>
        /// <param name="trans"></param>
        /// <returns></returns>
        public eCameraFMSStateID GetOutputState(eCameraTransition trans)
        {
            // Unknown transitions, including NullTransition (which AddTransition never stores),
            // return NullStateID, so callers can treat that value as "stay in the current state".
            if (map.ContainsKey(trans))
            {
                return map[trans];
            }

            return eCameraFMSStateID.NullStateID;
        }

        /// <summary>
        /// 获得当前状态的ID
        /// </summary>
        public eCameraFMSStateID StateID
        {
            get
            {
                return this._stateID;
            }
        }

        /// <summary>
        /// 高速震动的插值结果
        /// </summary>
        public float HighSpeedShakingLerpValue
        {
            get
            {
                // Written only by CalculateHighSpeedShaking and zeroed on entry by ResetTmpValue.
                return this._highSpeedShakingLerpValue;
            }
        }

        /// <summary>
        /// These static axes are shared by all states. CalculateReferenceVectors publishes them on
        /// normal grounded frames or on a jumping platform at speed, and SetBeforeEnteringFly
        /// copies them, so flight states inherit the last published axes instead of the tumbling
        /// car's axes.
        /// </summary>
        public static Vector3 ForwardRefVector = Vector3.forward;
        public static Vector3 RightRefVector = Vector3.right;
        public static Vector3 UpRefVector = Vector3.up;

        /// <summary>
        /// The per-state axes are recomputed each frame from the view style and zeroed on entry. If
        /// CalculateReferenceVectors returns early, they stay zero and are copied as zero into the
        /// target direction caches.
        /// </summary>
        protected Vector3 _forwardRefVector = Vector3.forward;
        protected Vector3 _rightRefVector = Vector3.right;
        protected Vector3 _upRefVector = Vector3.up;
        /// <summary>
        /// Zeroed at the start of every CalculateShakingVector call and added into
        /// LookAtOffsetCache, so a shake never outlasts the frame in which it was computed.
        /// </summary>
        protected Vector3 _shakingRefVector = Vector3.zero;

        /// <summary>
        /// Chosen per view style in CalculteMinusOffset. A style not listed there keeps the
        /// previous value.
        /// </summary>
        protected Vector3 _minusOffset = Vector3.zero;

        /// <summary>
        /// 速度方向切换 - 切换偏移量
        /// </summary>
        protected float _xSwitchingOffset = 0;

      
        /// <summary>
        /// The reverse and forward triggers are mutually exclusive: each message sets one flag and
        /// clears the other, and both flags are cleared on entering and on leaving a state.
        /// </summary>
        protected bool _haveTriggerReverse = false;

        /// <summary>
        /// 状态被触发后此处置true
        /// </summary>
        protected bool _haveTriggerForward = false;

        /// <summary>
        /// 是否响应震动数据
        /// </summary>
        protected bool _canResponseShakingData = false;

        /// <summary>
        /// 共享的震动数据
        /// </summary>
        public static GALSATIXShakeSettingsData SharingShakeSettingData = null;

        /// <summary>
        /// 虚拟视角下翻滚时共享的位置设置数据
        /// </summary>
        public static GALSATIXCameraPosSettingData SharingVirtualPreviewCar_PosSettingDataCache = null;

        /// <summary>
        /// 上一状态计算出的基础相对偏移
        /// </summary>
        public static Vector3 BaseRelativeOffset = Vector3.zero;
        /// <summary>
        /// Captured from RelativeOffsetCache on entry and again in SetBeforeEnteringFly. Flight
        /// positioning either adds to this value or holds it.
        /// </summary>
        protected Vector3 _startRelativeOffset = Vector3.zero;

        /// <summary>
        /// 高速震动的定时器
        /// </summary>
        protected float _highSpeedShakingTimer = 0;

        /// <summary>
        /// 高速震动的循环标记
        /// </summary>
        protected bool _highSpeedShakingCycle = false;

        /// <summary>
        /// 高速震动的随机因子
        /// </summary>
        protected float _highSpeedShakingRandomValue = 0;

        /// <summary>
        /// 高速震动的随机插值
        /// </summary>
        protected float _highSpeedShakingLerpValue = 0;

        protected Vector3 _startBaseRelativeOffset = Vector3.zero;



        /// <summary>
        /// 普通状态入口处理，重置定时器 状态标记
        /// </summary>
        public virtual void DoBeforeEntering()
        {
            // The current offset must be captured before any reset. ResetLerpState then reads the
            // static BaseRelativeOffset that the previous state last wrote, so the new
            // interpolation starts from that point.
            if (null != CameraFMS)
            {
                _startRelativeOffset = CameraFMS.RelativeOffsetCache;
            }


            // 两状态的相对参数自动兼容
            this.ResetTimer();

            // 重置方向状态
            this.ResetDirectionState();

            // 两状态的起始参数自动兼容
            this.ResetLerpState();

            // Runs last so it also clears the reference axes and the switching offset. The first
            // Update recomputes the axes before CalculateBaseRelativeValue copies them.
            this.ResetTmpValue();

        }

        /// <summary>
        /// 状态离开处理，重置方向状态,重置非正常状态下的封装数据
        /// </summary>
        public virtual void DoBeforeLeaving()
        {
            // 重置方向状态
            this.ResetDirectionState();

            // The shared flight position data survives only when leaving FlyRisingState, and the
            // shared shake data only when leaving FlyDroppingState. In every other case they are
            // cleared, so the next user reinitializes them from config.
            if (StateID != eCameraFMSStateID.FlyRisingState)
            {
                GALSATIXCameraFMSStateBase.SharingVirtualPreviewCar_PosSettingDataCache = null;
            }
            if (StateID != eCameraFMSStateID.FlyDroppingState)
            {
                GALSATIXCameraFMSStateBase.SharingShakeSettingData = null;
            }
        }

        /// <summary>
        /// 每帧的调用的默认情况下需执行的公共函数
        /// </summary>
        public virtual void Update()
        {
            // The order matters. The base step overwrites RelativeOffsetCache, the minus step adds
            // to it, the full step overwrites its x and z, and the look-at step reads the result.
            // The shake vector must also exist before the look-at step.
            this.CalculateReferenceVectors();
            this.CalculateFOV();
            this.CalculateBaseRelativeValue();
            this.CalculateShakingVector();
            this.CaculateXOffsetDistance();
            this.CalculteMinusOffset();
            this.CalculateFullRelativeValues();
            this.CalculateLookAtPoint();
        }




        /// <summary>
        /// 不同状态计算视角参考向量
        /// </summary>
        public virtual void CalculateReferenceVectors()
        {
            // Without a camera, look-at transform or car physics, the axes keep their last values
            // for this frame.
            if (null == this.CameraFMS ||
                null == this.CameraFMS.TheCamera ||
                null == this.CameraFMS.TheCamera.CrtLookAtTransform ||
                null == this.CameraFMS.TheCamera.ActiveCarPhysics)
            {
                return;
            }


            // Action and Approaching styles follow the velocity direction, while Fixed and Virtual
            // follow the body of the look-at transform. Any other style keeps the previous axes.
            switch (this.CameraFMS.TheCamera.CameraViewStyle)
            {
                case eGALSATIXCameraViewStyle.ActionStyle:
                case eGALSATIXCameraViewStyle.ApproachingStyle:
                    this.SetVelocityModeValue();
                    break;
                case eGALSATIXCameraViewStyle.FixedStyle:
                case eGALSATIXCameraViewStyle.VirtualStyle:
                    this.SetBodyDirectionModeValue();
                    break;
                default:
                    break;
            }


            // 确保起飞，坡道，空翻、地面大翘头漂移等对其他状态的影响被屏蔽
            if (this.CameraFMS.TheCamera.ActiveCarPhysics.IsAllWheelsGrounded() &&
                !this.CameraFMS.TheCamera.ActiveCarPhysics.IsOneWheelOnJumpingPlatform()
                && this.StateID != eCameraFMSStateID.FlyRisingState && this.StateID != eCameraFMSStateID.FlyDroppingState
                && (!this.CameraFMS.IsInBarrelRollState && !this.CameraFMS.IsInFlatSpinState))
            {
                // The axes are published only when all wheels are grounded, no wheel is on a
                // jumping platform, the state is not a flight state and the car is neither barrel
                // rolling nor flat spinning. In the other branch, the statics keep the last good
                // axes.
                GALSATIXCameraFMSStateBase.ForwardRefVector = this._forwardRefVector;
                GALSATIXCameraFMSStateBase.RightRefVector = this._rightRefVector;
                GALSATIXCameraFMSStateBase.UpRefVector = this._upRefVector;
            }


            else
            {
                // Returns the first wheel's hit collider tagged "jumping", or null.
                Transform platform = RaycastPlatform();

                if (null != platform && null != this.CameraFMS.TheCamera.ActiveCarPhysics)
                {
                    // Platform axes apply only above 20% of m_MaxSpeed. For example, with
                    // m_MaxSpeed 200, SpeedCurrent must exceed 40.
                    bool speedIsValid = null != this.CameraFMS.TheCamera.ActiveCarPhysics ?
                        this.CameraFMS.TheCamera.ActiveCarPhysics.SpeedCurrent > this.CameraFMS.TheCamera.ActiveCarPhysics.m_MaxSpeed * 0.2f : false;

                    if (speedIsValid)
                    {
                        // Forward maps to the platform's local +X, right to its local -Z and up to
                        // its local +Y. Both the instance axes and the static axes take these
                        // values.
                        GALSATIXCameraFMSStateBase.ForwardRefVector = this._forwardRefVector = platform.TransformDirection(Vector3.right);
                        GALSATIXCameraFMSStateBase.RightRefVector = this._rightRefVector = platform.TransformDirection(Vector3.back);
                        GALSATIXCameraFMSStateBase.UpRefVector = this._upRefVector = platform.TransformDirection(Vector3.up);
                    }
                }
            }

        }


        /// <summary>
        /// 计算视野
        /// </summary>
        public virtual void CalculateFOV()
        {
            // The mode test reads the position data's LerpingLength, so the FOV and the position
            // interpolate in the same mode: by speed when it is zero, by time otherwise.
            if (null == this._fovSettingDataCache ||
                null == this.CameraFMS.TheCamera ||
                null == this.CameraFMS.TheCamera.CameraComponent)
            {
                return;
            }

            bool useSpeedContrlLerp = Mathf.Approximately(0, this._posSettingDataCache.LerpingLength);
            if (useSpeedContrlLerp)
            {
                // In speed mode the FOV's OutLerpingLength is forced to 1.5, matching what
                // CalculateBaseRelativeValue does for the position.
                this._fovSettingDataCache.OutLerpingLength = 1.5f;
            }

            this.CameraFMS.FOVCache = useSpeedContrlLerp ? this._fovSettingDataCache.LerpFOVBySpeed(this.DeltaTime,
                                this.CameraFMS.TheCamera.Speed) : this._fovSettingDataCache.LerpFOVByTime(this.DeltaTime);
        }

        /// <summary>
        /// 默认情况下计算震动参考向量
        /// </summary>
        public virtual void CalculateShakingVector()
        {
            // Resetting first means that every early return below yields no shake this frame.
            this._shakingRefVector = Vector3.zero;

            if (!this._canResponseShakingData ||
                null == this.CameraFMS ||
                null == this.CameraFMS.TheCamera ||
                null == this.CameraFMS.TheCamera.CrtLookAtTransform ||
                null == this.CameraFMS.TheCamera.ActiveCarPhysics || this._shakeSettingDataCache == null)
            {
                return;
            }


            float speed = this.CameraFMS.TheCamera.Speed;

            if (this._shakeSettingDataCache.Enabled)
            {
                // Shaking continues while either limit is unmet, so it stops only when both are
                // reached. CurrentNumberShakes counts frames. With ShakeTime 0.5 and
                // NumberOfShakes 10 at 60 fps, the count is met after 10 frames, but time keeps it
                // going for about 30 frames.
                if (this._shakeSettingDataCache.CurrentShakeTime < this._shakeSettingDataCache.ShakeTime ||
                    this._shakeSettingDataCache.CurrentNumberShakes < this._shakeSettingDataCache.NumberOfShakes)
                {
                    this._shakeSettingDataCache.SumShakeTime += this._shakeSettingDataCache.Speed * this.DeltaTime;
                    // The amplitude is VibValue scaled by the sine of the accumulated phase, and
                    // also multiplied by the camera speed when ConsiderSpeed is set.
                    this._shakingRefVector = this._shakeSettingDataCache.VibValue * Mathf.Sin(this._shakeSettingDataCache.SumShakeTime) * (this._shakeSettingDataCache.ConsiderSpeed ? speed : 1f);
                    this._shakeSettingDataCache.CurrentShakeTime += this.DeltaTime;
                    this._shakeSettingDataCache.CurrentNumberShakes++;
                }
            }
        }

        /// <summary>
        /// Produces a small random oscillation in HighSpeedShakingLerpValue above 80% of
        /// m_MaxSpeed. Skipped in VirtualStyle.
        /// </summary>
        public virtual void CalculateHighSpeedShaking()
        {
            if (null == this.CameraFMS || null == this.CameraFMS.TheCamera ||
                null == this.CameraFMS.TheCamera.ActiveCarPhysics ||
                this.CameraFMS.TheCamera.CameraViewStyle == eGALSATIXCameraViewStyle.VirtualStyle)
            {
                return;
            }

            // Below 80% of m_MaxSpeed the value is zeroed and the timer is frozen, so shaking
            // resumes from the same timer value later.
            if (this.CameraFMS.TheCamera.ActiveCarPhysics.SpeedCurrent < this.CameraFMS.TheCamera.ActiveCarPhysics.m_MaxSpeed * 0.8f)
            {
                this._highSpeedShakingLerpValue = 0;
                return;
            }

            // The cycle flag flips each time the timer passes 1, but only the flip to true draws a
            // new factor in [0.6, 1] and restarts the timer. The flip to false leaves the timer
            // above 1, so the very next frame flips back and restarts.
            if (this._highSpeedShakingTimer > 1.0f)
            {
                this._highSpeedShakingCycle = !this._highSpeedShakingCycle;

                if (this._highSpeedShakingCycle)
                {
                    this._highSpeedShakingRandomValue = GALSATIXRandom.Random(0.6f, 1.0f);
                    this._highSpeedShakingTimer = 0;
                }
            }

            if (this.CameraFMS.TheCamera.ActiveCarPhysics.SpeedCurrent < this.CameraFMS.TheCamera.ActiveCarPhysics.m_MaxSpeed * 0.9f)
            {
                // Mathf.Lerp clamps t to [0, 1], so the value sweeps from -r to +r and then holds
                // at +r. With r 0.8 the range is ±0.016 here and ±0.024 above 90% of m_MaxSpeed.
                this._highSpeedShakingLerpValue = 0.02f * Mathf.Lerp(-this._highSpeedShakingRandomValue, this._highSpeedShakingRandomValue, this._highSpeedShakingTimer);
            }
            else
            {
                this._highSpeedShakingLerpValue = 0.03f * Mathf.Lerp(-this._highSpeedShakingRandomValue, this._highSpeedShakingRandomValue, this._highSpeedShakingTimer);
            }

            // At 60 fps the timer gains about 0.2 per frame, so one sweep takes about five frames.
            this._highSpeedShakingTimer += this.DeltaTime * 12;
        }


        /// <summary>
        /// 计算X轴偏移量
        /// </summary>
        /// <returns></returns>
        public virtual void CaculateXOffsetDistance()
        {
            // 不同状态下是否能处理横向偏移
            bool canResponseXOffset =
                this.StateID == eCameraFMSStateID.NullStateID ||
                this.StateID == eCameraFMSStateID.NormalState ||
                this.StateID == eCameraFMSStateID.NormalNitroState ||
                this.StateID == eCameraFMSStateID.PrefectNitroState ||

                this.StateID == eCameraFMSStateID.SwitchingToRevereState ||
                this.StateID == eCameraFMSStateID.ReversingState ||
                this.StateID == eCameraFMSStateID.ResetForwardState;

            // The lateral offset applies only in the listed ground states and at camera speed 5 or
            // above. Otherwise it is zeroed and ResetYTimer is not touched.
            if (!canResponseXOffset ||
                null == this.CameraFMS.TheCamera ||
                null == this.CameraFMS.TheCamera.ActiveCarPhysics ||
                this.CameraFMS.TheCamera.Speed < 5.0f)
            {
                this.CameraFMS.xOffsetDisCache = 0;
                return;
            }

            // The curve is sampled at the current camera speed to give the base lateral amount for
            // that speed.
            AnimationCurve xOffsetCurve = this.CameraFMS.TheCamera.zOffsetCurve;

            float xOffset = this.CameraFMS.TheCamera.Speed;
            float result = xOffsetCurve.Evaluate(xOffset);

            float factor = 1.0f;
            // Steering with absolute value under 0.1 counts as straight and accumulates
            // ResetYTimer. Any larger steering input restarts it.
            if (Mathf.Abs(this.CameraFMS.TheCamera.ActiveCarPhysics.SteeringValue) < 0.1f)
            {

                this.CameraFMS.ResetYTimer += DeltaTime;
            }
            else
            {

                this.CameraFMS.ResetYTimer = 0f;

            }
            // After more than 1 s of straight driving, the factor becomes tiny. For example, speed
            // 100 with a cached 2.5 gives 100 × 1e-8 × 2.5 = 2.5e-6, so the offset collapses to
            // about zero. The next frame then has Lerp(0, 2.5, 0) = 0, which keeps it at zero.
            if (this.CameraFMS.ResetYTimer > 1.0f && xOffset > 5f)
            {
                factor = xOffset * 0.00000001f * Mathf.Lerp(0f, 2.5f, Mathf.Abs(this.CameraFMS.xOffsetDisCache / 2.5f));
            }

            // 此处的2.5是基于X方向上的相对偏移加上WheelTransform值
            this.CameraFMS.xOffsetDisCache = factor * result * this.CameraFMS.TheCamera.ActiveCarPhysics.SteeringValue * 2.5f;

            // For example, a curve result of 2 with full steering 1 gives 2 × 1 × 2.5 = 5, which
            // is clamped to 2.5. Steering -0.5 with a result of 1 gives -1.25, which is left as
            // is.
            this.CameraFMS.xOffsetDisCache = Mathf.Clamp(this.CameraFMS.xOffsetDisCache, -2.5f, 2.5f);
        }


        /// <summary>
        /// 计算一阶减去量
        /// </summary>
        protected virtual void CalculteMinusOffset()
        {
            // On an early return, RelativeOffsetCache is left without the minus adjustment.
            if (null == this.CameraFMS ||
                null == this.CameraFMS.TheCamera ||
                null == this.CameraFMS.TheCamera.CrtLookAtTransform ||
                null == this.CameraFMS.TheCamera.ActiveCarPhysics)
            {
                return;
            }


            // Approaching and Virtual styles use constants from GALSATIXCameraConfigData, while
            // Action and Fixed use zero.
            switch (this.CameraFMS.TheCamera.CameraViewStyle)
            {
                case eGALSATIXCameraViewStyle.ApproachingStyle:
                    {
                        this._minusOffset = GALSATIXCameraConfigData.MinusRelativeOffsetForApproaching;
                    }
                    break;
                case eGALSATIXCameraViewStyle.VirtualStyle:
                    {
                        this._minusOffset = GALSATIXCameraConfigData.MinusRelativeOffsetForVirtual;
                    }
                    break;
                case eGALSATIXCameraViewStyle.ActionStyle:
                case eGALSATIXCameraViewStyle.FixedStyle:
                    {
                        this._minusOffset = Vector3.zero;
                    }
                    break;
                default:
                    break;
            }


            // The offset is added when z is negative and subtracted otherwise. With a minus offset
            // of (0, 0, 1), z = -5 becomes -4 and z = 5 becomes 4, so z moves toward zero. The
            // base step rewrites the cache each frame first, so the adjustment does not pile up.
            this.CameraFMS.RelativeOffsetCache += this.CameraFMS.RelativeOffsetCache.z < 0 ? this._minusOffset : -this._minusOffset;
        }

        /// <summary>
        /// 计算基础的相对值
        /// </summary>
        public virtual void CalculateBaseRelativeValue()
        {
            // Without position data, RelativeOffsetCache and BaseRelativeOffset keep their
            // previous values.
            if (null == this.CameraFMS || null == this._posSettingDataCache || null == this.CameraFMS.TheCamera)
            {
                return;
            }


            // The target direction caches always receive this state's axes, even when the statics
            // were not updated this frame.
            this.CameraFMS.TargetForwardNormalizedCache = this._forwardRefVector;
            this.CameraFMS.TargetRightNormalizedCache = this._rightRefVector;
            this.CameraFMS.TargetUpNormalizedCache = this._upRefVector;


            //是否按速度插值
            bool useSpeedContrlLerp = Mathf.Approximately(0, this._posSettingDataCache.LerpingLength);
            // A LerpingLength of zero means the interpolation is driven by camera speed, and
            // OutLerpingLength is then forced to 1.5.
            if (useSpeedContrlLerp)
            {
                this._posSettingDataCache.OutLerpingLength = 1.5f;
                // The static receives the offset before the minus and lateral steps change it.
                // That value is what the next state's ResetLerpState uses as its start.
                this.CameraFMS.RelativeOffsetCache = GALSATIXCameraFMSStateBase.BaseRelativeOffset =
                        this._posSettingDataCache.LerpRelativePosBySpeed(this.DeltaTime, this.CameraFMS.TheCamera.Speed, this.CameraFMS.TheCamera.CarSizeVector);
            }
            else
            {
                this.CameraFMS.RelativeOffsetCache = GALSATIXCameraFMSStateBase.BaseRelativeOffset =
                      this._posSettingDataCache.LerpRelativePosByTime(this.DeltaTime, this.CameraFMS.TheCamera.CarSizeVector);
            }
        }

        /// <summary>
        /// Overwrites the x and z of RelativeOffsetCache and leaves y as the base and minus steps
        /// left it.
        /// </summary>
        public virtual void CalculateFullRelativeValues()
        {
            if (null == this.CameraFMS || null == this._posSettingDataCache || null == this.CameraFMS.TheCamera)
            {
                return;

            }

            // 计算Z轴偏移量
            float zOffset = this.CameraFMS.TheCamera.CameraViewStyle == eGALSATIXCameraViewStyle.VirtualStyle
                ? this.CameraFMS.TheCamera.VirtualPlaneLocalPosition.z + this.DeltaTime * this.CameraFMS.TheCamera.Speed * 0.1f : this.CameraFMS.RelativeOffsetCache.z;

            // 此处的xOffsetDisCache指沿X轴方向偏移的数量
            float xOffset = this.CameraFMS.xOffsetDisCache;

            // x is rebuilt from scratch, discarding the x from the base and minus steps. For
            // example, an xOffsetDisCache of 2.5 with no switching offset gives 3.75.
            this.CameraFMS.RelativeOffsetCache.x = 1.5f * xOffset + this._xSwitchingOffset;
            this.CameraFMS.RelativeOffsetCache.z = zOffset;
        }

        /// <summary>
        /// 得到看向的坐标
        /// </summary>
        public virtual void CalculateLookAtPoint()
        {
            if (null == this.CameraFMS || null == this._posSettingDataCache || null == this.CameraFMS.TheCamera)
            {
                return;
            }

            // In VirtualStyle, RelativeOffsetCache.z already holds the plane value from
            // CalculateFullRelativeValues, so it counts twice here. With plane z 2, dt 0.02 and
            // speed 50, each part is 2.1 and the total is 4.2. Other styles use 0.
            float zOffset = this.CameraFMS.TheCamera.CameraViewStyle == eGALSATIXCameraViewStyle.VirtualStyle ?
                            this.CameraFMS.TheCamera.VirtualPlaneLocalPosition.z + this.DeltaTime * this.CameraFMS.TheCamera.Speed * 0.1f + this.CameraFMS.RelativeOffsetCache.z : 0f;


            // During a view-style switch into ApproachingStyle, z follows the switching
            // interpolation instead.
            if (this.CameraFMS.CameraSwitchingType == eGALSATIXCameraSwitchingType.ViewStyleSwitching && this.CameraFMS.TheCamera.CameraViewStyle == eGALSATIXCameraViewStyle.ApproachingStyle)
            {
                zOffset = this.CameraFMS.FloatSwitchingData.GetLerpValue();
            }

            // The same 1.5 scale as the camera's x, so the camera and its look-at point shift
            // sideways together.
            float xOffset = 1.5f * this.CameraFMS.xOffsetDisCache;
            this.CameraFMS.LookAtOffsetCache.x = xOffset + this._shakingRefVector.x;
            // The height is 1 plus a fifth of the camera height. For example, a relative y of 3
            // gives 1.6 before shake.
            this.CameraFMS.LookAtOffsetCache.y = 1.0f + this.CameraFMS.RelativeOffsetCache.y * 0.2f + this._shakingRefVector.y;
            this.CameraFMS.LookAtOffsetCache.z = zOffset + this._shakingRefVector.z;
            this.CameraFMS.LookAtUpAxisCache = this._upRefVector;
        }

        /// <summary>
        /// 得到平台数据
        /// </summary>

        public Transform RaycastPlatform()
        {
            // Null wheels and wheels with no ray hit are skipped. Wheels are checked in m_Wheels
            // order.
            if (null != CameraFMS && null != CameraFMS.TheCamera && null != CameraFMS.TheCamera.ActiveCarPhysics)
            {
                foreach (garmelin.Suspension wheel in CameraFMS.TheCamera.ActiveCarPhysics.m_Wheels)
                {
                    if (null == wheel || null == wheel.rayCastHit.collider)
                    {
                        continue;
                    }

                    if (wheel.rayCastHit.collider.CompareTag("jumping"))
                    {
                        return wheel.rayCastHit.collider.transform;
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Messages not listed below are ignored.
        /// </summary>
        public virtual void RecvMessage(eCameraFMSMessageID msgID, object argv)
        {
            switch (msgID)
            {
                case eCameraFMSMessageID.TriggerStartReversing:
                    {
                        GALSATIXLogs.ErrorFormat("当前状态:{0},设置_haveTriggerReverse=true", this.StateID);
                        // Only records the trigger. Subclasses read the flags to decide their
                        // transitions.
                        this._haveTriggerReverse = true;
                        this._haveTriggerForward = false;
                    }
                    break;
                case eCameraFMSMessageID.TriggerStartForwardFromReversing:
                    {
                        GALSATIXLogs.ErrorFormat("当前状态:{0},设置_haveTriggerForward=true", this.StateID);
                        this._haveTriggerForward = true;
                        this._haveTriggerReverse = false;
                    }
                    break;
                case eCameraFMSMessageID.TriggerCollisionNotDestroyed:
                    {
                        // The shared config object is reset so its time, count and phase restart.
                        // It only shakes if _canResponseShakingData is true in this state.
                        this._shakeSettingDataCache = GALSATIXCameraConfigData.CollisionWithWall_ShakingData;
                        this._shakeSettingDataCache.Reset();
                        GALSATIXLogs.ErrorFormat("当前状态:{0},开始碰撞振动", this.StateID);
                    }
                    break;
                //快速重置的时候应该重置偏移参数
                case eCameraFMSMessageID.TriggerQuickReset:
                    {
                        // The camera returns to its initial position before the QuickReset
                        // transition fires, so the next state's entry captures the reset offset.
                        this.ResetToInitPosition();
                        this.CameraFMS.SetTransition(eCameraTransition.QuickReset);
                        GALSATIXLogs.ErrorFormat("当前状态:{0},转换到Normal", this.StateID);
                    }
                    break;
                default:
                    {
                    }
                    break;
            }
        }






        #region 不同参考系的取值模式

        /// <summary>
        /// 速度方向模式：获得前向量和左右平面模型 ActionStyle&&ApprochingStyle
        /// </summary>
        protected void SetVelocityModeValue()
        {
            // Forward and up start from the look-at transform.
            this._forwardRefVector = CameraFMS.TheCamera.CrtLookAtTransform.TransformDirection(Vector3.forward).normalized;
            this._upRefVector = CameraFMS.TheCamera.CrtLookAtTransform.TransformDirection(Vector3.up).normalized;


            //锁定车头正方向向量
            if (Mathf.Abs(CameraFMS.TheCamera.Speed) > 15f && Vector3.Dot(CameraFMS.TheCamera.ActiveCarPhysics.VelocityVector, this._forwardRefVector) > 0)
            {
                // Above speed 15, and only while the velocity points ahead of the body, forward
                // follows the velocity. Right is then rebuilt as Cross(up, forward), which for up
                // (0,1,0) and forward (0,0,1) gives (1,0,0). When reversing, the body axes are
                // kept.
                this._forwardRefVector = CameraFMS.TheCamera.ActiveCarPhysics.VelocityVector.normalized;
                this._rightRefVector = Vector3.Cross(this._upRefVector, this._forwardRefVector).normalized;
            }
            else
            {
                this._rightRefVector = CameraFMS.TheCamera.CrtLookAtTransform.TransformDirection(Vector3.right).normalized;
            }
        }

        /// <summary>
        /// 车身方向模式：获得前向量 + 左右量 +上量 FixedStyle && VirtualStyle
        /// </summary>
        protected void SetBodyDirectionModeValue()
        {
            // All three axes follow the look-at transform, so this mode ignores velocity.
            this._forwardRefVector = CameraFMS.TheCamera.CrtLookAtTransform.TransformDirection(Vector3.forward).normalized;
            this._rightRefVector = CameraFMS.TheCamera.CrtLookAtTransform.TransformDirection(Vector3.right).normalized;
            this._upRefVector = CameraFMS.TheCamera.CrtLookAtTransform.TransformDirection(Vector3.up).normalized;
        }

        /// <summary>
        /// 统一的重置定时器
        /// </summary>
        protected void ResetTimer()
        {
            // Each cache is reset only if present, so states with only one kind of setting data
            // work.
            if (null != this._posSettingDataCache)
            {
                this._posSettingDataCache.ResetTimer();
            }

            if (null != this._fovSettingDataCache)
            {
                this._fovSettingDataCache.ResetTimer();
            }
        }

        #endregion

        public virtual float DeltaTime
        {
            // Uses Unity's smoothed frame time. Subclasses can override it to change the time base
            // for every step.
            get { return Time.smoothDeltaTime; }
        }


        public bool IsCarLeaveGround()
        {
            // Returns false when any reference is missing, not only when the car is grounded.
            return null != this.CameraFMS &&
                null != this.CameraFMS.TheCamera &&
                null != this.CameraFMS.TheCamera.ActiveCarPhysics &&
                this.CameraFMS.TheCamera.ActiveCarPhysics.IsAllWheelLeaveGround();
        }

        /// <summary>
        /// 重置贝塞尔曲线移动取值项
        /// </summary>
        protected void ResetBezierMoveItem()
        {
         
            // The switching timer is mirrored inside the curve's length. With a last key at time 1
            // and a timer of 0.3, the result is 0.7. The curve needs at least one key.
            if (null == CameraFMS || null == CameraFMS.TheCamera)
            {
                return;
            }
            AnimationCurve zSwitchingOffsetCurve = CameraFMS.TheCamera.zSwitchingOffsetCurve;
            float maxTime = zSwitchingOffsetCurve[zSwitchingOffsetCurve.length - 1].time;
            CameraFMS.DirectionSwitchingTimer = maxTime - Mathf.Clamp(CameraFMS.DirectionSwitchingTimer, 0f, maxTime);
        }

        /// <summary>
        /// 是否正在进行方向切换
        /// </summary>
        /// <returns>true表示方向切换定时器大于0</returns>
        protected bool IsDirectionSwitching()
        {
            // Only a positive timer counts, so zero means no switch is in progress.
            return CameraFMS.DirectionSwitchingTimer > 0;
        }

        protected void ResetDirectionState()
        {
            this._haveTriggerForward = false;
            this._haveTriggerReverse = false;
        }

        protected void ResetTmpValue()
        {
            this._forwardRefVector = Vector3.zero;
            this._rightRefVector = Vector3.zero;
            this._upRefVector = Vector3.zero;
            this._shakingRefVector = Vector3.zero;
            this._minusOffset = Vector3.zero;
            this._xSwitchingOffset = 0;
            this._highSpeedShakingLerpValue = 0;
        }
        /// <summary>
        /// 重置插值状态
        /// </summary>
        protected void ResetLerpState()
        {
            // The position start comes from the static base offset of the last frame and the FOV
            // start from the camera's current fieldOfView, so neither value jumps on a state
            // change.
            if (null != this._posSettingDataCache && null != this.CameraFMS)
            {
                GALSATIXLogs.ErrorFormat("BaseRelativeOffset x = {0}, y = {1} , z = {2}", BaseRelativeOffset.x, BaseRelativeOffset.y, BaseRelativeOffset.z);
                this._posSettingDataCache.SetOutStartValue(GALSATIXCameraFMSStateBase.BaseRelativeOffset);
                this._posSettingDataCache.ResetTimer();
            }

            if (null != this._fovSettingDataCache && null != this.CameraFMS &&

                null != this.CameraFMS.TheCamera && null != this.CameraFMS.TheCamera.CameraComponent)
            {
                this._fovSettingDataCache.SetOutStartValue(this.CameraFMS.TheCamera.CameraComponent.fieldOfView);
                this._fovSettingDataCache.ResetTimer();
            }
        }


        /// <summary>
        /// 无重力时，按X方向速率自动回正
        /// </summary>
        protected void AutoRewindXForForFlying()
        {
            // Moves the lateral offset toward zero at 0.5 units per second and snaps it to zero
            // once its absolute value is at most 0.001. For example, 1.0 with dt 0.02 becomes
            // 0.99.
            this.CameraFMS.xOffsetDisCache = Mathf.Abs(this.CameraFMS.xOffsetDisCache) > 0.001f ?
                this.CameraFMS.xOffsetDisCache + (this.CameraFMS.xOffsetDisCache > 0f ? -0.5f * this.DeltaTime : 0.5f * this.DeltaTime) : 0f;
        }

        /// <summary>
        /// Flight states start from the statics published on the last grounded frame rather than
        /// from the current axes.
        /// </summary>
        protected void SetBeforeEnteringFly()
        {
            this._forwardRefVector = GALSATIXCameraFMSStateBase.ForwardRefVector;
            this._rightRefVector = GALSATIXCameraFMSStateBase.RightRefVector;
            this._upRefVector = GALSATIXCameraFMSStateBase.UpRefVector;

            if (null != this.CameraFMS)
            {
                this.CameraFMS.RelativeOffsetLerpValueAxis = GALSATIXCameraConfigData.RelativeOffsetLerpAxisForFly;
                this._startRelativeOffset = this.CameraFMS.RelativeOffsetCache;
            }

            if (null != this._posSettingDataCache)
            {
                // The start value is zero because CalculateRelativePositionForFly adds the
                // interpolated value on top of _startRelativeOffset.
                this._posSettingDataCache.SetOutStartValue(Vector3.zero);
            }
        }


        protected void CalculateRelativePositionForFly()
        {
            // Without position data, a camera system or a camera, RelativeOffsetCache is not
            // written.
            if (null != this._posSettingDataCache && null != this.CameraFMS && null != this.CameraFMS.TheCamera)
            {
                if (this.CameraFMS.TheCamera.CameraViewStyle == eGALSATIXCameraViewStyle.VirtualStyle)
                {
                    if (this.CameraFMS.IsInBarrelRollState || this.CameraFMS.IsInFlatSpinState)
                    {
                        // The shared data is initialized once, from the offset captured at flight
                        // entry. It survives the step from FlyRisingState into the next state
                        // because DoBeforeLeaving keeps it only in that case.
                        if (null == GALSATIXCameraFMSStateBase.SharingVirtualPreviewCar_PosSettingDataCache)
                        {
                            GALSATIXCameraFMSStateBase.SharingVirtualPreviewCar_PosSettingDataCache = GALSATIXCameraConfigData.VirtualPreviewCar_PosSettingData;
                            GALSATIXCameraFMSStateBase.SharingVirtualPreviewCar_PosSettingDataCache.SetOutStartValue(this._startRelativeOffset);
                            GALSATIXCameraFMSStateBase.SharingVirtualPreviewCar_PosSettingDataCache.ResetTimer();
                        }
                        this.CameraFMS.RelativeOffsetCache = GALSATIXCameraFMSStateBase.SharingVirtualPreviewCar_PosSettingDataCache.LerpRelativePosByTime(this.DeltaTime, this.CameraFMS.TheCamera.CarSizeVector);
                    }
                    else
                    {
                        // In a virtual view without a roll or spin, the offset is held at its
                        // entry value.
                        this.CameraFMS.RelativeOffsetCache = this._startRelativeOffset;
                    }
                }
                else
                {
                    // Outside VirtualStyle, the interpolation runs from zero and is added to the
                    // entry offset.
                    this.CameraFMS.RelativeOffsetCache = this._startRelativeOffset + this._posSettingDataCache.LerpRelativePosByTime(this.DeltaTime);
                }
            }
        }

        protected void ResetToInitPosition()
        {
            if (null != CameraFMS && null != CameraFMS.TheCamera)
                CameraFMS.TheCamera.SetInitPosition();
        }

        protected void SetSwiftShadowEnable(bool isVisible)
        {
            // Does nothing when realtime shadows are off or there is no player car.
            if (!QualityManager.OpenRealtimeShadow())
                return;

            if (GameCarManager.PlayerCarItem == null)
                return;

            if (isVisible)
            {
                // This class is not a MonoBehaviour, so the delayed show runs as a coroutine on
                // SingletonManagers.Instance. Hiding happens at once.
                SingletonManagers.Instance.StartCoroutine(DelayRegister(0.2f));
                return;
            }
            else
            {
                GameCarManager.PlayerCarItem.SetSwiftShadowVisible(isVisible);
            }
        }

        private IEnumerator DelayRegister(float dt)
        {
            // The car is read again after the 0.2 s wait.
            yield return new WaitForSeconds(dt);
            GameCarManager.PlayerCarItem.SetSwiftShadowVisible(true);
        }

        #endregion


    }
}
