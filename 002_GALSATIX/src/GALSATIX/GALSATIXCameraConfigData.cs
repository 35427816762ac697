/*
 * Holds the chase camera's tuning: constants, shared static setting objects, and LoadData, which
 * writes the position, field-of-view and shake values into those objects. Each setting object
 * keeps its own timer. A Lerp call adds the frame's delta time, clamps the timer to a lerp length
 * and blends from an out-start value toward a target. For the BySpeed methods that target is first
 * chosen by mapping current speed into the StartSpeed to EndSpeed range. The Lerp methods start
 * from the out-start value only when the timer is zero, so a new blend needs SetOutStartValue and
 * ResetTimer first. Because the objects are static, every caller shares one timer per object.
 */
using UnityEngine;

namespace GALSATIX
{
    public class GALSATIXCameraConfigData
    {
        //参数配置

        public const float ReleaseLockSpeed = 5.0f;

        public const float CollisionWallFactor = 1.0f;

        public const float TargetFollowCoef = 0.2f; // 添加一个跟随setting中的值,控制和速度关联度比较高的地方
        public const float TargetStartRelativeHeight = 1.0f;    //位置插值并且没速度是起始位置的起始高度
        public const float UsingPlatformMinSpeedPer = 0.2f;	//最小速度除以最大速度的百分比

        /// <summary>
        /// Every static setting object starts with field defaults and holds its real values only
        /// after LoadData has run.
        /// </summary>
        public static GALSATIXCameraPosSettingData Lock_PosSettingData = new GALSATIXCameraPosSettingData();
        public static PRKFOVSettingData Lock_FOVSettingData = new PRKFOVSettingData();

        public static GALSATIXCameraPosSettingData NorDriving_PosSettingData = new GALSATIXCameraPosSettingData();
        public static PRKFOVSettingData NorDriving_FOVSettingData = new PRKFOVSettingData();

        public static GALSATIXCameraPosSettingData FlyRising_PosSettingData = new GALSATIXCameraPosSettingData();
        public static PRKFOVSettingData FlyRising_FOVSettingData = new PRKFOVSettingData();

        public static GALSATIXCameraPosSettingData FlyDroppingStart_PosSettingData = new GALSATIXCameraPosSettingData();
        public static PRKFOVSettingData FlyDroppingStart_FOVSettingData = new PRKFOVSettingData();

        public static GALSATIXCameraPosSettingData NitroStart_PosSettingData = new GALSATIXCameraPosSettingData();
        public static PRKFOVSettingData NitroStart_FOVSettingData = new PRKFOVSettingData();

        public static GALSATIXCameraPosSettingData PerfectNitro_PosSettingData = new GALSATIXCameraPosSettingData();
        public static PRKFOVSettingData PerfectNitro_FOVSettingData = new PRKFOVSettingData();

        public static GALSATIXCameraPosSettingData Reverse_PosSettingData = new GALSATIXCameraPosSettingData();
        public static PRKFOVSettingData Reverse_FOVSettingData = new PRKFOVSettingData();

        public static GALSATIXCameraPosSettingData ForwardAfterReverse_PosSettingData = new GALSATIXCameraPosSettingData();
        public static PRKFOVSettingData ForwardAfterReverse_FOVSettingData = new PRKFOVSettingData();

        public static GALSATIXCameraPosSettingData Destroyed_PosSettingData = new GALSATIXCameraPosSettingData();
        public static PRKFOVSettingData Destroyed_FOVSettingData = new PRKFOVSettingData();
        public static GALSATIXShakeSettingsData Destroyed_ShakingData = new GALSATIXShakeSettingsData();

        public static GALSATIXShakeSettingsData FlyDroppingToFloor_ShakingData = new GALSATIXShakeSettingsData();
        public static GALSATIXShakeSettingsData CollisionWithWall_ShakingData = new GALSATIXShakeSettingsData();
        public static GALSATIXShakeSettingsData PerfectNitro_ShakingData = new GALSATIXShakeSettingsData();

        // 虚拟摄像机照片墙位置
        public static GALSATIXCameraPosSettingData VirtualPreviewCar_PosSettingData = new GALSATIXCameraPosSettingData();

        public static Vector3 MinusRelativeOffsetForApproaching = new Vector3(0, -0.7f, 1.2f);
        public static Vector3 MinusRelativeOffsetForVirtual = new Vector3(0, -1.0f, 0.7f);

        public static Vector3 DirectionLerpValueAxis = new Vector3(0.1f, 0.1f, 0.05f);
        public static float FlyingDirectionLerpValueAxis = 0.6f;
        public static Vector3 SwitchingDirectionLerpValueAxis = new Vector3(1, 0.1f, 1);

        public static Vector3 RelativeOffsetLerpAxisForFly = Vector3.one;
        public static Vector3 RelativeOffsetLerpAxisForViewStyleSwitching = new Vector3(0.1f, 0.1f, 0.1f);
        public static Vector3 RelativeOffsetLerpAxisForDroppingToGround = new Vector3(0.2f, 0.1f, 0.2f);
        public static Vector3 RelativeOffsetLerpAxisForGround = new Vector3(0.8f, 0.1f, 0.8f);
        public static Vector3 RelativeOffsetLerpAxis = Vector3.one;
        public static Vector3 LookAtOffsetLerpValueAxis = new Vector3(0.8f, 0.1f, 0.8f); 
        public static Vector3 LookAtRotationLerpValueAxis = Vector3.one;

        public static Vector3 UpAxis = Vector3.up;

        //制作缩放对应的车身大小的时候需要调整两个配置
        public const float zMaxOffset = 2.50f;     // 车子尺寸对应的值
        public const float zFollowEcof = 1.50f;
        public const float xFollowEcof = 1.50f;

        public static Vector3 CameraAvoidWallDistance = new Vector3(1.5f, 1.0f, 1.0f);
        public static Vector3 CameraAvoidWallLerpValueAxis = new Vector3(0.5f, 0.5f, 0.5f);       // 开始躲墙

        public const float yRotationMaxTimer = 1.0f;
        public const float yStaticBias = 0.1f;         //转向角度容差值
        public const float yRotationSpeed = 0.00000001f; //转向角速度
        public const float yRotationAdjustingStartSpeed = 5.0f; //开始调整的速度值

        public const float CameraStartReversingSpeed = 20f;
        public const float CameraStartForwardingSpeed = 20f;
        public const float VirtualCameraModelFollowSpeedEcof = 0.1f;

        public const float ActionAndApproachingStyleStartSpeed = 15f;
        public const float FOVLerpValue = 8.0f;
        public const float DestroyedCalmTime = 1000;

        public const float CameraAvoidWallBackSpeed = 0.1f;
        public const float CameraAvoidWallDragNearExtraDis = 0.2f;
        public const float FlyXApproachingToZeroSpeed = 0.5f;

        public const float SwitchingToSpeedModeLerpTime = 1.5f;
        public const float SimpleApproachingFinishDistance = 0.2f;
        public const float SimpleApproachingFinishDirectionEcof = 0.02f;

        public const float ResetLookAtOtherCarDistance = 25;

        /// <summary>
        /// Evaluates to 37.
        /// </summary>
        public const float ShakingMaxValue = 0.037f * 1000;
        public const float ShakingSpeed = 30;
        public const float ViewStyleSwitchingTime = 2;

        public const float DroppingToFloorDeltaYAngle = 40;
        public const float DroppingToFloorToNormalTime = 0.3f;

        /// <summary>
        /// This is integer division done before conversion to float; 1200 / 100 is exactly 12, but
        /// a dividend that is not a multiple of 100 would be truncated.
        /// </summary>
        public const float HighSpeedShakingSpeed = 1200 / 100;
        public const float HighSpeedShakingRandomMinPercentage = 0.6f;
        public const float HighSpeedShakingFirstDividedValue = 0.8f;
        public const float HighSpeedFirstShakingZoneMaxValue = 0.02f;
        public const float HighSpeedShakingSecondDividedValue = 0.9f;
        public const float HighSpeedSecondShakingZoneMaxValue = 0.03f;

        /// <summary>
        /// Holds a squared distance (6400, for 80 units), so it must be compared with a squared
        /// magnitude, not a plain distance.
        /// </summary>
        public const float SqrDisableShadowNPCDistance = 80 * 80;

        //NitroEnd 预备给PK开启,预备到被击飞前的动画效果
        public const float PreAccDistance = 0.1f; //加速曲线当前的变化进度值
        public const float PreAccSpeed = 90;     //动画当前的速度值
        public const float PreAccDamp = 0.01f;  //摄像机lerp的阻尼系数
        public const float PreAccToNormalTime = 3f;  //返回普通状态所需时间
        public const float ReleasedPreAccDamp = 0.5f;  //摄像机lerp的阻尼系数

        // PK前摇动画震动的配置
        public static float PreAccStartShakeVal = 0.2f;
        public static Vector3 PreAccPosOffset = new Vector3(-2.5f, 0.1f, -3.3f);
        public static Vector3 PreAccLookAtOffset = new Vector3(-0.5f, 0.2f, 1.5f);
        /// <summary>
        /// GALSATIXPreAccCamera passes this count and the two amount vectors below to its shake
        /// calls.
        /// </summary>
        public static int PreAccNumberOfShakes = 300;
        public static Vector3 PreAccShakePosAmount = new Vector3(0f, 0.1f, 0f);
        public static Vector3 PreAccShakeRotAmount = new Vector3(0f, 0f, 0f);


        /// <summary>
        /// Only overwrites fields. Timers and OutLerpingLength are left as they are, so calling it
        /// twice just reassigns the same values. Fields it does not set keep their defaults, such
        /// as StartRelativePos of zero for Lock or equal Start/EndSpeed of 0. With equal speeds,
        /// the speed-based blend always resolves to the start value.
        /// </summary>
        public static void LoadData()
        {
            Lock_PosSettingData.EndRelativePos = new Vector3(0, 1.6f, -5.0f);
            // Lock position and FOV reuse PreAccDamp (0.01) as their lerp length, so changing that
            // constant also changes how fast the lock blend runs.
            Lock_PosSettingData.LerpingLength = PreAccDamp;

            Lock_FOVSettingData.EndFov = 35.0f;
            Lock_FOVSettingData.LerpingLength = PreAccDamp;

            NorDriving_PosSettingData.StartRelativePos = new Vector3(0, 1.8f, -5.4f);
            NorDriving_PosSettingData.EndRelativePos = new Vector3(0, 1.95f, -5.8f);
            NorDriving_PosSettingData.LerpingLength = 0f;
            NorDriving_PosSettingData.StartSpeed = 0f;
            // Only the normal-driving pair gets a real speed range. At speed 125, the normalized
            // value is 0.5, which gives a base offset of (0, 1.875, -5.6) before car-size
            // adjustment and a FOV of 42.5.
            NorDriving_PosSettingData.EndSpeed = 250f;

            NorDriving_FOVSettingData.StartFov = 35f;
            NorDriving_FOVSettingData.EndFov = 50f;
            NorDriving_FOVSettingData.LerpingLength = 0f;
            NorDriving_FOVSettingData.StartSpeed = 0f;
            NorDriving_FOVSettingData.EndSpeed = 250f;

            FlyRising_PosSettingData.StartRelativePos = new Vector3(0, 0, 0);
            FlyRising_PosSettingData.EndRelativePos = new Vector3(0, 0, 0);
            FlyRising_PosSettingData.LerpingLength = 1f;

            FlyRising_FOVSettingData.EndFov = 45f;
            FlyRising_FOVSettingData.LerpingLength = 1f;

            FlyDroppingStart_PosSettingData.StartRelativePos = new Vector3(0, 0, 0);
            FlyDroppingStart_PosSettingData.EndRelativePos = new Vector3(0, 0, 0);
            FlyDroppingStart_PosSettingData.LerpingLength = 1f;

            FlyDroppingStart_FOVSettingData.EndFov = 45f;
            FlyDroppingStart_FOVSettingData.LerpingLength = 1f;

            NitroStart_PosSettingData.EndRelativePos = new Vector3(0, 1.85f, -5.4f);
            NitroStart_PosSettingData.LerpingLength = 1f;

            NitroStart_FOVSettingData.EndFov = 50f;
            NitroStart_FOVSettingData.LerpingLength = 2f;

            PerfectNitro_PosSettingData.EndRelativePos = new Vector3(0, 2.2f, -6.0f);
            PerfectNitro_PosSettingData.LerpingLength = 0.4f;

            PerfectNitro_FOVSettingData.EndFov = 60;
            PerfectNitro_FOVSettingData.LerpingLength = 0.4f;

            Reverse_PosSettingData.EndRelativePos = new Vector3(0, 2f, 2.8f);
            Reverse_PosSettingData.LerpingLength = 1.5f;

            Reverse_FOVSettingData.EndFov = 70;
            Reverse_FOVSettingData.LerpingLength = 1.0f;

            ForwardAfterReverse_PosSettingData.EndRelativePos = new Vector3(0, 2f, -2.8f);
            ForwardAfterReverse_PosSettingData.LerpingLength = 1.50f;

            ForwardAfterReverse_FOVSettingData.EndFov = 70;
            ForwardAfterReverse_FOVSettingData.LerpingLength = 1.0f;

            Destroyed_PosSettingData.StartRelativePos = new Vector3(0, 7f, -7.0f);
            Destroyed_PosSettingData.EndRelativePos = new Vector3(0, 3f, -3.0f);
            Destroyed_PosSettingData.LerpingLength = 0.5f;

            Destroyed_FOVSettingData.EndFov = 70;
            Destroyed_FOVSettingData.LerpingLength = 0.5f;

            FlyDroppingToFloor_ShakingData.Enabled = true;
            FlyDroppingToFloor_ShakingData.ConsiderSpeed = false;
            FlyDroppingToFloor_ShakingData.VibValue = Vector3.zero;
            FlyDroppingToFloor_ShakingData.Speed = 100f;
            FlyDroppingToFloor_ShakingData.ShakeTime = 1f;

            CollisionWithWall_ShakingData.Enabled = true;
            // Gives (0, 0.005, 0); CollisionWallFactor of 1.0 leaves it unchanged.
            var vec = new Vector3(0.0f, 5.0f / 1000, 0.0f);
            CollisionWithWall_ShakingData.VibValue = vec * CollisionWallFactor;
            CollisionWithWall_ShakingData.ShakeTime = 0.5f;
            CollisionWithWall_ShakingData.Speed = 100f;
            CollisionWithWall_ShakingData.ConsiderSpeed = true;

            PerfectNitro_ShakingData.Enabled = true;
            PerfectNitro_ShakingData.VibValue = new Vector3(0.0f, 1.0f / 1000, 0.0f);
            PerfectNitro_ShakingData.Speed = 60;
            PerfectNitro_ShakingData.ShakeTime = 0.1f;
            PerfectNitro_ShakingData.NumberOfShakes = int.MaxValue;

            VirtualPreviewCar_PosSettingData.EndRelativePos = new Vector3(0, 2.1f, -2.7f);
            VirtualPreviewCar_PosSettingData.LerpingLength = 0.2f;
        }
    }

    /// <summary>
    /// Shared state for the timed blends: a per-object timer, the two lerp lengths and the speed
    /// range used to pick a speed-based target.
    /// </summary>
    public abstract class GALSATIXCameraSettingBase
    {
        public bool Enabled = true;
        /// <summary>
        /// Advanced and clamped by each subclass's lerp methods; ResetTimer sets it back to zero to
        /// restart a blend from its out-start value.
        /// </summary>
        protected float _crtTimer = 0f;

        public float CurrentTimer
        {
            get
            {
                return _crtTimer;
            }
        }

        public void ResetTimer()
        {
            _crtTimer = 0f;
        }

        /// <summary>
        /// Maps speed into 0..1 over StartSpeed..EndSpeed. With 0..250, speed 300 gives 1.2,
        /// clamped to 1, and -10 gives 0. A zero-width range returns 0 instead of dividing by zero.
        /// </summary>
        public float NormalizedSpeedLerpValye(float crtSpeed)
        {
            if (Mathf.Approximately(EndSpeed - StartSpeed, 0))
            {
                return 0;
            }
            return Mathf.Clamp((crtSpeed - StartSpeed) / (EndSpeed - StartSpeed), 0f, 1f);
        }
      
        /// <summary>
        /// The ByTime methods clamp and divide by LerpingLength; the BySpeed methods use
        /// OutLerpingLength, which must be positive before they are called.
        /// </summary>
        public float LerpingLength;
        public float StartSpeed = 0f;
        public float EndSpeed = 0f;
        public float OutLerpingLength;
    }

    public class GALSATIXCameraPosSettingData : GALSATIXCameraSettingBase
    {
        public Vector3 StartRelativePos = Vector3.zero;
        public Vector3 EndRelativePos = Vector3.zero;
        /// <summary>
        /// The value the blend starts from when the timer is zero.
        /// </summary>
        public Vector3 OutStartValue = Vector3.zero;
        public Vector3 LerpProgressValue = Vector3.zero;
      
        /// <summary>
        /// Works in two stages. Speed picks a point between the car-size-adjusted start and end
        /// offsets, then the timer blends from OutStartValue to that point. With OutLerpingLength 1
        /// and the timer at 0.5, the result is halfway. The speed target is recomputed on every
        /// call, so after the timer saturates the result follows speed directly.
        /// </summary>
        public Vector3 LerpRelativePosBySpeed(float deltaTime, float speed, Vector3 carHalfSize )
        {
            _crtTimer += deltaTime;
            _crtTimer = Mathf.Clamp(_crtTimer, 0, OutLerpingLength);
            Vector3 startVal = AdjustingForCarSize(StartRelativePos, carHalfSize);
            Vector3 endVal = AdjustingForCarSize(EndRelativePos, carHalfSize);
            Vector3 outVal = Vector3.Lerp(startVal ,endVal, NormalizedSpeedLerpValye(speed));
            return Vector3.Lerp(OutStartValue, outVal, _crtTimer / OutLerpingLength);
        }

        /// <summary>
        /// Adjusts only EndRelativePos for car size; StartRelativePos is not read on this path.
        /// </summary>
        public Vector3 LerpRelativePosByTime(float deltaTime, Vector3 carHalfSize)
        {
            _crtTimer += deltaTime;
            _crtTimer = Mathf.Clamp(_crtTimer, 0, LerpingLength);
            Vector3 endVal = AdjustingForCarSize(EndRelativePos, carHalfSize);
            return Vector3.Lerp(OutStartValue, endVal, _crtTimer / LerpingLength);
        }

        /// <summary>
        /// Same time blend as above, but without car-size adjustment.
        /// </summary>
        public Vector3 LerpRelativePosByTime(float deltaTime)
        {
            _crtTimer += deltaTime;
            _crtTimer = Mathf.Clamp(_crtTimer, 0, LerpingLength);
            return Vector3.Lerp(OutStartValue, EndRelativePos, _crtTimer / LerpingLength);
        }

        /// <summary>
        /// Copies the start value only and leaves the timer as it is; call ResetTimer to begin the
        /// blend from it.
        /// </summary>
        public void SetOutStartValue(Vector3 outStartValue)
        {
            OutStartValue.x = outStartValue.x;
            OutStartValue.y = outStartValue.y;
            OutStartValue.z = outStartValue.z;
        }

        /// <summary>
        /// Pushes the offset along z by the car's half length, away from the car. The sign comes
        /// from EndRelativePos.z even when StartRelativePos is being adjusted. With EndRelativePos
        /// z of -5.8 and half size z of 2, a base z of -5.4 becomes -7.4. The reverse offset, with
        /// z of 2.8, is pushed forward instead.
        /// </summary>
        public Vector3 AdjustingForCarSize(Vector3 baseRelativePos, Vector3 carHalfSize)
        {
            return baseRelativePos + carHalfSize.z * Vector3.forward * ((EndRelativePos.z < 0) ? -1 : 1);
        }
    }

    public class PRKFOVSettingData : GALSATIXCameraSettingBase
    {
        public float StartFov = 60f;
        public float EndFov = 70f;
        public float OutFov = 60f;

        /// <summary>
        /// Same two-stage blend as the position version. With 35..50 over 0..250 and speed 250, the
        /// target is 50, reached from OutFov as the timer reaches OutLerpingLength.
        /// </summary>
        public float LerpFOVBySpeed(float deltaTime, float speed)
        {
            _crtTimer += deltaTime;
            _crtTimer = Mathf.Clamp(_crtTimer, 0, OutLerpingLength);
            float outFov = Mathf.Lerp(StartFov, EndFov, NormalizedSpeedLerpValye(speed));
            return Mathf.Lerp(OutFov, outFov, _crtTimer/ OutLerpingLength);
        }

        /// <summary>
        /// Blends OutFov to EndFov over LerpingLength; StartFov is not read here.
        /// </summary>
        public float LerpFOVByTime(float deltaTime)
        {
            _crtTimer += deltaTime;
            _crtTimer = Mathf.Clamp(_crtTimer, 0, LerpingLength);
            return Mathf.Lerp(OutFov, EndFov, _crtTimer / LerpingLength);
        }

        public void SetOutStartValue(float outStartValue)
        {
            OutFov = outStartValue;
        }
    }

    /// <summary>
    /// Unlike the other settings, advancing the timer and reading the value are separate calls, so
    /// TickTimer must run before GetLerpValue to move the result.
    /// </summary>
    public class GALSATIXFloatSettingData : GALSATIXCameraSettingBase
    {
        public float StartValue;
        public float EndValue;

        public void TickTimer(float deltaTime)
        {
            _crtTimer += deltaTime;
            _crtTimer = Mathf.Clamp(_crtTimer, 0, LerpingLength);
        }

        public float GetLerpValue()
        {
            return Mathf.Lerp(StartValue, EndValue, _crtTimer / LerpingLength);
        }

        /// <summary>
        /// The 0.01 margin means a 0.5 lerp length counts as finished once the timer passes 0.49.
        /// </summary>
        public bool IsFinish()
        {
            return _crtTimer > LerpingLength - 0.01f;
        }
    }

    /// <summary>
    /// Plain shake parameters and progress counters; the base timer is not used by anything shown
    /// here.
    /// </summary>
    public class GALSATIXShakeSettingsData : GALSATIXCameraSettingBase
    {
        public Vector3 VibValue = Vector3.zero;
        public float Speed;
        public float ShakeTime;
        public float CurrentShakeTime;
        public float SumShakeTime;
        public int NumberOfShakes;
        public int CurrentNumberShakes;
        public bool ConsiderSpeed = false;

        /// <summary>
        /// Clears only the progress counters; the configured values and the base timer are kept.
        /// </summary>
        public void Reset()
        {
            SumShakeTime = 0f;
            CurrentShakeTime = 0f;
            CurrentNumberShakes = 0;
        }
    }
}
