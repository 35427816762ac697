/*
 * Simulates the arcade driving of one race car on a Rigidbody whose Unity gravity stays off until
 * the car is wrecked. Each FixedUpdate reads the chassis velocity, updates the four suspension
 * wheels, and then moves the car by writing velocity and rotation directly. A drive-state machine,
 * changed only through SetDriveState, picks whether the car steers, accelerates, drifts, spins or
 * rolls. Steering and throttle arrive as normalized inputs, and speed caps come from
 * SetDeceleratedMaxSpeed and SetMaxSpeed as one limit per nitro level. Nitrogen is kept with a
 * running ledger of additions and subtractions that Update checks once per second. Collisions
 * decide wrecks and knockdowns, and state changes and events are reported to the CarControl, which
 * must be set before Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class CarPhysics : MonoBehaviour
{
    /// <summary>
    /// SpeedDec_B (0.8) and SpeedDec_K set the top-speed reduction in SetDeceleratedMaxSpeed.
    /// SpeedDec_B is also reused as a plain 0.8 factor: wreck damping, the IsDrifting threshold,
    /// the in-air decay of m_DriftAngular, the tilt test for barrel rolls and the forward RPM
    /// smoothing.
    /// </summary>
    public const float SpeedDec_B = 0.8f;
    public const float SpeedDec_K = 0.00042f;

    /// <summary>
    /// Set by SetDeceleratedMaxSpeed and rounded up to three decimals. SetMaxSpeed scales the nitro
    /// bonuses by it, and ShowSpeed divides it back out of m_Speed.
    /// </summary>
    public float SpeedDecPercentage = 1;
    /// <summary>
    /// Gears only shape the RPM, the acceleration falloff and the backfire effect. FixedUpdate
    /// splits m_MaxSpeed into this many equal speed bands.
    /// </summary>
    public int m_NumGears = 6;
    private float primalMaxSpeed = 0;
    private const float Nitro1 = 40f;
    private const float Nitro2 = 80f;
    private const float NitroSoaring = 50;
    private const float NitroDrifting = 60;
    private const float DefaultNitrogen = 100;
    private const float DefaultNitrogenMax = 200;
    private const float TimeReset = 2;
    private const float StartingRPM = 2000;
    public const float SteeringAngleMax = 40;
    /// <summary>
    /// Upper RPM target while reversing only; forward driving lerps between the fixed values 2000,
    /// 6000 and 8000 instead.
    /// </summary>
    public ObscuredFloat m_TopRPM = 6000;
    public ObscuredFloat m_SoundRPM = 4000;
    private ObscuredFloat m_EnginePitch = 0.5f;
    /// <summary>
    /// Copied into m_ShiftTime on each gear change. While that counts down, the RPM sinks toward
    /// StartingRPM and the body pitches by a fixed -0.2.
    /// </summary>
    public ObscuredFloat m_ShiftDuration = 0.2f;      // Time to Shift Now
    private ObscuredFloat m_ShiftTime = 0;
    private ObscuredFloat m_BackfireRatio = 0.5f;
    public ObscuredFloat m_RPM = StartingRPM;
    /// <summary>
    /// Brake strength, computed once in Start as m_Handling times the operating brake factor and
    /// multiplied by the throttle input while braking.
    /// </summary>
    private ObscuredFloat m_Deacc = 0;
    /// <summary>
    /// Fixed at 20% of m_MaxSpeed in Start. Reverse acceleration stops above it, and reverse RPM
    /// scales against it.
    /// </summary>
    private ObscuredFloat m_MaxSpeedReversing;
    /// <summary>
    /// Forward speed cap in the same ×3.6 units as m_Speed, before any nitro bonus. It is replaced
    /// by SetDeceleratedMaxSpeed.
    /// </summary>
    public ObscuredFloat m_MaxSpeed = 320;
    public ObscuredFloat m_Handling = 1.8f;
    /// <summary>
    /// Total nitro speed bonus. SetMaxSpeed gives levels 1 to 4 a share of 45%, 70%, 100% and 100%
    /// of it, each scaled by SpeedDecPercentage.
    /// </summary>
    public ObscuredFloat m_Nitro = 44;
    /// <summary>
    /// Each amount added to m_Nitrogen is booked into a randomly chosen one of these ten slots.
    /// Update sums all slots, subtracts maxSubNitroTotal and expects the result to equal m_Nitrogen
    /// within limitNitro.
    /// </summary>
    public ObscuredFloat[] maxAddNitroTotal = new ObscuredFloat[10];
    /// <summary>
    /// Running total of everything taken out of m_Nitrogen: the per-step burn in FixedUpdate and
    /// the downward refills in FillFullNitro.
    /// </summary>
    public ObscuredFloat maxSubNitroTotal;
    public ObscuredFloat m_Acceleration=5;
    private ObscuredFloat m_CurrentAcc=0;
    // 分别为各档的消耗值，注意 0档实际没有消耗，只作为数据对齐使用
    private ObscuredFloat[] m_NitroConsumptions = new ObscuredFloat[] { 0, 20, 30, 40 ,30};
    /// <summary>
    /// Both arrays are indexed by nitro state 0 to 4, the same index as the consumption table
    /// above. FixedUpdate only adds forward acceleration while m_Speed is below m_SpeedLimits for
    /// the current state. Entry 0 is the plain cap, and entries 1 to 4 add the m_boostSpeed bonus.
    /// </summary>
    private ObscuredFloat[] m_SpeedLimits = new ObscuredFloat[5];
    private ObscuredFloat[] m_boostSpeed = new ObscuredFloat[5];
    /// <summary>
    /// Changes to this value go through FillFullNitro, AppendNitro, SetDefaultNitrogen or the burn
    /// in FixedUpdate, so that the ledger keeps matching it.
    /// </summary>
    private ObscuredFloat m_Nitrogen = DefaultNitrogen;
    public ObscuredFloat NitrogenCurrent
    {
        get { return m_Nitrogen; }
    }
    private ObscuredFloat m_NitrogenMax = DefaultNitrogenMax;

    public ObscuredFloat NitrogenMax
    {
        get { return m_NitrogenMax; }
        set { m_NitrogenMax = value; }
    }
    /// <summary>
    /// Sets the tank to an absolute amount and books the difference: a drop goes to
    /// maxSubNitroTotal, a rise goes into a random add slot. Example: going from 120 to 200 books
    /// +80. No cap against NitrogenMax is applied here.
    /// </summary>
    public void FillFullNitro(float nitroTemp)
    {
        
        if (NitrogenCurrent > nitroTemp)
        {
            maxSubNitroTotal += ((float)NitrogenCurrent - nitroTemp);  
        }
        else
        {
            int randomIndex = Utils.Random(0, 9);
            maxAddNitroTotal[randomIndex] += (nitroTemp - (float)NitrogenCurrent);          
        }
        m_Nitrogen = nitroTemp;
    }
    public Rigidbody m_Chassis;
    private MeshCollider m_Box;

    public ObscuredFloat m_Speed = 0;
    public ObscuredFloat SpeedCurrent
    {
        get { return m_Speed; }
    }

    /// <summary>
    /// Example: with m_Speed 234.24 and SpeedDecPercentage 0.732, the shown speed is 320. A
    /// negative speed shows as 0.
    /// </summary>
    public float ShowSpeed
    {
        get { return Mathf.Max(0, m_Speed / SpeedDecPercentage); }
    }

    /// <summary>
    /// Current mode of the state machine; FixedUpdate switches on it separately for grounded and
    /// airborne steps.
    /// </summary>
    [SerializeField]
    private eDriveState m_DriveState = eDriveState.Locked;
    public eDriveState DriveState
    {
        get
        {
            return m_DriveState;
        }
    }
    /// <summary>
    /// Drift blend, from 0 to 1. It moves the rotation pivot from the rear axle toward the front
    /// axle and widens the steering range. It also turns the front wheel angle from full (0)
    /// through straight (0.5) to counter-steer (1). Drifting raises it toward 1, and Normal decays
    /// it toward 0.
    /// </summary>
    private ObscuredFloat m_DriftFactor = 0;
    /// <summary>
    /// Last drift yaw angle. Its sign picks the spin direction when Drifting turns into FlatSpin.
    /// </summary>
    private ObscuredFloat m_DriftAngular = 0;
    private ObscuredFloat m_DriftTimer = 0;
    /// <summary>
    /// m_RollVelocity is the spin or roll rate in radians per second, set on entering FlatSpin or
    /// BarrelRoll. m_Rotation accumulates the turned angle so that whole turns can be counted into
    /// m_RoundCount.
    /// </summary>
    private ObscuredFloat m_RollVelocity = 0;
    private ObscuredFloat m_Rotation = 0;

    /// <summary>
    /// 0 means off, 1 to 3 are nitro levels and 4 is perfect nitro. It is assigned only inside
    /// SetNitroState.
    /// </summary>
    private int m_NitroState = 0;

    private int m_RoundCount = 0;
    public int RoundCount
    {
        get { return m_RoundCount; }
    }

    private bool m_IsReversing = false;
    public bool IsReversing
    {
        get { return m_IsReversing; }
    }

    private bool m_IsBraking = false;
    public bool IsBraking
    {
        get { return m_IsBraking; }
    }

    /// <summary>
    /// Seconds of grounded, unlocked fixed steps since the last braking step; it resets to 0 on
    /// every braking step.
    /// </summary>
    private ObscuredFloat _noBrakingTime = 0;
    public ObscuredFloat NoBrakingTime
    {
        get
        {
            return _noBrakingTime;
        }

        set
        {
            _noBrakingTime = value;
        }
    }

    /// <summary>
    /// Smoothed acceleration that FixedUpdate adds along the ground plane each step. It is zeroed
    /// while locked or while crawling without throttle.
    /// </summary>
    ObscuredFloat m_AccLast = 0;

    /// <summary>
    /// Copy of the chassis velocity, taken each step while not wrecked and damped by 0.8 per step
    /// while wrecked. CollideCar reads it.
    /// </summary>
    public Vector3 _velocity = Vector3.zero;

    /// <summary>
    /// Axle centres in local space with x zeroed, so both lie on the car's centre line. They are
    /// lerped by m_DriftFactor to pick the point the car turns around.
    /// </summary>
    private Vector3 m_AxleFrontCS;
    private Vector3 m_AxleRearCS;
    /// <summary>
    /// Negative average of the wheel offsets from Start. Its y is added to the ride-height target
    /// when grounded.
    /// </summary>
    private Vector3 m_CenterOffset = Vector3.zero;

    private bool m_IsGrounded = false;
    public bool IsGrounded
    {
        get { return m_IsGrounded; }
    }

    private bool m_IsSkidding = false;
    public bool isSkidding
    {
        get { return m_IsSkidding; }
        set { m_IsSkidding = value; }
    }

    /// <summary>
    /// Set once per flight when the car starts descending, so that OnFlyDroppingStart fires only
    /// once until the next take-off clears it.
    /// </summary>
    private bool m_IsDown = false;

    private bool _backFireEffect = true;
    public bool BackFireEffect
    {
        get { return _backFireEffect; }
        set { _backFireEffect = value; }
    }

    private LayerMask _wallLayer;
    private Transform _anchorCenterTransform;

    //转弯系数 -1 < x < 1
    [SerializeField]
    private float m_SteeringValue = 0;
    /// <summary>
    /// Steering from the previous drifting step, used to detect the player unwinding the wheel. It
    /// is zeroed on entering and leaving Drifting.
    /// </summary>
    private ObscuredFloat _lastSteeringValue = 1;
    public float SteeringValue
    {
        get { return m_SteeringValue; }
        set
        {
            m_SteeringValue = Mathf.Clamp(value, -1, 1f);
        }
    }

    //加速 -1 < x < 1
    public float m_AccelerationValue = 0;
    /// <summary>
    /// Throttle input: positive drives forward, negative brakes or reverses. For AI cars,
    /// FixedUpdate overwrites it with -1, 0 or 1.
    /// </summary>
    public float AccelectionValue
    {
        get
        {
            return m_AccelerationValue;
        }

        set
        {
            m_AccelerationValue = value;
        }
    }


    GALSATIX.GALSATIXWayPointPath _wayPointPath;
    /// <summary>
    /// Seconds the car has been stuck below 10 with throttle held during a race; CheckUnMoving
    /// maintains it.
    /// </summary>
    float m_TimerUnmoving = 0;

    public float UnmovingTime
    {
        get { return m_TimerUnmoving; }
    }

    /// <summary>
    /// Which side the wall rays last reported: 0 none, 1 the right-hand ray hit nearer, 2 the
    /// left-hand ray hit nearer.
    /// </summary>
    int m_WallContacted = 0;
    public int m_CurrentGear = 0;
    GALSATIX.PRKAICarCharacter _carCharacter;

    //轮胎对象
    public garmelin.Suspension[] m_Wheels = new garmelin.Suspension[4];

    CarControl m_carControl;
    public void setCarControl(CarControl carControl)
    {
        m_carControl = carControl;
    }

    public CarControl getCarControl()
    {
        return m_carControl;
    }

    /// <summary>
    /// Returns null until setCarControl has been called.
    /// </summary>
    public Character GetCarCharacter()
    {
        if (m_carControl == null)
        {
            return null;
        }
        return m_carControl._ObjCharacterRef;
    }

    /// <summary>
    /// Setting true locks the car, which zeroes its velocity and throttle in SetDriveState; setting
    /// false switches to Normal.
    /// </summary>
    public bool IsLocked
    {
        get { return m_DriveState == eDriveState.Locked; }
        set { SetDriveState(value ? eDriveState.Locked : eDriveState.Normal); }
    }
    /// <summary>
    /// Requires the drift factor to pass 0.8, so a drift that has just started does not yet count,
    /// for example when CollisionProcess ends drifts on wall contact.
    /// </summary>
    public bool IsDrifting
    {
        get
        {
            return m_DriveState == eDriveState.Drifting && m_DriftFactor > SpeedDec_B;
        }
    }
    public bool IsWrecked
    {
        get { return m_DriveState == eDriveState.Wrecked; }
    }

    [SerializeField]
    private bool _isAI=false;
    private bool _IsNetCtrl = false;


    /// <summary>
    /// Unit travel direction. It falls back to the chassis forward when the car is stationary, and
    /// to zero when there is no chassis.
    /// </summary>
    public Vector3 VelocityVector
    {
        get
        {
            if (null == m_Chassis)
            {
                return Vector3.zero;
            }

            if (Mathf.Approximately(m_Chassis.velocity.sqrMagnitude, 0))
            {
                return m_Chassis.transform.forward;
            }

            return m_Chassis.velocity.normalized;
        }
    }

    /// <summary>
    /// Looks the path component up lazily and caches it; without one the car is never reported as
    /// wrong-way.
    /// </summary>
    public bool IsWrongWay
    {
        get
        {
            if (null == _wayPointPath)
            {
                _wayPointPath = GetComponent<GALSATIX.GALSATIXWayPointPath>();
            }

            if (null == _wayPointPath)
            {
                return false;
            }

            return _wayPointPath.IsWrongWay;
        }
    }

    /// <summary>
    /// While true, SetNitroState refuses any non-zero state, which makes the NitroState setter
    /// report OnUseFailed.
    /// </summary>
    protected ObscuredBool _boostIsLock = false;

    public ObscuredBool BoostIsLock
    {
        get
        {
            return _boostIsLock;
        }

        set
        {
            _boostIsLock = value;
        }
    }

    /// <summary>
    /// Checked only by the brake-and-steer drift entry in the Normal state; other calls to
    /// SetDriveState(Drifting) do not read it.
    /// </summary>
    protected ObscuredBool _driftingIsLock = false;
    public ObscuredBool DriftingIsLock
    {
        get
        {
            return _driftingIsLock;
        }
        set
        {
            _driftingIsLock = value;
        }
    }

    public ObscuredBool Predicting = false;
    /// <summary>
    /// Sets the tank directly and records the same amount in a random add slot of the ledger.
    /// </summary>
    public void SetDefaultNitrogen(float fvalue)
    {
        m_Nitrogen = fvalue;
        int randomIndex = Utils.Random(0, 9);
        maxAddNitroTotal[randomIndex] =fvalue; 
    }
    /// <summary>
    /// Example: an input of 2 gives 0.8 + 0.2 = 1.0. The result scales wheel lerp, sensor and touch
    /// steering.
    /// </summary>
    public void SetSensitivityValue(float fvalue)
    {
        m_fSensitivityValue = SpeedDec_B + fvalue * 0.1f;
    }
    private ObscuredFloat m_fSensitivityValue = 1;
    /// <summary>
    /// Overwritten in Start from the operating parameters; drifting can only start above this
    /// speed.
    /// </summary>
    private ObscuredFloat m_fDriftStartSpeed = 150;//开始漂移的速度 
    /// <summary>
    /// AI才有这个功能
    /// </summary>
    public bool IsAI
    {
        get
        {
            return _isAI;
        }

        set
        {
            _isAI = value;
        }
    }

    public bool IsNetCtrl
    {
        get
        {
            return _IsNetCtrl;
        }

        set
        {
            _IsNetCtrl = value;
        }
    }

    /// <summary>
    /// Moves the body, the car object, the extern trigger boxes and the wheels to the "unbreakable"
    /// or "cars" layer. CheckThrough never wrecks a car on the "unbreakable" layer. The setter does
    /// nothing before Start has found m_Box.
    /// </summary>
    public bool Unbreakable
    {
        set
        {
            int layerValue = LayerMask.NameToLayer(value ? "unbreakable" : "cars");
            if (m_Box == null)
                return;
            m_Box.gameObject.layer = layerValue;
            gameObject.layer = layerValue;
            // Uses the Unity object truth test, which is false before AddExternCollider has
            // created the object.
            if ((bool)ExternColliderGO)
            {
                ExternColliderGO.layer = layerValue;
                vp_Layer.Set(ExternColliderGO, layerValue, true);
            }

            for (int i = 0; i < 4; i++)
            {
                if (m_Wheels[i] != null)
                {
                    m_Wheels[i].SetLayer(layerValue);
                }

            }
        }
    }

    public garmelin.Suspension[] GetWheelsInfo()
    {
        return m_Wheels;
    }

    /// <summary>
    /// Adds to the tank and books the amount, then takes any overflow back out of the same slot.
    /// Example: at 190 of 200, appending 20 books +20, the tank reaches 210, then 10 is taken back
    /// from the slot and the tank is set to 200.
    /// </summary>
    public void AppendNitro(float value)
    {
        int randomIndex = Utils.Random(0, 9);
        maxAddNitroTotal[randomIndex] += value;
        m_Nitrogen += value;
        if (m_Nitrogen > m_NitrogenMax)
        {
            maxAddNitroTotal[randomIndex] -= ((float)m_Nitrogen - (float)m_NitrogenMax); 
            m_Nitrogen = m_NitrogenMax;
        }
        // Only player cars notify CarControl, so this path expects m_carControl to be set for
        // non-AI cars.
        if(!IsAI)
           m_carControl.AddN2OValueChange(value);
    }

    // 设置此次氮气消耗速度
    public void SetNitroConsumptions(float lv1, float lv2, float lv3)
    {
        // Perfect nitro (state 4) reuses the level-2 rate. Index 0 is never written, so state 0
        // burns nothing.
        m_NitroConsumptions[1] = lv1;
        m_NitroConsumptions[2] = lv2;
        m_NitroConsumptions[3] = lv3;
        m_NitroConsumptions[4] = lv2;
    }

    /// <summary>
    /// True for any non-zero state. Setting true requests level 1 through NitroState, so a failed
    /// request still reports OnUseFailed.
    /// </summary>
    public ObscuredBool IsNitroJet
    {
        get { return m_NitroState > 0; }
        set { NitroState = value ? 1 : 0; }
    }
    /// <summary>
    /// Routes every change through SetNitroState. A failed non-zero request calls OnUseFailed,
    /// while requesting 0 never does.
    /// </summary>
    public ObscuredInt NitroState
    {
        get { return m_NitroState; }
        set
        {
            if (!SetNitroState(value) && value != 0)
            {
                m_carControl.OnUseFailed();
            }
        }
    }

    public bool IsPerfNitro()
    {
        return m_NitroState == 4;
    }

    /// <summary>
    /// Returns whether nitro is active after the request. Repeating the current value changes
    /// nothing and fires no callbacks.
    /// </summary>
    bool SetNitroState(int value)
    {
        if (BoostIsLock && value != 0)
        {
            return false;
        }

        if (m_NitroState != value)
        {
            // Turning off always succeeds, even while BoostIsLock is set, because that lock only
            // refuses non-zero values.
            if (value == 0)
            {
                m_NitroState = value;
                m_carControl.OnUseN2OFinish();
            }
            else
            {
                // 如果喷气值不为0，并且状态是保持或飘移时，允许进入喷气状态
                if (NitrogenCurrent > 0 && (m_DriveState == eDriveState.Normal || m_DriveState == eDriveState.Drifting) || IsNetCtrl)
                {
                    // The condition groups as (nitrogen left and Normal or Drifting) or
                    // network-controlled, so a network car enters any nitro state regardless of
                    // tank or drive state.
                    m_NitroState = value;
                    // Entering nitro forces Normal, which ends a drift through SetDriveState's
                    // exit handling.
                    SetDriveState(eDriveState.Normal);
                    m_carControl.OnNitroStateSwitching(m_NitroState);

                    // Level 1 fires the normal start callbacks and state 4 fires the perfect-nitro
                    // callback; levels 2 and 3 only get the switching notices.
                    if (m_NitroState == 1)
                    {
                        m_carControl.OnUseN2O();
                        m_carControl.OnNitroStart(m_NitroState);
                    }
                    else if (m_NitroState == 4)        //完美喷气
                    {
                        m_carControl.OnPerfectNitroStart(m_NitroState);
                    }

                    m_carControl.OnNitroStateSwitching(m_NitroState);
                }
                else
                {
                    // A refused request leaves nitro off and still reports a finish, so listeners
                    // see a clean stop.
                    m_NitroState = 0;
                    m_carControl.OnUseN2OFinish();
                }
            }
        }
        return m_NitroState > 0;
    }

    /// <summary>
    /// Called from the Normal-state wall rays with 1 (right), 2 (left) or 0 (none). Repeats of the
    /// same side are ignored, so sparks start only on a change. Side 0 also reports the end of the
    /// wall hit.
    /// </summary>
    void OnWallContacted(int side)
    {
        if (side == m_WallContacted)
        {
            return;
        }
        m_WallContacted = side;
        m_carControl.OnStartHuoHua(side);
        if (side == 1 || side == 2)
        {
            return;
        }
        else
        {
            m_carControl.OnHitWallEnd();
        }
    }

    /// <summary>
    /// Clamps to ±0.7 and cubes the value, so the target never exceeds 0.343; for example 0.5 gives
    /// 0.125. It then moves the current steering toward that target by the wheel ratio times
    /// sensitivity on each call.
    /// </summary>
    public void SetSteeringByWheel(float value)
    {
        value = Mathf.Clamp(value, -0.7f, 0.7f);
        m_SteeringValue = Mathf.Lerp(m_SteeringValue,
                value * value * value,
                (op.cur_WheelSteeringRatio * m_fSensitivityValue));
    }

    /// <summary>
    /// Doubles the scaled input, clamps it to ±0.6 and squares it with the sign kept, so the target
    /// tops out at 0.36. For example, 0.2 becomes 0.4 and then 0.16. The current steering moves 20%
    /// of the way there per call.
    /// </summary>
    public void SetSteeringBySensor(float value)
    {
        value = value * op.cur_SensorValue * m_fSensitivityValue;

        float target = value * 2;
        target = Mathf.Clamp(target, -0.6f, 0.6f);
        float valueS = target * target;
        if (target < 0)
        {
            valueS = -valueS;
        }
        m_SteeringValue = Mathf.Lerp(m_SteeringValue, valueS, 0.2f);
    }

    private const float _minThreshold = 0.5f;
    private const float _addValue = 0.2f;
    /// <summary>
    /// value is a whole-number direction. Mathf.Lerp clamps its factor, so the first step yields
    /// value × (1 − TouchLerpValue). During the rotation-device guide the touch and sensitivity
    /// scaling is skipped. The target is squared with its sign kept and approached more slowly
    /// (0.07 instead of 0.13) while any wheel skids.
    /// </summary>
    public void SetSteeringByTouch(int value)
    {
        float lerpValue = Mathf.Lerp(value, 0, op.cur_TouchLerpValue);

        float target;
        if (GuideStatic._isWaitingRotationDevice)
        {
            target = lerpValue;
        }
        else
        {
            target = (lerpValue * op.cur_TouchValue) * m_fSensitivityValue;
        }
        float valueS = target * target;
        if (target < 0)
        {
            valueS = -valueS;
        }

        float lerp = m_IsSkidding ? 0.07f : 0.13f;
        m_SteeringValue = Mathf.Lerp(m_SteeringValue, valueS, lerp);
    }

    /// <summary>
    /// Example with maxSpeed 234.24, m_Nitro 44 and SpeedDecPercentage 0.732: the bonus is 32.208,
    /// giving limits 234.24, 248.73, 256.79, 266.45 and 266.45. Nothing changes while
    /// isStartLimitSpeed is set.
    /// </summary>
    public void SetMaxSpeed(float maxSpeed)
    {
        if (isStartLimitSpeed)
            return;

        m_boostSpeed[0] = 0;
        m_boostSpeed[1] = m_Nitro * 0.45f * SpeedDecPercentage;
        m_boostSpeed[2] = m_Nitro * 0.7f * SpeedDecPercentage;
        m_boostSpeed[3] = m_Nitro * SpeedDecPercentage;
        m_boostSpeed[4] = m_Nitro * SpeedDecPercentage;

        m_SpeedLimits[0] = maxSpeed;
        m_SpeedLimits[1] = maxSpeed + m_Nitro * 0.45f * SpeedDecPercentage;
        m_SpeedLimits[2] = maxSpeed + m_Nitro * 0.7f * SpeedDecPercentage;
        m_SpeedLimits[3] = maxSpeed + m_Nitro * SpeedDecPercentage;
        m_SpeedLimits[4] = maxSpeed + m_Nitro * SpeedDecPercentage;
        LimitedMaxSpeed = m_SpeedLimits[4];
    }

    /// <summary>
    /// 汽车实际上限速会因为速度的增加而衰减
    /// 此方法用手机基础最大限速衰现减值
    /// </summary>
    /// <param name="primalMaxSpeed"></param>
    public void SetDeceleratedMaxSpeed(float primalMaxSpeed)
    {
        // Example: primal 320 with m_Nitro 44 gives 0.8 − 0.00042 × 164 = 0.73112. This rounds up
        // to 0.732, so m_MaxSpeed becomes 234.24. The factor shrinks as primal speed plus nitro
        // grows past 200.
        this.primalMaxSpeed = primalMaxSpeed;
        float dec = SpeedDec_B - SpeedDec_K * (primalMaxSpeed + m_Nitro - DefaultNitrogenMax);

        SpeedDecPercentage = Mathf.CeilToInt(dec * 1000) / 1000.0f;

        // The clamp keeps the cap at 0 once primal plus nitro exceeds about 2105, where the factor
        // turns negative.
        m_MaxSpeed = Mathf.Max(0, primalMaxSpeed * SpeedDecPercentage);
    }


    public ObscuredFloat LimitedMaxSpeed = 0;
    Vector3 _simpleMeshHalfSize = Vector3.zero;
    void Start()
    {
        // Start expects setCarControl to have been called, because later steps use getCarControl()
        // and SetDriveState without a null check.
        inControl = ControlManager.GetControl<InGamingControl>();
        _roadLayerMask = 1 << LayerMask.NameToLayer("wall");
        _carCharacter = GetComponent<GALSATIX.PRKAICarCharacter>();
        m_Chassis = GetComponent<Rigidbody>();
        if (m_Chassis != null)
        {
            // Gravity is applied by hand in FixedUpdate, scaled by the operating gravity factor.
            // Only the Wrecked state turns Rigidbody gravity back on.
            m_Chassis.useGravity = false;
        }
        pvpControl = ControlManager.GetControl<PVPManagerControl>();
        inControl = ControlManager.GetControl<InGamingControl>();
        op = inControl._OperatingParameter;
        // The body collider gets zero friction and bounce, so contacts do not slow or bounce the
        // car; speed is handled by FixedUpdate alone.
        m_Box = GetComponentInChildren<MeshCollider>();
        m_Box.material.dynamicFriction = 0;
        m_Box.material.staticFriction = 0;
        m_Box.material.bounciness = 0;
        m_Box.transform.localPosition.Scale(new Vector3(0, 1, 0));

        // Tolerance for the nitro ledger check in Update.
        limitNitro = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.NitroException); 

        // These derived values use the m_MaxSpeed and m_Handling present at Start; a later
        // SetDeceleratedMaxSpeed does not update them.
        m_Deacc = m_Handling * op.cur_BrakeFractor;
        m_MaxSpeedReversing = m_MaxSpeed * 0.2f;

        m_fDriftStartSpeed = op.cur_DriftStartSpeed;

        // The order is front-right, front-left, back-right, back-left. The code relies on indices
        // 0 and 1 being the steered front wheels, and 2 and 3 being the rear wheels.
        string[] paths = new string[]{
            "CarWheelGroup/F_R",
            "CarWheelGroup/F_L",
            "CarWheelGroup/B_R",
            "CarWheelGroup/B_L"
        };
        for (int i = 0; i < 4; ++i)
        {
            m_Wheels[i] = new garmelin.Suspension();
            m_Wheels[i].transform = transform.Find(paths[i]);
            m_CenterOffset += m_Wheels[i].transform.position - transform.position;
        }
        // Summing the four offsets and multiplying by −0.25 gives the negative mean, which points
        // from the wheel centre back to the car origin.
        m_CenterOffset *= -0.25f;
        m_AxleFrontCS = m_Wheels[0].transform.localPosition;
        m_AxleFrontCS.x = 0;
        m_AxleRearCS = m_Wheels[2].transform.localPosition;
        m_AxleRearCS.x = 0;

        // Builds the speed limits from the current cap, then starts Locked, which zeroes velocity
        // until the race unlocks the car.
        SetMaxSpeed(m_MaxSpeed);
        SetDriveState(eDriveState.Locked);

        // The wheel radius is taken as half of each rendered wheel's bounding-box height, using
        // the same front-right to back-left order as the paths.
        Dictionary<eGameCarPartSubType, Vector3> wheelsBoundingBoxSizes = getCarControl().GetRenderCar().GetCarWheelsSize();
        m_Wheels[0].wheelRadius = wheelsBoundingBoxSizes[eGameCarPartSubType.F_RWheel].y * 0.5f;
        m_Wheels[1].wheelRadius = wheelsBoundingBoxSizes[eGameCarPartSubType.F_LWheel].y * 0.5f;
        m_Wheels[2].wheelRadius = wheelsBoundingBoxSizes[eGameCarPartSubType.B_RWheel].y * 0.5f;
        m_Wheels[3].wheelRadius = wheelsBoundingBoxSizes[eGameCarPartSubType.B_LWheel].y * 0.5f;

        m_Wheels[0].InitSimpleBoxCollider(wheelsBoundingBoxSizes[eGameCarPartSubType.F_RWheel]);
        m_Wheels[1].InitSimpleBoxCollider(wheelsBoundingBoxSizes[eGameCarPartSubType.F_LWheel]);
        m_Wheels[2].InitSimpleBoxCollider(wheelsBoundingBoxSizes[eGameCarPartSubType.B_RWheel]);
        m_Wheels[3].InitSimpleBoxCollider(wheelsBoundingBoxSizes[eGameCarPartSubType.B_LWheel]);

        Unbreakable = false;
        if (m_Chassis != null)
        {
            m_Chassis.velocity = Vector3.zero;
        }

        _wallLayer = 1 << LayerMask.NameToLayer("wall");

        _simpleMeshHalfSize = getCarControl().GetRenderCar().mcCar.CarBodyHalfSize;

        _anchorCenterTransform = getCarControl().GetRenderCar().mcCar.CarCenterTransform;

        MeshCollider simpleCollider = getCarControl().GetRenderCar().mcCar.SimpleModeMeshCollider;
        if (null != simpleCollider)
        {
            // The simple-mode collider gets its own material with 0.5 friction, unlike the
            // frictionless main body.
            PhysicMaterial simpleMat = new PhysicMaterial();
            simpleMat.dynamicFriction = 0.5f;
            simpleMat.staticFriction = 0.5f;
            simpleMat.bounciness = 0f;
            simpleMat.frictionCombine = PhysicMaterialCombine.Average;
            simpleMat.bounceCombine = PhysicMaterialCombine.Average;
            simpleCollider.material = simpleMat;
        }


        //----傻逼的pvp策划需求特加,请原谅----

        if (IsNetCtrl)
        {
            // Network-controlled cars keep collision detection on.
            m_Chassis.detectCollisions = true;
        }
        if (_wayPointPath == null)
        {
            _wayPointPath = GetComponent<GALSATIX.GALSATIXWayPointPath>();
        }
        // Adds a CarPhysicsLimit component only if the object does not have one already.
        Utils.AddComponentIfNotExist<CarPhysicsLimit>(gameObject);


        IsPVPMode = pvpControl.IsPVPMode;
        // CarBodyHalfSize is doubled to pass the full body size.
        AddExternCollider(2 * _simpleMeshHalfSize);

        // Only player cars get the CarPhysicsEffect helper.
        if (!IsAI)
        {
            CarPhyEffect = new CarPhysicsEffect();
            CarPhyEffect.Init(this);
        }
    }
    /// <summary>
    /// 增加额外的碰撞盒子
    /// </summary>
    /// <param name="sz">车身的大小sharedmesh.bounds.size</param>
    void AddExternCollider(Vector3 sz)
    {

        //碰撞盒大小的偏移量
        float colliderFoff = 0.4f;
        // Builds an "ExternCollider" child holding five trigger boxes with SideCheck. Thin strips
        // run along the left and right sides, two strips span the front and back, and a small cube
        // sits above the roof. The side strips are raised to half the body height plus 0.3.
        float colliderBoff = 0.5f;
        float colliderUoff = 0.35f;
        //跟随物体
        Vector3 halfsz = sz / 2.0f;
        float YPower = halfsz.y + 0.3f;
        float LeftPower = halfsz.x - colliderFoff;
        float ReightPower = halfsz.z - colliderBoff;
        float upPower = sz.y + colliderUoff;


        //额外增加模型大小的碰撞盒
        float Xs = 0.2f;
        float Ys = 0.2f;
        float Zs = 0.1f;
        ExternColliderGO = Utils.AddEmptyGameObject(transform, "ExternCollider");
        ExternColliderGO.layer = LayerMask.NameToLayer("cars");
        //止端
        GameObject tmpObj = Utils.AddEmptyGameObject(ExternColliderGO.transform, "Left_S_Col");
        // Example for a 2 × 1.2 × 4.4 body: the left strip sits at (1, 0.9, 0), sized 0.1 × 0.2 ×
        // 4.4, and the top cube sits at height 1.55.
        AddBoxItem(tmpObj, new Vector3(halfsz.x, YPower, 0), new Vector3(Zs, Ys, sz.z));

        tmpObj = Utils.AddEmptyGameObject(ExternColliderGO.transform, "Right_S_Col");
        AddBoxItem(tmpObj, new Vector3(-halfsz.x, YPower, 0), new Vector3(Zs, Ys, sz.z));

        tmpObj = Utils.AddEmptyGameObject(ExternColliderGO.transform, "Front_S_Col");
        AddBoxItem(tmpObj, new Vector3(0, YPower, halfsz.z), new Vector3(sz.x, Ys, Zs));

        tmpObj = Utils.AddEmptyGameObject(ExternColliderGO.transform, "Back_S_Col");
        AddBoxItem(tmpObj, new Vector3(0, YPower, -halfsz.z), new Vector3(sz.x, Ys, Zs));

        tmpObj = Utils.AddEmptyGameObject(ExternColliderGO.transform, "Up_S_Col");
        AddBoxItem(tmpObj, new Vector3(0, upPower, 0), new Vector3(Ys, Ys, Ys));
    }
    /// <summary>
    /// 做额外的碰撞盒胶囊体
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="pos"></param>
    /// <param name="radium"></param>
    /// <param name="height"></param>
    /// <param name="dir"></param>
    void AddCapsuleItem(GameObject obj, Vector3 pos, float radium, float height, int dir)
    {
        // Adds a capsule collider on the "cars" layer at the given local position, with local
        // rotation zeroed.
        obj.layer = LayerMask.NameToLayer("cars");
        CapsuleCollider col = obj.AddComponent<CapsuleCollider>();    
        col.transform.localPosition = pos;
        col.transform.localEulerAngles = Vector3.zero;
        col.radius = radium;
        col.height = height;
        col.direction = dir;
    }/// <summary>
    /// 做额外的碰撞盒
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="pos"></param>
    /// <param name="size"></param>
    void AddBoxItem(GameObject obj, Vector3 pos, Vector3 size)
    {
        // The box is a trigger, so it only reports overlaps to SideCheck and never pushes other
        // bodies.
        obj.layer = LayerMask.NameToLayer("cars");
        //增加碰撞 
        obj.AddComponent<SideCheck>();
        BoxCollider col = obj.AddComponent<BoxCollider>();
        col.isTrigger = true;
        col.transform.localPosition = pos;
        col.transform.localEulerAngles = Vector3.zero;
        col.size = size;
    }
    
    /// <summary>
    /// 检测组队赛辅助车的车相关得碰撞.
    /// </summary>
    /// <param name="other">自身的另一个物体</param>
    private void CheckPVPUtilityCarCollision(Collision other)
    {
        // In PVP mode, an object tagged "UtilityCar" without CarPhysics is run through CollideCar;
        // other contacts are ignored here.
        CarPhysics cp = other.gameObject.GetComponent<CarPhysics>();//目标车辆

        //无车辆cp信息碰撞物体，碰撞物体在 UtilityCar标签中是客户端自己创建的辅助车，直接删除
        if (null == cp && other.gameObject.CompareTag("UtilityCar"))
        {
            CollideCar(other.transform);
        }
    }
    
    /// <summary>
    /// Moves the position forward by one frame of the given velocity; near-zero speeds (squared
    /// magnitude ≤ 0.001) return the current position.
    /// </summary>
    public Vector3 GetPredictedPos(Vector3 vecPredictedSpeed)
    {
        if (vecPredictedSpeed.sqrMagnitude <= 0.001f)
        {
            return transform.position;
        }
        // 方案2 :计算下秒移动的目标距离
        Vector3 vecNewPosition = transform.position + vecPredictedSpeed * Time.deltaTime;
        return vecNewPosition;
    }

    public CarMovingSync.CarDynamicStatus m_DynamicStatus;
    public CarMovingSync.CarControlStatus m_ControlStatus;
    public bool bUpdateCarControlStatus = false;
    GameObject GOCube = null;
    private GameObject ExternColliderGO;
    /// <summary>
    /// surfboom的情况下使用--同步几乎没有机会
    /// </summary>
    public void UpdateSyncData()
    {
        // Nothing happens until the character has finished initialising and a dynamic-status
        // message has arrived (receiveMsgTime above 0).
        if (GetCarCharacter() == null || !GetCarCharacter().initFinish || m_DynamicStatus.receiveMsgTime <= 0) //还没有收到实体同步信息
        {
            return;
        }
        DstPos = m_DynamicStatus.m_vPos;
        // 本地的waypointPath没有同步，
        fCurrCarSpeed = m_DynamicStatus.m_vLinearVelocity.magnitude;
        if (m_DynamicStatus.needPredicte && pvpControl != null && !pvpControl.bIsAI)
        {
            pvpControl.eWifiNet = EWIFINetStatus.Status3;
        }
        else
        {
            pvpControl.eWifiNet = EWIFINetStatus.Status1;
        }
        // Gaps over 2 units are closed by teleporting. Smaller gaps set a velocity that covers the
        // gap in one smoothed frame and copy the received rotation and angular velocity.
        float Dist = Vector3.Distance(DstPos,transform.position);
        if (Dist > 2.0f)
        {
            CAppLogPrint.DebugFormat("!!!!! Big Error !!!!!  Dist{0},{1}", DstPos, transform.position);
            transform.position = DstPos;
        }
        else
        {
                 DstDir =(DstPos - transform.position) / Time.smoothDeltaTime;
            m_Chassis.velocity = DstDir;
            m_Chassis.angularVelocity = m_DynamicStatus.m_vAngularVelocity;
            transform.rotation =  m_DynamicStatus.m_qRot;
        }
        // Uses the same front-wheel angle formula as FixedUpdate, driven by the received steering
        // value.
        float newSteering = m_ControlStatus.m_fSteer * SteeringAngleMax
                                   * (m_DriftFactor * -2 + 1);
        m_Wheels[0].steerAngle = newSteering;
        m_Wheels[1].steerAngle = newSteering;
        for (int i = 0; i < 4; ++i)
        {
            m_Wheels[i].UpdateSelf(m_Chassis, this);
        }
        m_Speed = fCurrCarSpeed * 3.6f;
        fCurrCarSpeed = fCurrCarSpeed / 3.6f;
        NetCarvLinearVelocity =  m_DynamicStatus.m_vLinearVelocity;
    }
    public bool bUsePickFloor = true;
    InGamingControl inControl;
    PVPManagerControl pvpControl;
    CarOperatingParameter op;
    public bool isStartLimitSpeed;
    float limitNitro;
    float timeCount;
    bool bInitialPrePos;
    public float _projRoadLaneIndex;

    /// <summary>
    /// Runs only for the local player's own car, and only if the speed check has not already fired.
    /// </summary>
    void Update()
    {
        // In debug builds only, the Y key clears the subtraction total.
        if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Y))
        {
            maxSubNitroTotal = 0;
        }

        if (inControl.speedHackDetected)
        {
            return;
        }

        if (m_carControl != null && m_carControl._ObjCharacterRef.IsObserver())
        {
            return;
        }

        if (GetCarCharacter() == null)
        {
            return;
        }
        if (!GetCarCharacter().IsMyself())
        {
            return;
        }

        // Runs the ledger check once per second; subtracting 1 keeps the leftover time, so the
        // checks do not drift.
        timeCount += Time.deltaTime;
        if (timeCount < 1.0f)
        {
            return;
        }
        timeCount -= 1.0f;
        //氮气修改检查
        float totalAddNitro = 0;
        foreach (var item in maxAddNitroTotal)
        {
            totalAddNitro += item;
        }
        CAppLogPrint.ErrorFormat(" add " + totalAddNitro + " sub " + maxSubNitroTotal + "  " + (totalAddNitro - maxSubNitroTotal) +" =  "+ m_Nitrogen);
        // If the books differ from the tank by more than limitNitro, OnSpeedHackDetected is
        // reported, which makes Update return early from then on.
        if (System.Math.Abs(totalAddNitro - maxSubNitroTotal - m_Nitrogen) > limitNitro)
        {
            inControl.OnSpeedHackDetected();
            return;
        }                   
    }

    List<int> listHitId = new List<int>();
    public bool IsPVPMode = false;
    float fDeltaHandleMsgTime = 0;
    Vector3 DstDir = Vector3.zero;
    Vector3 NetCarvLinearVelocity = Vector3.zero;
    Vector3 DstPos = Vector3.zero;
    float fCurrCarSpeed = 0;
    int _sendMovePacketIndex = 0;
    float fLastDeltaTime = 0;
    /// <summary>
    /// Observers return at once. Network cars only apply synced data through CarControl. Wrecked
    /// cars coast. Grounded and airborne steps run separate state logic, followed by wall checks,
    /// gravity or ride-height control, and the nitro burn.
    /// </summary>
    void FixedUpdate()
    {
        if (inControl.bGamePause)
        {
            return;
        }
        
        if (m_carControl != null && m_carControl._ObjCharacterRef.IsObserver())
            return;
        if (IsNetCtrl)
        {
            if (m_carControl != null)
            {
                m_carControl.UpdateSyncData();
            }
            return;
        }
        if (Time.deltaTime == 0)
        {
            CAppLogPrint.ErrorFormat("每帧的时间为0" );
        }
        UpdateContinousNitro();

        if (_checkSteeringAction != null)
        {
            _checkSteeringAction();
        }

        // Every third fixed step sends a position-correction message through CarControl.
        _sendMovePacketIndex++;
        if (_sendMovePacketIndex == 3)
        {
            m_carControl.Simulate_SendRevisePosMsg();
            _sendMovePacketIndex = 0;
        }

        // The skid flag is rebuilt from the wheels each step.
        m_IsSkidding = false;

        if (IsWrecked)
        {
            // Wrecked cars only decay their stored speed and RPM; the Rigidbody, with gravity now
            // on, moves them.
            m_Speed *= SpeedDec_B;
            _velocity *= SpeedDec_B;
            m_RPM = Mathf.Lerp(m_RPM, StartingRPM, 0.01f);
        }
        else
        {
            _velocity = m_Chassis.velocity;
            float absSpeed = m_Chassis.velocity.magnitude;
            // The speed in units per second is multiplied by 3.6 to match the units of m_MaxSpeed
            // and the limits.
            m_Speed = absSpeed * 3.6f;
            // Example: steering 0.5 gives 20° at drift factor 0, 0° at 0.5 and −20° at 1.
            float newSteering = m_SteeringValue * SteeringAngleMax * (m_DriftFactor * -2 + 1);
            m_Wheels[0].steerAngle = newSteering;
            m_Wheels[1].steerAngle = newSteering;

            bool isGrounded = false;
            Vector3 normal = Vector3.zero;

            // 车身着地点的平均值
            Vector3 vSuspensionPoint = Vector3.zero;
            // A car counts as grounded if any wheel's UpdateSelf reports contact; the contact
            // normals of grounded wheels are summed into the ground normal.
            for (int i = 0; i < 4; ++i)
            {
                if (m_Wheels[i].UpdateSelf(m_Chassis, this))
                {
                    isGrounded = true;
                    normal += m_Wheels[i].rayCastHit.normal;
                }
                vSuspensionPoint += m_Wheels[i].ConnectionPoint;
                if (m_Wheels[i].isSkidding)
                {
                    m_IsSkidding = true;
                }
            }
            // Acts only on changes. Take-off stops nitro and allows one drop notice; landing
            // reports the end of the flight.
            if (m_IsGrounded != isGrounded)
            {
                m_IsGrounded = isGrounded;
                if (m_IsGrounded)
                {
                    m_carControl.OnRiseSkyFinish();
                    m_carControl.OnFlyDroppingToFloor(this.transform.position);

                }
                else
                {
                    m_carControl.OnRiseSkyBegin();
                    m_carControl.OnFlyStart(this.transform.position);
                    StopNitro();
                    m_IsDown = false;
                }
            }
            Vector3 chassisUp = transform.up;
            Vector3 chassisForward = transform.forward;
            Vector3 chassisRight = transform.right;

            // absSpeed becomes negative when the car moves against its facing, which reverses the
            // turn direction and drives the reverse logic.
            if (Vector3.Dot(m_Chassis.velocity, chassisForward) < 0)
            {
                absSpeed *= -1;
            }

            if (m_IsGrounded)
            {
                // 偏转角度
                Quaternion quaternion;
                if (IsLocked)
                {
                    // A locked car gets no rotation and no acceleration this step.
                    m_AccLast = (float)0;
                    quaternion = Quaternion.identity;
                }
                else
                {
                    if (IsAI)
                    {
                        // An AI that may not move gets no rotation and zero throttle.
                        if (false == _carCharacter.CanMove)
                        {
                            quaternion = Quaternion.identity; ;
                            m_AccelerationValue = 0;
                        }
                        else
                        {
                            Vector2 velocity;
                            if (absSpeed > 0)
                            {
                                // The velocity is rotated 90° to (z, −x), so the arccosine of its
                                // dot product with the target direction, minus 90°, gives a signed
                                // heading error. A target straight ahead gives 0.
                                velocity = new Vector2(m_Chassis.velocity.z, -m_Chassis.velocity.x);
                            }
                            else
                            {
                                velocity = new Vector2(chassisForward.z, -chassisForward.x);
                            }
                            Vector3 targetVelocity = _carCharacter.Acceleration;
                            Vector2 targetDir = new Vector2(targetVelocity.x, targetVelocity.z);
                            float angderDirect = 57.29578f * Mathf.Acos(Vector2.Dot(velocity.normalized, targetDir.normalized)) - 90f;
                            // The new value is weighted only 10% against 90% of the old one, and
                            // the error is scaled so that ±40° means full lock.
                            m_SteeringValue = Mathf.Lerp(Mathf.Clamp(angderDirect / SteeringAngleMax * -1.0f, -1.0f, 1.0f), m_SteeringValue, 0.9f);
                            // Catches a NaN, for example from Acos receiving a dot product just
                            // outside ±1.
                            if (float.IsNaN(m_SteeringValue))
                                m_SteeringValue = 0;
                            // AI cars steering beyond ±0.9 start drifting; the drift lock is not
                            // checked here.
                            if (m_SteeringValue > 0.9f || m_SteeringValue < -0.9f)
                            {
                                SetDriveState(eDriveState.Drifting);
                            }

                            Vector3 dirTarget = new Vector3(targetVelocity.x, 0f, targetVelocity.z);
                            Vector3 dirThis;
                            if (m_DriveState == eDriveState.Normal)
                            {
                                dirThis = new Vector3(chassisForward.x, 0.0f, chassisForward.z);
                            }
                            else
                            {
                                dirThis = new Vector3(m_Chassis.velocity.x, 0.0f, m_Chassis.velocity.z);
                            }
                            // In Normal the AI turns from its facing, otherwise from its travel
                            // direction, toward the target direction, flattened to the horizontal
                            // plane.
                            quaternion = Quaternion.FromToRotation(dirThis.normalized, dirTarget.normalized);
                            m_AccelerationValue = Vector3.Dot(targetVelocity, chassisForward) < 0f ? -1 : 1;
                        }
                    }
                    else
                    {
                        // The steering effect falls from full toward SteeringMinRatio as speed
                        // nears handling × max speed, a limit that drifting raises. Mathf.Lerp
                        // clamps, so speeds above that limit stay at the minimum.
                        float steeringRatio = m_SteeringValue * Mathf.Lerp(1, op.cur_SteeringMinRatio, m_Speed /
                            (m_Handling * m_MaxSpeed * (1 + m_DriftFactor * op.cur_SteeringRatioDrifting)));

                       
                        // The turn rate in degrees per second reaches full strength at 10 m/s. It
                        // flips sign in reverse so that the car turns like a real one.
                        float topAngular = steeringRatio * op.cur_SteeringAngularVelocity
                                               * Mathf.Clamp(absSpeed * 0.1f, -1, 1);

                        quaternion = Quaternion.AngleAxis(topAngular * Time.deltaTime, chassisUp);

                    }

                    // Reversing starts only when the car already rolls backward and the throttle
                    // is negative.
                    if (absSpeed < 0)
                    {
                        if (!m_IsReversing && m_AccelerationValue < 0)
                        {
                            m_IsReversing = true;
                            m_carControl.OnStartReversing();
                        }
                    }
                    else
                    {
                        // Reversing ends only once forward speed exceeds 10 with positive
                        // throttle, which avoids flickering near standstill.
                        if (m_IsReversing && m_AccelerationValue > 0 && m_Speed > 10)
                        {
                            m_IsReversing = false;
                            m_carControl.OnStartForwardFromReversing();
                        }
                    }

                    // Braking means throttle against the current direction: positive while
                    // reversing, negative while going forward.
                    m_IsBraking = m_IsReversing ? m_AccelerationValue > 0.0f : m_AccelerationValue < 0.0f;

                    if (m_IsBraking)
                    {
                        _noBrakingTime = 0;

                        if (BrakingAction != null)
                        {
                            BrakingAction();
                        }
                    }
                    else
                    {
                        _noBrakingTime += Time.fixedDeltaTime;
                    }

                    if (!IsAI)
                    {
                        // p is the pivot relative to the chassis. Shifting the body by −(rotated p
                        // − p) keeps that point fixed, so a normal car turns around its rear axle
                        // and a drifting car around a point moving toward the front.
                        Vector3 p = Vector3.Lerp(m_AxleRearCS, m_AxleFrontCS, m_DriftFactor);
                        p = transform.TransformVector(p); //把本地方向转换成空间方向
                        Vector3 delta = quaternion * p;
                        m_Chassis.MovePosition(m_Chassis.position - (delta - p));
                    }

                    // Example: a cap of 234.24 gives bands of 39.04, so a speed of 100 selects
                    // gear 2. Any speed above the cap selects the top gear (5).
                    float gearLimit = m_MaxSpeed / m_NumGears;
                    if (m_ShiftTime <= 0 && !m_IsReversing)
                    {
                        int toGear = (m_Speed > m_MaxSpeed) ? m_NumGears - 1 : (int)(m_Speed / gearLimit);
                        if (m_CurrentGear != toGear)
                        {
                            m_CurrentGear = toGear;
                            m_ShiftTime = m_ShiftDuration;
                            // A backfire plays on a gear change only without nitro, with chance
                            // m_BackfireRatio.
                            if (_backFireEffect && m_NitroState == 0 && Random.value < m_BackfireRatio && m_carControl != null && m_carControl._effectManager != null)
                            {
                                m_carControl._effectManager.PlayBackFire();
                            }
                        }
                    }
                    if (m_ShiftTime > 0)
                    {
                        m_ShiftTime -= Time.deltaTime;
                        m_RPM = Mathf.Lerp(m_RPM, StartingRPM, 0.02f);
                    }
                    else if (m_IsReversing)
                    {
                        //倒车情况下匀速
                        float rt = Mathf.Lerp(3000, m_TopRPM, m_Speed / m_MaxSpeedReversing);
                        m_RPM = Mathf.Lerp(m_RPM, rt, 0.01f);
                    }
                    else
                    {
                        // Example for speed 100 in gear 2: ratio 0.5615, base RPM ≈3333, target
                        // ≈5954. The RPM then moves 80% of the way toward it each step.
                        float ratio = (m_Speed / gearLimit - m_CurrentGear);
                        float targetRPM = Mathf.Lerp( Mathf.Lerp(StartingRPM, 6000, m_CurrentGear / (float)m_NumGears), 8000, ratio);
                        m_RPM = Mathf.Lerp(m_RPM, targetRPM, SpeedDec_B);
                    }

                    // With no throttle below 20, the car counts as braking and sheds speed: it
                    // stops outright below 5, otherwise it keeps 90% of its speed per step.
                    if (m_AccelerationValue == 0 && m_Speed < 20)
                    {
                        m_IsBraking = true;
                        m_AccLast = 0;
                        if (m_Speed < 5)
                        {
                            m_Chassis.velocity = Vector3.zero;
                        }
                        else
                        {
                            m_Chassis.velocity *= 0.9f;
                        }
                    }
                    else
                    {
                        // 油加速度
                        float speedHorizontal = 0f;
                        if (m_IsBraking)
                        {
                            // Braking applies m_Deacc times the throttle, which opposes the
                            // motion, and cancels any nitro.
                            speedHorizontal = m_Deacc * m_AccelerationValue / 3.6f;
                            StopNitro();
                        }
                        else
                        {
                            if (m_IsReversing)
                            {
                                if (m_Speed < m_MaxSpeedReversing)
                                {
                                    // The reverse push is 100 / m_Acceleration times the throttle,
                                    // applied only below the reverse cap.
                                    speedHorizontal = DefaultNitrogen / m_Acceleration * m_AccelerationValue;
                                }
                            }
                            else if (m_Speed < m_SpeedLimits[m_NitroState])
                            {
                                // The factor is 1 up to gear 1 and falls by 1/6 per gear, floored
                                // at 0. AccelerationDamping sets how much of that falloff applies:
                                // 0 ignores gears, 1 applies them fully.
                                float accf = Mathf.Clamp(
                                    1 - (m_CurrentGear - 1) / (float)m_NumGears,
                                    0,
                                    1) * op.cur_AccelerationDamping + (1 - op.cur_AccelerationDamping);
                                
                                // Example: with m_Acceleration 5, gear 3 and damping 1, the factor
                                // is 4/6, giving 20 × 0.667 × performance.
                                m_CurrentAcc = DefaultNitrogen / m_Acceleration * accf * op.cur_AccelerationPerformance;
                                speedHorizontal = m_CurrentAcc * m_AccelerationValue;
                                // Levels 1 and 2 multiply the push by 1.4 and 1.7; levels 3 and 4
                                // double it.
                                switch (m_NitroState)
                                {
                                    case 0:
                                        break;
                                    case 1:
                                        speedHorizontal *= 1.4f;
                                        break;
                                    case 2:
                                        speedHorizontal *= 1.7f;
                                        break;
                                    default:
                                        speedHorizontal *= 2.0f;
                                        break;
                                }
                            }
                        }
                        // The value is moved 20% of the way toward the new push each step, so
                        // throttle changes ramp in instead of jumping.
                        m_AccLast = Mathf.Lerp(m_AccLast, speedHorizontal * 1.5f / 3.6f, 0.2f);
                    }
                }

                // 漂移处理
                switch (m_DriveState)
                {
                    // Grounded state handling. Locked does nothing; Soaring and BarrelRoll fall
                    // back to Normal on landing.
                    case eDriveState.Locked:
                        break;
                    case eDriveState.Normal:
                        {
                            // In Normal the drift factor keeps 80% of its value per step, decaying
                            // toward 0.
                            m_DriftFactor = Mathf.Lerp(m_DriftFactor, 0, 0.2f);
                            // A drift starts when braking above the drift start speed while going
                            // forward with enough steering, unless drifting is locked.
                            if (_driftingIsLock == false && m_IsBraking && m_Speed > m_fDriftStartSpeed && !m_IsReversing && Mathf.Abs(m_SteeringValue) > op.cur_StartDriftAngle)
                            {
                                SetDriveState(eDriveState.Drifting);
                            }

                            //----------------------wall checking ---------------------
                            bool doAddTorque = true;
                            // Only player cars cast the two wall rays; AI cars always apply their
                            // rotation.
                            if (false == IsAI)
                            {
                                LayerMask wallLayer = 1 << LayerMask.NameToLayer("wall");
                                Vector3 cSize = m_Box.sharedMesh.bounds.size;
                                // The rays start at the nose: centre of mass plus half the mesh
                                // length, in world space.
                                Vector3 bCenter = m_Chassis.centerOfMass + new Vector3(0, 0, cSize.z * 0.5f);
                                bCenter = transform.TransformPoint(bCenter);
                                float rayDist = cSize.x * 1.4f * 0.5f;

                                // The two rays point 4 units forward, angled right and left by 0.7
                                // × body width. Both use the length of that angled vector as their
                                // range.
                                Vector3 forward = chassisForward * 4;
                                Vector3 dir = forward + chassisRight * rayDist;
                                Vector3 idir = forward - chassisRight * rayDist;
                                rayDist = dir.magnitude;
                                RaycastHit hit, ihit;

                                Physics.Raycast(bCenter, dir, out hit, rayDist, wallLayer);
                                Physics.Raycast(bCenter, idir, out ihit, rayDist, wallLayer);

                                // Misses and non-Wall hits are given distance 100
                                // (DefaultNitrogen), so they always compare as the farther side.
                                // Two misses compare equal and report no contact.
                                if (null == hit.collider || !hit.collider.CompareTag("Wall"))
                                {
                                    hit.distance = DefaultNitrogen;
                                }
                                if (null == ihit.collider || !ihit.collider.CompareTag("Wall"))
                                {
                                    ihit.distance = DefaultNitrogen;
                                }
                                // The right ray hit nearer: turning further right is blocked, and
                                // the car is pushed left. The push is the negative of (range − hit
                                // distance) × speed × 0.5.
                                if (hit.distance < ihit.distance)
                                {
                                    if (m_SteeringValue > 0.0f)
                                    {
                                        doAddTorque = false;
                                    }
                                    float sidePush = (hit.distance - rayDist) * m_Speed * 0.5f;
                                    m_Chassis.AddForceAtPosition(chassisRight * sidePush, bCenter, ForceMode.Acceleration);
                                    OnWallContacted(1);
                                }
                                else if (hit.distance > ihit.distance)
                                {
                                    // The left ray hit nearer: turning further left is blocked,
                                    // and the car is pushed right with a gentler 0.2 factor.
                                    if (m_SteeringValue < 0.0f)
                                    {
                                        doAddTorque = false;
                                    }
                                    float sidePush = (rayDist - ihit.distance) * m_Speed * 0.2f;
                                    m_Chassis.AddForceAtPosition(chassisRight * sidePush, bCenter, ForceMode.Acceleration);
                                    OnWallContacted(2);
                                }
                                else
                                {
                                    OnWallContacted(0);
                                }
                            }
                            if (doAddTorque)
                            {
                                // The rotated forward is re-read so that the velocity alignment
                                // below uses the new heading.
                                SafeSetRotation(quaternion * m_Chassis.rotation);
                                chassisForward = transform.forward;
                            }

                            Vector3 fwdVelocity;
                            if (absSpeed > 0)
                            {
                                fwdVelocity = m_Chassis.velocity.normalized;
                                // The travel direction is pulled 20% toward the facing, and the
                                // velocity is then projected onto it. This drops most sideways
                                // slip, which is what makes Normal driving grip.
                                fwdVelocity = Vector3.Lerp(fwdVelocity, chassisForward, 0.2f).normalized;
                            }
                            else
                            {
                                fwdVelocity = chassisForward;
                            }

                            m_Chassis.velocity = Vector3.Dot(m_Chassis.velocity, fwdVelocity) * fwdVelocity;
                            m_Chassis.angularVelocity *= 0.3f;  //移动方向转动或推动力+ 转向时角速度平滑处理

                            PassPlatform();

                            break;
                        }
                    case eDriveState.Drifting:
                        {
                            // The drift ends below DriftEndSpeed, or as soon as the car stops
                            // moving forward.
                            if (m_Speed < op.cur_DriftEndSpeed || absSpeed <= 0)
                            {
                                SetDriveState(eDriveState.Normal);
                            }
                            else
                            {
                                // With the nose pitched up more than 0.2 while a front wheel
                                // touches a jump platform, the drift turns into a flat spin.
                                if (chassisForward.y > 0.2f)
                                {
                                    if (m_Wheels[0].IsContactJumping || m_Wheels[1].IsContactJumping)
                                    {
                                        SetDriveState(eDriveState.FlatSpin);
                                    }
                                }

                                // Holding the steering under DriftSteeringMin for longer than
                                // DriftSteeringMinTime ends the drift; any stronger steering
                                // resets the timer.
                                if (Mathf.Abs(m_SteeringValue) < op.cur_DriftSteeringMin)
                                {
                                    m_DriftTimer += Time.deltaTime;
                                    if (m_DriftTimer > op.cur_DriftSteeringMinTime)
                                    {
                                        SetDriveState(eDriveState.Normal);
                                    }
                                }
                                else
                                {
                                    m_DriftTimer = 0;
                                }
                                // If the steering magnitude is shrinking compared with the last
                                // step, the drift factor decays at ResetFromDriftingCoef;
                                // otherwise it grows 10% of the way toward 1.
                                bool revSteering = Mathf.Abs(m_SteeringValue) - Mathf.Abs(_lastSteeringValue) < 0;
                                if (false == revSteering)
                                {
                                    m_DriftFactor = Mathf.Lerp(m_DriftFactor, 1, 0.1f);
                                }
                                else
                                {
                                    //激活漂移转向后漂移力降低方法
                                    m_DriftFactor = Mathf.Lerp(m_DriftFactor, 0, op.cur_ResetFromDriftingCoef);
                                }
                                _lastSteeringValue = m_SteeringValue;

                                // easeSteering gives small inputs a strong response: 0.5 becomes
                                // 0.875. The result is scaled by the drift factor and
                                // DriftAngular.
                                m_DriftAngular = easeSteering(m_SteeringValue) * m_DriftFactor * op.cur_DriftAngular;
                                Quaternion dirDrifting = Quaternion.AngleAxis(m_DriftAngular, chassisUp);
                                // The new facing is the travel direction rotated by the drift
                                // angle, then blended from the current facing by
                                // DriftRotationFactor.
                                Vector3 newForward = dirDrifting * VelocityVector;
                                newForward = Vector3.Lerp(chassisForward, newForward, op.cur_DriftRotationFactor);
                                newForward.Normalize();
                                // The vertical part of the velocity is halved in local space, and
                                // the velocity is turned by this step's steering rotation.
                                Vector3 locVelocity = transform.InverseTransformDirection(m_Chassis.velocity);
                                locVelocity.y *= 0.5f;
                                m_Chassis.velocity = quaternion * transform.TransformDirection(locVelocity);
                                SafeSetRotation(Quaternion.FromToRotation(chassisForward, newForward) * m_Chassis.rotation);
                                m_Chassis.angularVelocity *= 0.3f;
                                break;
                            }

                            break;
                        }
                    // Soaring has no grounded handling of its own; touching down simply returns to
                    // Normal.
                    case eDriveState.Soaring:
                        SetDriveState(eDriveState.Normal);
                        break;
                    // A grounded flat spin checks each step whether the car has come round to face
                    // its travel direction.
                    case eDriveState.FlatSpin:
                        Vector3 nFwdLocalVelocity = transform.InverseTransformDirection(m_Chassis.velocity);
                        //转向的时候有个修正
                        if (false == m_Wheels[0].IsContactJumping &&
                            false == m_Wheels[1].IsContactJumping &&
                            false == m_Wheels[2].IsContactJumping &&
                            false == m_Wheels[3].IsContactJumping)
                        {
                            // Recovery is tested only when no wheel is on a jump platform and the
                            // horizontal velocity points roughly ahead.
                            Vector3 horizontalFwd = transform.TransformDirection(new Vector3(nFwdLocalVelocity.x, 0, nFwdLocalVelocity.z));
                            horizontalFwd.Normalize();
                            if (Vector3.Dot(horizontalFwd, chassisForward) > 0)
                            {
                                float proj = Vector3.Dot(horizontalFwd, transform.right);
                                // 方向和水平加速方向一致
                                if ((proj < 0 && m_RollVelocity < 0) || (proj > 0 && m_RollVelocity > 0))
                                {
                                    // When the sideways share of the velocity drops below
                                    // FlatspinProj while the spin still turns toward it, the spin
                                    // finishes. More than half a turn counts as one extra round.
                                    if (Mathf.Abs(proj) < op.cur_FlatspinProj)
                                    {
                                        m_carControl.OnFlatSpin(GALSATIX.eActionProgress.Finish);
                                        SetDriveState(eDriveState.Normal);
                                        if (m_Rotation > Mathf.PI)
                                        {
                                            m_Rotation -= Mathf.PI;
                                            m_RoundCount++;
                                            m_carControl.OnHorizontalRoll();
                                        }
                                    }
                                    // Until the spin finishes, the facing is pulled 10% toward the
                                    // travel direction and angular velocity is cleared.
                                    Vector3 newForward = Vector3.Lerp(chassisForward, horizontalFwd, 0.1f);
                                    newForward.Normalize();
                                    SafeSetRotation(Quaternion.FromToRotation(chassisForward, newForward) * m_Chassis.rotation);
                                    m_Chassis.angularVelocity = Vector3.zero;
                                    break;
                                }
                            }
                        }
                        // While still spinning, the car keeps only 10% of its angular velocity. It
                        // yaws at twice m_RollVelocity, converted from radians to degrees, with
                        // its vertical velocity halved.
                        m_Chassis.angularVelocity *= 0.1f;
                        SafeSetRotation(Quaternion.AngleAxis(m_RollVelocity * 2f * 57.29578f * Time.deltaTime, Vector3.up) * m_Chassis.rotation);
                        nFwdLocalVelocity.y *= 0.5f;
                        m_Chassis.velocity = quaternion * transform.TransformDirection(nFwdLocalVelocity);

                        FlatSpin();

                        break;
                    case eDriveState.BarrelRoll:
                        SetDriveState(eDriveState.Normal);
                        break;
                }

                // Steering drags the car: the speed keeps (1 − |steering| × DeaccSteeringRatio)
                // per step. Wall contact trims a further 0.5%.
                float lerpFactor = (1 - Mathf.Abs(m_SteeringValue) * op.cur_DeaccSteeringRatio);

                if (m_WallContacted > 0)
                {
                    lerpFactor *= 0.995f;
                }

                m_Chassis.velocity *= lerpFactor;

                // The push direction lies in the ground plane, along the travel direction (or the
                // facing when moving backward), so throttle climbs and descends slopes.
                normal.Normalize();
                // 海拔增减（给人上坡的感觉）
                Vector3 nSideVelocity = Vector3.Cross(normal, absSpeed > 0 ? m_Chassis.velocity.normalized : chassisForward);
                Vector3 nLocAccDirection = Vector3.Cross(nSideVelocity.normalized, normal).normalized;
                m_Chassis.velocity += m_AccLast * Time.deltaTime * nLocAccDirection;

                // 车身倾斜处理，因为bodyroll挂了，所以只能这样，上下坡时左右倾斜
                float mesX = Mathf.Clamp(m_SteeringValue, -0.3f, 0.3f) * Mathf.Min(m_Speed * 0.1f, op.cur_LandscapsInclination);
                // Body lean: roll follows steering and speed up to LandscapsInclination, and pitch
                // follows acceleration within ±VerticalInclination. While shifting, pitch is fixed
                // at −0.2.
                float mesZ = m_ShiftTime > 0 ? -0.2f : Mathf.Clamp(m_AccLast * 0.1f, -op.cur_VerticalInclination, op.cur_VerticalInclination);
                for (int i = 0; i < 4; i++)
                {
                    m_Wheels[i].SetHeight(mesX, mesZ);
                }
            }
            else
            {
                // First descent after take-off fires OnFlyDroppingStart once.
                if (false == m_IsDown)
                {
                    if (m_Chassis.velocity.y < 0)
                    {
                        m_IsDown = true;
                        m_carControl.OnFlyDroppingStart(this.transform.position);
                    }
                }

                //ai修正
                Quaternion newQuator;
                if (IsAI)
                {
                    // In the air, AI cars turn their horizontal velocity toward the target
                    // direction.
                    Vector3 velocity = new Vector3(_carCharacter.Acceleration.x, 0f, _carCharacter.Acceleration.z);
                    newQuator = Quaternion.FromToRotation(new Vector3(m_Chassis.velocity.x, 0.0f, m_Chassis.velocity.z).normalized, velocity.normalized);
                }
                else
                {
                    // In the air, the player yaws slowly: the steering value times 0.25, in
                    // radians per second, converted to degrees.
                    newQuator = Quaternion.AngleAxis(m_SteeringValue * Time.deltaTime * 57.29578f * 0.25f, Vector3.up);
                }

                // The drift angle keeps 80% per airborne step.
                m_DriftAngular *= SpeedDec_B;

                switch (m_DriveState)
                {
                    case eDriveState.Normal:
                        {
                            // A Normal car leaving the ground starts a barrel roll only if tilted
                            // (up.y below 0.8) and still rising. Otherwise it soars.
                            if (chassisUp.y < SpeedDec_B)
                            {
                                if (m_Chassis.velocity.y > 0.05f)
                                {               //飞行高度在平面时启动翻滚
                                    SetDriveState(eDriveState.BarrelRoll);
                                    break;
                                }
                                else
                                {
                                    SetDriveState(eDriveState.Soaring);
                                    break;
                                }
                            }
                            else
                            {
                                SetDriveState(eDriveState.Soaring);
                                break;
                            }
                        }
                    case eDriveState.Drifting:
                        {
                            // A drift that leaves the ground while rising above 0.1 becomes a flat
                            // spin, otherwise it soars.
                            if (m_Chassis.velocity.y > 0.1f) //飞起高度因漂移轮胎翘起
                            {
                                SetDriveState(eDriveState.FlatSpin);
                            }
                            else
                            {
                                SetDriveState(eDriveState.Soaring);
                            }
                            break;
                        }
                    case eDriveState.Soaring:
                        {
                            // Soaring rights the car 5% per step toward world up and halves its
                            // angular velocity.
                            Vector3 newUp = Vector3.Lerp(chassisUp, Vector3.up, 0.05f);
                            newUp.Normalize();
                            SafeSetRotation(newQuator * Quaternion.FromToRotation(chassisUp, newUp) * m_Chassis.rotation);
                            m_Chassis.angularVelocity = Vector3.Lerp(m_Chassis.angularVelocity, Vector3.zero, 0.5f);

                            break;
                        }
                    case eDriveState.FlatSpin:
                        {
                            // An airborne flat spin rights the car slightly more slowly (4%) and
                            // steers its angular velocity toward a yaw at m_RollVelocity.
                            Vector3 newUp = Vector3.Lerp(chassisUp, Vector3.up, 0.04f);
                            newUp.Normalize();
                            
                            SafeSetRotation(newQuator * Quaternion.FromToRotation(chassisUp, newUp) * m_Chassis.rotation);

                            //稳住漂移转动情况下推地体的飞离，方向乱掉的情况
                            m_Chassis.angularVelocity = Vector3.Lerp(m_Chassis.angularVelocity, new Vector3(0, m_RollVelocity, 0), 0.3f);

                            FlatSpin();

                            break;
                        }
                    case eDriveState.BarrelRoll:
                        {
                            //器械翻滚总控
                            SafeSetRotation(newQuator * m_Chassis.rotation);

                            //转回有翻滚力旋转，翻滚力减小停止转动
                            Vector3 destAngular = m_Chassis.rotation * new Vector3(0, 0, m_RollVelocity);
                            //将转弯力直接施加到角速度，减小因无翻滚力无法出去的问题
                            
                            m_Chassis.angularVelocity = Vector3.Lerp(m_Chassis.angularVelocity, destAngular, 0.3f);

                            // Whole turns of 2π are counted as barrel rolls.
                            m_Rotation += Mathf.Abs(m_RollVelocity) * Time.deltaTime;
                            if (m_Rotation > Mathf.PI * 2f)
                            {
                                m_Rotation -= Mathf.PI * 2f;
                                m_RoundCount++;
                                m_carControl.OnBarrelRoll();
                            }

                            Vector3 rollRight = transform.right;

                            // The roll ends into Soaring only when falling, upright, with the
                            // leading side dipping in the roll direction, and with ground tagged
                            // "Ground" within 40 units below.
                            if (m_Chassis.velocity.y < 0)
                            {
                                if (transform.up.y > 0)
                                {
                                    if ((m_RollVelocity > 0 && rollRight.y < 0) || (m_RollVelocity < 0 && rollRight.y > 0))
                                    {
                                        Vector3 gravityDirection = -Vector3.up;

                                        RaycastHit hit;
                                        LayerMask wallLayer = 1 << LayerMask.NameToLayer("wall");
                                        if (Physics.Raycast(m_Chassis.worldCenterOfMass, gravityDirection, out hit, 40f, wallLayer) && hit.collider.CompareTag("Ground"))
                                        {
                                            SetDriveState(eDriveState.Soaring);
                                        }
                                    }
                                }
                            }

                            break;
                        }
                }

                // The airborne yaw applies to the velocity too, so the car's path turns with it,
                // and the RPM slowly falls back to idle.
                m_Chassis.velocity = newQuator * m_Chassis.velocity;
                m_RPM = Mathf.Lerp(m_RPM, StartingRPM, 0.01f);
            }
            // Tunnel check; it runs whether the car is grounded or airborne.
            CheckThrough();

            if (m_IsGrounded)
            {
                // Upright cars, and fast cars even when tilted, are glued to the ground. Otherwise
                // plain scaled gravity applies.
                if (chassisUp.y > 0f || m_Speed > 100f)
                {
                    // Front minus rear contact points gives the length axis, right minus left
                    // gives the side axis, and their cross product gives the ground-fitted up.
                    Vector3 sAxle = m_Wheels[0].ConnectionPoint - m_Wheels[2].ConnectionPoint +
                                    m_Wheels[1].ConnectionPoint - m_Wheels[3].ConnectionPoint;
                    Vector3 sAxleNor = sAxle.normalized;
                    Vector3 sSide = m_Wheels[0].ConnectionPoint - m_Wheels[1].ConnectionPoint +
                                            m_Wheels[2].ConnectionPoint - m_Wheels[3].ConnectionPoint;
                    Vector3 sSideNor = sSide.normalized;
                    Vector3 sUp = Vector3.Cross(sAxleNor, sSideNor);

                    Quaternion q = Quaternion.identity;
                    // LookRotation is skipped for zero vectors, for example when contact points
                    // coincide, to avoid an invalid rotation.
                    if (sUp != Vector3.zero && sAxleNor != Vector3.zero)
                    {
                        q = Quaternion.LookRotation(sAxleNor, sUp);
                    }
                    SafeSetRotation(Quaternion.Lerp(m_Chassis.rotation, q, 0.25f));

                    // 保持离地距离
                    Vector3 cPos = vSuspensionPoint * 0.25f - m_Chassis.position;
                    // A spring toward the target ride height. Example: a 0.1 height error at a
                    // 0.02 step asks for 5 units per second. The upward velocity already present
                    // is subtracted, and 30% of the rest is applied.
                    cPos = Vector3.ClampMagnitude(cPos, 2f);
                    Vector3 cUp = m_Chassis.rotation * Vector3.up;
                    float dHeight = Vector3.Dot(cPos, cUp) + m_CenterOffset.y;
                    m_Chassis.angularVelocity = Vector3.zero;
                    float vUp = (dHeight / Time.deltaTime - Vector3.Dot(m_Chassis.velocity, cUp)) * 0.3f;
                    m_Chassis.velocity += cUp * vUp;

                    //调整下坡与坡度角度相同方向
                    if (DriveState == eDriveState.Locked)
                    {
                        // While locked, the velocity is reduced to its part along the car's own
                        // down axis, so the car only settles onto the road.
                        m_Chassis.velocity = Vector3.Project(m_Chassis.velocity, transform.TransformDirection(Vector3.down));
                    }
                }
                else
                {
                    m_Chassis.velocity += Physics.gravity * Time.deltaTime * op.cur_GravityFractor;
                }
            }
            else
            {
                // 给人地心引力的感觉
                m_Chassis.velocity += Physics.gravity * Time.deltaTime * op.cur_GravityFractor;
            }
        }

        // 处理喷气消耗
        if (NitroState > 0)
        {

            // Burn per step is the level's rate times the step time times BoostBurnScale. Example:
            // 20 per second at 0.02 s is 0.4. A scale of 0 keeps the tank from draining.
            float nitrogenValue = m_NitroConsumptions[NitroState] * Time.deltaTime * BoostBurnScale;
            m_Nitrogen -= nitrogenValue;

            maxSubNitroTotal += nitrogenValue;

            if (m_Nitrogen <= 0)
            {
                // Adding back the negative remainder keeps the ledger equal to what actually left
                // the tank, before nitro stops.
                maxSubNitroTotal += (float)m_Nitrogen;
                m_Nitrogen = 0;
                StopNitro();
            }
        }

        QuickBrakeForAI();

        CheckUnMoving();

        if (_needCheckingRotation)
        {
            UpdateCheckRotationDevice();
        }

        if (_pauseLowSpeed)
        {
            LimitSpeedForGuide();
        }

        if (m_carControl != null)
        {
            m_carControl.UpdateDrData();
        }
    }

    /// <summary>
    /// Shared turn counter for flat spins: each full 2π of accumulated spin adds a round and fires
    /// OnHorizontalRoll.
    /// </summary>
    void FlatSpin()
    {
        m_Rotation += Mathf.Abs(m_RollVelocity) * Time.deltaTime;
        if (m_Rotation > Mathf.PI * 2f)
        {
            m_Rotation -= Mathf.PI * 2f;
            m_RoundCount++;
            m_carControl.OnHorizontalRoll();
        }
    }

    /// <summary>
    /// Puts the car back on the path at half top speed in Normal state. Does nothing without a
    /// GALSATIXWayPointPath.
    /// </summary>
    public void Reset()
    {
        m_Chassis.useGravity = false;
        if (null == _wayPointPath)
        {
            _wayPointPath = GetComponent<GALSATIX.GALSATIXWayPointPath>();
        }

        if (null == _wayPointPath)
        {
            return;
        }
        _wayPointPath.ResetRacer(transform);
        if (m_carControl != null)
        {
            m_carControl.ResumeFromQuickReset();
        }
        // Example: a cap of 234.24 gives 234.24 × 0.5 / 3.6 ≈ 32.5 units per second along the
        // car's forward axis.
        m_Chassis.velocity = transform.forward * m_MaxSpeed * 0.5f / 3.6f;
        m_Chassis.angularVelocity = Vector3.zero;
        m_carControl.ShowRecoverTime(true);
        SetDriveState(eDriveState.Normal);
        Unbreakable = false;

        foreach (var wheel in m_Wheels)
        {
            if (wheel == null)
            {
                continue;
            }

            wheel.transform.localRotation = Quaternion.identity;
        }
    }

    public void Finish()
    {
        if (!IsAI)
        {
            // AI cars keep their nitro state when the race finishes.
            StopNitro();
        }
    }

    /// <summary>
    /// Catches walls the car has passed into: above speed 25, a 5-unit ray is cast along the travel
    /// direction from 2 units behind the centre of mass.
    /// </summary>
    void CheckThrough()
    {
        // 冲过障碍物
        if (m_Speed > 25)
        {

            RaycastHit hit;
            LayerMask wallLayer = 1 << LayerMask.NameToLayer("wall");
            Vector3 velocity = VelocityVector;
            Vector3 p0 = m_Chassis.worldCenterOfMass - velocity * 2f;
            if (Physics.Raycast(p0, velocity, out hit, 5f, wallLayer))
            {
                // Speed into the surface, positive when moving against its normal.
                float intoWallSpeed = -Vector3.Dot(hit.normal, m_Chassis.velocity);

                if (hit.collider.CompareTag("Wall"))
                {
                    // A wall hit pushes the car back along its travel direction and cancels the
                    // velocity going into the wall. A ground hit halves the vertical speed.
                    m_Chassis.position -= velocity * (5f - hit.distance);
                    m_Chassis.velocity += hit.normal * intoWallSpeed;
                }
                else if (hit.collider.CompareTag("Ground"))
                {
                    m_Chassis.velocity = new Vector3(m_Chassis.velocity.x,
                                                                    m_Chassis.velocity.y * 0.5f,
                                                                    m_Chassis.velocity.z);
                }

                // The impact measure is the speed times the square of the cosine of the impact
                // angle. Example: 30 units per second at 60° from the normal gives 7.5, which is
                // compared with CrashVelocityToWall / 3.6.
                if (transform.gameObject.layer != LayerMask.NameToLayer("unbreakable")
                    && (intoWallSpeed * -Vector3.Dot(hit.normal, velocity)) > op.cur_CrashVelocityToWall / 3.6f)
                {
                    if (IsPVPMode)
                    {
                        // 自己在targetcar->wall的碰撞检查中判断为撞墙速度过快，发送CC_CarStates停车命令,触发撞墙特效  
                        CPackets.CC_CarStates carStates = new CPackets.CC_CarStates();       //--add player
                        // In PVP the crash is sent to the server as car state 1, and the car
                        // resets instead of wrecking.
                        carStates.playerId = m_carControl._ObjCharacterRef._ulID;//取出CarCharacter的对应PlayerID
                        carStates.nCarStates = 1;//1表示撞墙
                        ClientNetManager.Instance.SendPacket(carStates);                      //发送CC_CarStates
                    Reset();//--强制重置
                    }
                    else
                    {
                        Wreck(this, hit.point);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enters Wrecked, reports who wrecked whom through CarControl, then resets the wrecked car's
    /// wheel angles.
    /// </summary>
    void Wreck(CarPhysics destroyedCar, Vector3 contact, CarPhysics destroyingCar = null)
    {
        SetDriveState(eDriveState.Wrecked);
        //调用CarCommon弹出EndingRace结果界面
        m_carControl.OnDestroyed(destroyedCar, contact, destroyingCar);
        if (null != destroyedCar)
        {
            destroyedCar.ResetWheelsRotation();
        }
    }

    void StopNitro()
    {
        // Goes through the NitroState setter, so listeners get the finish callbacks; a request for
        // 0 never triggers OnUseFailed.
        NitroState = 0;
    }

    /// <summary>
    /// I was hit by other
    /// </summary>
    /// <param name="other"></param>
    /// <param name="contact"></param>
    /// <returns></returns>
    bool OnCrash(CarPhysics other, Vector3 contact)
    {
        // Returns true when this crash decided a knockdown or this car's wreck. Wrecked cars are
        // ignored, and no decision returns false.
        if (!other.IsWrecked)
        {
            //? 假如两辆车都在地面上碰
            if (IsGrounded && other.IsGrounded||pvpControl.IsPVPMode)
            {
                // With both cars grounded, or in any PVP crash, perfect nitro knocks down a car
                // ahead. Otherwise only a faster car hitting from behind can win.
                Vector3 velocity = VelocityVector;
                //里程碑第一版允许全程无敌
                if (!IsAI && NitroState > other.NitroState && NitroState == 4 || pvpControl.IsPVPMode&& NitroState==4)
                {
                    // 我在前方
                    if (Vector3.Dot(velocity, other.transform.position - transform.position) > 0)
                    {
                        OnKnockdown(other, contact);
                        return true;
                    }
                }
                // 后撞
                if (Vector3.Dot(velocity, other.transform.position - transform.position) > 0 &&
                    SpeedCurrent > other.SpeedCurrent)
                {
                    Vector3 loserVelocity;
                    if (pvpControl.IsPVPMode)
                    {
                        loserVelocity =other.NetCarvLinearVelocity;
                    }
                    else
                    {
                         loserVelocity =other.m_Chassis.velocity;
                    }
                    // Example: at speed 200, the other car moves 150 along this car's heading.
                    // With CrashVelocity 30, 180 < 200, so the other car is knocked down.
                    float relativeSpeed = Vector3.Dot(velocity, loserVelocity) * 3.6f;
                if (relativeSpeed + op.cur_CrashVelocity < SpeedCurrent )//恒和碰撞只计算自已的伤害
                    {
                        CAppLogPrint.InfoFormat("Crash Info: my speed: " + SpeedCurrent.ToString()
                                                + " loser's speed: " + other.SpeedCurrent.ToString()
                                                + " relative speed: " + relativeSpeed.ToString());
                        OnKnockdown(other, contact);
                        return true;
                    }
                }
            }
            else
            {
                // 比较高度
                if (transform.position.y > other.transform.position.y)
                {
                    // In an air crash the higher car knocks the other down, and the lower car
                    // wrecks itself.
                    OnKnockdown(other, contact);
                    Debug.Log("Crash In the Air");
                    return true;
                }
                Wreck(this, contact);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Hits a non-CarPhysics rigidbody such as traffic. The closing speed is measured along the
    /// line between the centres, times 3.6. The outcome is posted as an
    /// EventType_UtilityCarCollision event, and the method returns whether the closing speed
    /// exceeds CrashVelocityToWall.
    /// </summary>
    public bool CollideCar(Transform otherTrans)
    {
        Rigidbody rigi = otherTrans.GetComponent<Rigidbody>();
        if (null != rigi)
        {
            Vector3 otherVelocity = rigi.velocity;

            Vector3 colliderDir = otherTrans.position - m_Chassis.position;
            float relativeSpeed = 0;
            // When the centres nearly coincide, magnitudes are used instead: a difference when
            // heading the same way, a sum when heading opposite.
            if (colliderDir.sqrMagnitude < 0.01)
            {
                float dot = Vector3.Dot(otherVelocity, m_Chassis.velocity);
                relativeSpeed = dot > 0 ? _velocity.magnitude - otherVelocity.magnitude : _velocity.magnitude + otherVelocity.magnitude;
            }
            else
            {
                colliderDir.Normalize();
                relativeSpeed = Vector3.Dot(_velocity, colliderDir) - Vector3.Dot(otherVelocity, colliderDir);
            }
            relativeSpeed *= 3.6f;

            GALSATIX.GALSATIXUtilityCarCollisionParam param = new GALSATIX.GALSATIXUtilityCarCollisionParam();
            if (relativeSpeed > op.cur_CrashVelocityCivilian)
            {
                param.IsDestroyed = true;
            }
            else
            {
                param.IsDestroyed = false;
            }

            GALSATIX.GALSATIXUtilityCarCharacter trafficCar = otherTrans.GetComponent<GALSATIX.GALSATIXUtilityCarCharacter>();
            // Perfect nitro paralyses the traffic car; otherwise each object counts once until
            // listHitId is cleared in OnCollisionExit.
            if (NitroState == 4)        // 完美喷气的时候
            {
                if (trafficCar != null)
                {
                    m_carControl.OnTrafficParalysis(trafficCar.IndexId);
                }

                GALSATIX.GALSATIXLogs.ErrorFormat("{0} 民用车撞毁", otherTrans.name);
            }
            else if (!listHitId.Contains(otherTrans.GetInstanceID()))
            {
                listHitId.Add(otherTrans.GetInstanceID());
                m_carControl.OnTrafficControl();
                GALSATIX.GALSATIXLogs.ErrorFormat("{0} 民用车轻微碰撞撞毁", otherTrans.name);
            }
            param.DestroyingTransform = transform;
            param.UtilityCarTransform = otherTrans;
            EventManager.PostEvent(eEventDefine.EventType_UtilityCarCollision, param);

            return relativeSpeed > op.cur_CrashVelocityToWall;
        }
        return false;
    }

    void CollisionProcess(Collision collisionInfo)
    {
        // Contact with a Wall-tagged collider ends a full drift; other car contacts go to OnCrash
        // or CollideCar.
        if (collisionInfo.collider.gameObject.CompareTag("Wall"))
        {
            if (IsDrifting)
            {
                SetDriveState(eDriveState.Normal);
            }
        }

        // 碰撞其他车
        if (collisionInfo.gameObject.layer == LayerMask.NameToLayer("cars"))
        {
            CarPhysics cp = collisionInfo.gameObject.GetComponent<CarPhysics>();
            
            if(cp)
            {
                // Only the first contact point is used as the crash position.
                OnCrash(cp, collisionInfo.contacts[0].point);
            }
            else
            {
                CollideCar(collisionInfo.transform);
            }
        }

        // 碰撞到地面
        Vector3 chassisUp = transform.up;
        // Touching a surface that faces up (normal.y above 0.5) while lying on the roof or side
        // (up.y below 0.2) wrecks the car.
        foreach (ContactPoint contact in collisionInfo.contacts)
        {
            if (contact.normal.y > 0.5f && chassisUp.y < 0.2f)
            {
                Wreck(this, contact.point);
                break;
            }
        }
    }

    void OnKnockdown(CarPhysics other, Vector3 contact)
    {
        // The loser is always the other car; only player cars report the knockdown.
        other.Wreck(other, contact, this);
        if (!IsAI)
        {
            m_carControl.OnCastDown();
        }
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        // Disabled components ignore collisions even though Unity still delivers the events.
        if (!enabled)
        {
            return;
        }

        if (collisionInfo.collider.gameObject.CompareTag("Wall"))
        {
            m_carControl.OnHitWallBegin();
        }

        CarPhysics cp = collisionInfo.gameObject.GetComponent<CarPhysics>();
        if (cp != null)
        {
            m_carControl.PlayCarCollide(collisionInfo.contacts[0].point);
        }

        // In PVP only traffic contacts are handled locally; otherwise the collision is processed
        // and reported, with an extra notice if the car survived it.
        if (IsPVPMode)
        {
            CheckPVPUtilityCarCollision(collisionInfo);
        }
        else
        {
            if (!IsWrecked)
            {
                CollisionProcess(collisionInfo);
                m_carControl.OnCollisionEnter(collisionInfo);
                
                if (!IsWrecked)
                {
                    m_carControl.OnCollisionNotDestroyed(collisionInfo);
                }
            }
        }
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        if (!enabled)
        {
            return;
        }

        // Sparks are closed once the car slows to 5 or below while still touching something.
        if (SpeedCurrent <= 5)
        {
            m_carControl.OnCloseHuoHua();
        }

        if (IsPVPMode)
        {
            return;
        }
        else
        {
            m_carControl.OnCollisionStay(collisionInfo);
        }
    }

    void OnCollisionExit(Collision other)
    {
        if (!enabled)
        {
            return;
        }

        // Clearing the hit list lets the same traffic car be counted again on a later contact.
        listHitId.Clear();
        m_carControl.StopCarCollide();
        m_carControl.OnCloseHuoHua();
        if (IsPVPMode)
        {
            return;
        }
        else
        {
            m_carControl.OnCollisionExit(other);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (!enabled)
        {
            return;
        }
    }

    public void SetDriveState(eDriveState state)
    {
        // The spark reset runs on every call, even when the state does not change.
        m_carControl.OnStartHuoHua(0);
        if (m_DriveState != state)
        {
            // Exit actions for the old state run first: drift cleanup, spin finish, and a final
            // roll count if more than half a turn remains.
            switch (m_DriveState)
            {
                case eDriveState.Drifting:
                    {
                        _lastSteeringValue = 0;
                        m_carControl.OnDriftingFinish();
                        break;
                    }

                case eDriveState.FlatSpin:
                    {
                        m_carControl.OnFlatSpin(GALSATIX.eActionProgress.Finish);
                        break;
                    }
                case eDriveState.BarrelRoll:
                    {
                        m_carControl.OnBarrelRoll(GALSATIX.eActionProgress.Finish);
                        if (m_Rotation > Mathf.PI)
                        {
                            m_Rotation -= Mathf.PI;
                            m_RoundCount++;
                            m_carControl.OnBarrelRoll();
                        }
                        break;
                    }
            }
            // The new state is stored before its entry actions, so callbacks already see it.
            m_DriveState = state;

            switch (m_DriveState)
            {
                case eDriveState.Locked:
                    {
                        // Locking zeroes motion and throttle.
                        m_Chassis.velocity = Vector3.zero;
                        m_Chassis.angularVelocity = Vector3.zero;
                        m_AccelerationValue = 0;
                        m_carControl.OnLock();
                        break;
                    }
                case eDriveState.Normal:
                    {
                        m_carControl.OnNormalDrivingStart();
                        break;
                    }
                case eDriveState.Drifting:
                    {
                        m_DriftTimer = 0;
                        StopNitro();
                        _lastSteeringValue = 0;
                        m_carControl.OnDriftingBegin();
                        break;
                    }
                case eDriveState.FlatSpin:
                    {
                        // The spin direction follows the last drift angle, and the roll direction
                        // follows which side is raised. Both rates are converted from degrees to
                        // radians.
                        m_RollVelocity = (m_DriftAngular > 0 ? op.cur_SpinVelocity : -op.cur_SpinVelocity) * Mathf.Deg2Rad;
                        m_RoundCount = 0;
                        m_Rotation = 0;
                        StopNitro();
                        m_carControl.OnFlatSpin(GALSATIX.eActionProgress.Start);
                        break;
                    }
                case eDriveState.BarrelRoll:
                    {
                        m_RollVelocity = (transform.right.y > 0 ? op.cur_RollVelocity : -op.cur_RollVelocity) * Mathf.Deg2Rad;
                        m_RoundCount = 0;
                        m_Rotation = 0;
                        m_carControl.OnBarrelRoll(GALSATIX.eActionProgress.Start);
                        break;
                    }
                case eDriveState.Wrecked:
                    {
                        // Locally simulated wrecks lose any downward speed, are capped at 5, and
                        // fall under Rigidbody gravity from here on.
                        if (false == IsNetCtrl)
                        {
                            if (null != m_Chassis)
                            {
                                if (m_Chassis.velocity.y < 0)
                                {
                                    m_Chassis.velocity = new Vector3(m_Chassis.velocity.x, 0, m_Chassis.velocity.z);
                                }

                                if (m_Chassis.velocity.magnitude > 5)
                                {
                                    m_Chassis.velocity = m_Chassis.velocity.normalized * 5;
                                }

                                m_Chassis.useGravity = true;
                            }
                        }
                        CAppLogPrint.InfoFormat("Wreck");
                        StopNitro();
                        CAppLogPrint.InfoFormat("eDriveState.Wrecked  CarInfo:{0}------------ before", GetCarCharacter().GetCarDescribeInfo());
                        m_carControl.OnCarWrecked();
                        CAppLogPrint.InfoFormat("eDriveState.Wrecked  CarInfo:{0}------------ end", GetCarCharacter().GetCarDescribeInfo());
                        CloseAudio();
                        break;
                    }
            }
        }
    }
    public void CloseAudio()
    {
    }

    /// <summary>
    /// Ease-out cubic per sign: 0 stays 0 and ±1 stays ±1, while ±0.5 maps to ±0.875.
    /// </summary>
    float easeSteering(float value)
    {
        if (value > 0)
        {
            value -= 1;
            return value * value * value + 1;
        }
        value += 1;
        return value * value * value - 1;
    }

    /// <summary>
    /// True only if every wheel touches a jump platform.
    /// </summary>
    public bool IsAllWheelsOnJumpingPlatform()
    {
        foreach (var item in m_Wheels)
        {
            if (false == item.IsContactJumping)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// True if any existing wheel touches a jump platform; a null array or wheel counts as no
    /// contact.
    /// </summary>
    public bool IsOneWheelOnJumpingPlatform()
    {
        if (null == m_Wheels)
        {
            return false;
        }

        foreach (var item in m_Wheels)
        {
            if (null != item && item.IsContactJumping)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A missing wheel counts as not grounded.
    /// </summary>
    public bool IsAllWheelsGrounded()
    {
        foreach (var item in m_Wheels)
        {
            if (null == item)
            {
                return false;
            }

            if (false == item.isGrounded)
            {
                return false;
            }
        }

        return true;
    }


    /// <summary>
    /// True only if all four wheels exist and none is grounded.
    /// </summary>
    public bool IsAllWheelLeaveGround()
    {
        foreach (var item in m_Wheels)
        {
            if (null == item)
            {
                return false;
            }

            if (item.isGrounded)
            {
                return false;
            }
        }

        return true;
    }
    void CheckUnMoving()
    {
        // The timer runs only while the race is going, the speed is under 10 and the throttle is
        // above 0.1; otherwise it is reset to zero.
        if (RacingManager.Instance.GamingState == GALSATIX.eGamingState.Going && m_Speed < 10f && Mathf.Abs(m_AccelerationValue) > 0.1f)
        {
            m_TimerUnmoving += Time.fixedDeltaTime;
          
        }
        else
        {
            m_TimerUnmoving = 0;
        }
    }

    public float GetRotationZ()
    {
        // Same body roll as the grounded lean in FixedUpdate, exposed for other code.
        return Mathf.Clamp(m_SteeringValue, -0.3f, 0.3f) * Mathf.Min(m_Speed * 0.1f, op.cur_LandscapsInclination);
    }

    public float GetNitroCost(int index)
    {
        // Valid indices are nitro states 0 to 4.
        return m_NitroConsumptions[index];
    }
	
	// 设置旋转值，需要先检查更改目标是否为空
    void SafeSetRotation(Quaternion quaternion)
    {
        // Rotation writes are skipped when there is no chassis.
        if (null == m_Chassis)
        {
            return;
        }

        m_Chassis.rotation = quaternion;
    }

    [SerializeField]
    bool _isAIQuickBraking = false;
    /// <summary>
    /// With this flag on, AI cars above AIQuickBrakingMaxSpeed are slowed after each fixed step.
    /// </summary>
    public bool IsAIQuickBraking
    {
        get
        {
            return _isAIQuickBraking;
        }

        set
        {
            _isAIQuickBraking = value;
        }
    }

    [SerializeField]
    float _aiQuickBrakingMaxSpeed = 0;
    public float AIQuickBrakingMaxSpeed
    {
        get
        {
            return _aiQuickBrakingMaxSpeed;
        }

        set
        {
            _aiQuickBrakingMaxSpeed = value;
        }
    }

    [SerializeField]
    float _aiQuickBrakingCoef = 0.3f;
    public float AIQuickBrakingCoef
    {
        get
        {
            return _aiQuickBrakingCoef;
        }

        set
        {
            _aiQuickBrakingCoef = value;
        }
    }
    void QuickBrakeForAI()
    {
        if (_isAIQuickBraking && null != m_Chassis && _isAI && !_IsNetCtrl)
        {
            if (m_Chassis.velocity.magnitude > _aiQuickBrakingMaxSpeed)
            {
                // Each step moves the velocity toward the capped speed along the travel direction.
                // Example: at coefficient 0.3, a speed of 40 with a cap of 20 drops to 34.
                m_Chassis.velocity = Vector3.Lerp(m_Chassis.velocity, VelocityVector * _aiQuickBrakingMaxSpeed, _aiQuickBrakingCoef);
                GALSATIX.GALSATIXLogs.ErrorFormat("{0}__快速刹车到速度__:{1}", name, m_Chassis.velocity.magnitude);
            }
        }
    }

    GALSATIX.GALSATIXRacerAI _racerAI;
    /// <summary>
    /// Looks up the GALSATIXRacerAI component on first use and caches it.
    /// </summary>
    public GALSATIX.GALSATIXRacerAI RacerAI
    {
        get
        {
            if (null == _racerAI)
            {
                _racerAI = GetComponent<GALSATIX.GALSATIXRacerAI>();
            }

            return _racerAI;
        }
    }

    public void ResetWheelsRotation()
    {
        for (int j = 0; j < 4; ++j)
        {
            // Only wheels whose local angles differ from the stored initial angles are rewritten.
            if (m_Wheels[j] != null && CarPhysicsUtils.WheelsInitEularAngle != m_Wheels[j].transform.localEulerAngles)
            {
                m_Wheels[j].transform.localEulerAngles = CarPhysicsUtils.WheelsInitEularAngle;
            }
        }
    }

    public void ToggleWheelsSimpleBoxCollider(bool isOpen)
    {
        for (int j = 0; j < 4; ++j)
        {
            if (null != m_Wheels[j])
            {
                m_Wheels[j].ToggleSimpleBoxCollider(isOpen);
            }
        }
    }

    RaycastHit rayhit;
    LayerMask _roadLayerMask;
    const float MaxRaycastLangth = 2;
    /// <summary>
    /// Casts 2 units along the car's down axis against the wall layer and accepts only "Ground"
    /// hits. If that fails, it tries a second cast of the same length from a start shifted 2 units
    /// along transform.up. If neither hits Ground, it returns pos.
    /// </summary>
    public Vector3 RaycastToFloor(Vector3 pos)
    {
        Vector3 dir = -transform.up;
        if (Physics.Raycast(pos, dir, out rayhit, MaxRaycastLangth, _roadLayerMask))
        {
            if (rayhit.collider.CompareTag("Ground"))
            {
                return rayhit.point;
            }
        }

        if (Physics.Raycast(pos - dir * MaxRaycastLangth, -dir, out rayhit, MaxRaycastLangth, _roadLayerMask))
        {
            if (rayhit.collider.CompareTag("Ground"))
            {
                return rayhit.point;
            }
        }

        return pos;
    }

    float _rotVal;
    bool _needCheckingRotation = false;
    /// <summary>
    /// Arms a check that FixedUpdate runs each step until the steering passes val.
    /// </summary>
    public void StartCheckRotationDevice(float val, System.Action<bool> act)
    {
        _rotVal = val;
        _needCheckingRotation = true;
        _checkingRotationAction = act;
    }

    public void StopCheckRotationDevice()
    {
        _needCheckingRotation = false;
        _checkingRotationAction = null;
    }

    System.Action<bool> _checkingRotationAction;
    void UpdateCheckRotationDevice()
    {
        // When the steering passes the threshold in the threshold's own direction, the callback
        // gets false and the check disarms itself.
        if (_rotVal < 0 && m_SteeringValue < _rotVal || _rotVal > 0 && m_SteeringValue > _rotVal)
        {
            if (_checkingRotationAction != null)
            {
                _checkingRotationAction(false);
            }
            StopCheckRotationDevice();
        }

    }
    bool _pauseLowSpeed = false;

    /// <summary>
    /// While set, LimitSpeedForGuide caps the velocity at GuideLimitSpeedValue every fixed step.
    /// </summary>
    public void DecForGuide()
    {
        _pauseLowSpeed = true;
    }

    public void UnLockDecForGuide()
    {
        _pauseLowSpeed = false;
    }

    public System.Action _checkSteeringAction;
    void LimitSpeedForGuide()
    {
        if (_pauseLowSpeed)
        {
            m_Chassis.velocity = Vector3.ClampMagnitude(m_Chassis.velocity, inControl._OperatingParameter.cur_GuideLimitSpeedValue);
        }
    }

    /// <summary>
    /// Builds new limits from the current speed, not from the cap. Example: an add of 0.2 at speed
    /// 150 gives 180. A percentage at or below −1 gives 0.
    /// </summary>
    public void SetTempMaxSpeed(float addPercentage)
    {
        float realPercentage = Mathf.Max(0, 1 + addPercentage);
        SetMaxSpeed(m_Speed * realPercentage);
    }

    public void ResetToPrimalMaxSpeed()
    {
        // Rebuilds the limits from m_MaxSpeed, undoing SetTempMaxSpeed and SetPlusBoostSpeed
        // unless isStartLimitSpeed blocks it.
        SetMaxSpeed(m_MaxSpeed);
    }

    public void StartContinousNitro(bool isPerfect, float delayStop, bool minumNitro)
    {
        if (m_carControl != null)
        {
            // Runs only when CarControl is set; the coroutine waits 1.01 s before continuous mode
            // starts.
            StartCoroutine(TryStartPerfectNitro(isPerfect, 1.01f, delayStop, minumNitro));
          
        }
    }

    IEnumerator TryStartPerfectNitro(bool isPerfect, float dt, float delay, bool minumNitro)
    {
        // Fills the tank to the configured maximum, or empties it when minumNitro is set. In that
        // case the burn scale is 0, so the empty tank is not drained below zero.
        float fillAmount = minumNitro ? 0 : TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_DefaultNitrogenMax);

        FillFullNitro(fillAmount);
        if (minumNitro)
        {
            BoostBurnScale = 0;
        }
        m_carControl.SetNPCNitroLevel(1);
        m_carControl.OnUseN2O();
        yield return new WaitForSeconds(dt);
        // After the first wait, the current tank level is recorded, and UpdateContinousNitro
        // refills to it every fixed step.
        _fPNitroCount = NitrogenCurrent;
        _isInContinousNitro = true;
        if (isPerfect)
        {
            m_carControl.SetNPCNitroLevel(4);
            m_carControl.PlayPerfectNitroEffect();
        }
        // Waits out the rest of the delay. Example: a delay of 3 waits another 1.99 s, and a delay
        // under 1.01 waits 0.
        yield return new WaitForSeconds(Mathf.Max(0, delay - dt));
        StopContinousNitro();
    }

    bool _isInContinousNitro = false;
    float _fPNitroCount = 0;
    /// <summary>
    /// Called at the start of FixedUpdate: holds the tank at the recorded level, and adds
    /// PlusNitroSpeed per second through AppendNitro while IsPlusNitro is set.
    /// </summary>
    void UpdateContinousNitro()
    {
        if (_isInContinousNitro)
        {
            FillFullNitro(_fPNitroCount);
        }
        if (IsPlusNitro)
        {
            AppendNitro(Time.fixedDeltaTime * PlusNitroSpeed);
        }
    }

    /// <summary>
    /// Also restores the normal burn scale of 1.
    /// </summary>
    public void StopContinousNitro()
    {
      m_carControl.StopPerfectNitroEffect();
        _isInContinousNitro = false;
        BoostBurnScale = 1;
    }

    public bool GetContinousNitroStatus()
    {
        return _isInContinousNitro;
    }

    public CarPhysicsEffect CarPhyEffect;

    public System.Action BrakingAction;

    //持续加油
    public bool IsPlusNitro;
    public float PlusNitroSpeed = 0;

    /// <summary>
    /// Scales each level's stored bonus by (1 + percentage) on top of the plain cap. Example: with
    /// cap 234.24 and a level-1 bonus of 14.49, 0.5 gives 255.98.
    /// </summary>
    public void SetPlusBoostSpeed(float percenatgeVal)
    {
        float defaultSpeed = m_SpeedLimits[0];
        for (int i = 1; i < m_SpeedLimits.Length && i < m_boostSpeed.Length; ++i)
        {
            m_SpeedLimits[i] = defaultSpeed + m_boostSpeed[i] * (1 + percenatgeVal);
        }

        LimitedMaxSpeed = m_SpeedLimits[4];
    }

    public float BoostBurnScale = 1;
    public float BoostPrimaryCount;
    private void PassPlatform()
    {
    }

    void OnEnable()
    {
        int a = 100;
        ++a;
    }
}
