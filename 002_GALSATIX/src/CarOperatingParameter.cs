/*
 * Holds the car's driving-feel tuning values. Each tunable has max_, min_ and lap_ fields and a
 * cur_ value, and only the cur_ values carry PropertiesDesc labels. OnInit overwrites part of the
 * cur_ values from the car's table parameters. For DeaccSteeringRatio, the vehicle's own steering
 * ratio takes precedence over the table. Every value OnInit does not assign keeps its field
 * default. Values are copied as they are and are not checked against their max_ and min_ fields.
 */
using UnityEngine;


/// <summary>
/// 赛车操作手感参数
/// </summary>
public class CarOperatingParameter
{
    /// <summary>
    /// The shaking span runs from 1 to 300, and cur_ShakingValue starts at 1, the bottom of that
    /// span.
    /// </summary>
    public float max_ShakingValue = 300.0f;
    public float min_ShakingValue = 1.0f;
    public float lap_ShakingValue = 1.0f;

    /// <summary>
    /// From here on the max_/min_/lap_ groups are named after a cur_ value further down. OnInit
    /// reads none of them, so table data can set a cur_ value outside its group.
    /// </summary>
    public float max_GuideRotationSteeringValue = 1.0f;
    public float min_GuideRotationSteeringValue = 0.1f;
    public float lap_GuideRotationSteeringValue = 0.1f;

    public float max_GuideRightRotationSteeringValue = 1.0f;
    public float min_GuideRightRotationSteeringValue = 0.1f;
    public float lap_GuideRightRotationSteeringValue = 0.1f;

    public float max_GuideDriftingSteeringValue = 1.0f;
    public float min_GuideDriftingSteeringValue = 0.1f;
    public float lap_GuideDriftingSteeringValue = 0.1f;

    public float max_GuideRightDriftingSteeringValue = 1.0f;
    public float min_GuideRightDriftingSteeringValue = 0.1f;
    public float lap_GuideRightDriftingSteeringValue = 0.1f;

    public float max_GuideLeftDriftingSteeringValue = 1.0f;
    public float min_GuideLeftDriftingSteeringValue = 0.1f;
    public float lap_GuideLeftDriftingSteeringValue = 0.1f;

    /// <summary>
    /// The guide speed limit spans 1 to 20. Its cur_ default of 3 is in m/s according to its
    /// description, while the crash thresholds are described in km/h.
    /// </summary>
    public float max_GuideLimitSpeedValue = 20.0f;
    public float min_GuideLimitSpeedValue = 1.0f;
    public float lap_GuideLimitSpeedValue = 1.0f;

    public float max_LeftGuideStartDriftingSteeringValue = 1.0f;
    public float min_LeftGuideStartDriftingSteeringValue = 0.1f;
    public float lap_LeftGuideStartDriftingSteeringValue = 0.1f;

    public float max_RightGuideStartDriftingSteeringValue = 1.0f;
    public float min_RightGuideStartDriftingSteeringValue = 0.1f;
    public float lap_RightGuideStartDriftingSteeringValue = 0.1f;

    /// <summary>
    /// StartDriftAngle spans 0.01 to 0.5. OnInit replaces the cur_ default of 0.05 with the table's
    /// startDriftAngle.
    /// </summary>
    public float max_StartDriftAngle = 0.5f;
    public float min_StartDriftAngle = 0.01f;
    public float lap_StartDriftAngle = 0.01f;

    #region DeaccSteeringRatio

    /// <summary>
    /// A min_ field with no initializer, like this one, takes the float default 0. The
    /// DeaccSteeringRatio span is therefore 0 to 0.05, and the cur_ default of 0.006 sits inside
    /// it.
    /// </summary>
    public float max_DeaccSteeringRatio = 0.05f;
    public float min_DeaccSteeringRatio;
    public float lap_DeaccSteeringRatio = 0.002f;

    #endregion

    #region AccelerationPerformance

    /// <summary>
    /// Acceleration performance spans 1 to 2, around the cur_ default of 1.4.
    /// </summary>
    public float max_AccelerationPerformance = 2.0f;
    public float min_AccelerationPerformance = 1.0f;
    public float lap_AccelerationPerformance = 0.02f;

    #endregion

    #region AccelerationDamping

    public float max_AccelerationDamping = 0.5f;
    public float min_AccelerationDamping;
    public float lap_AccelerationDamping = 0.02f;

    #endregion

    #region SteeringMinRatio

    public float max_SteeringMinRatio = 5.0f;
    public float min_SteeringMinRatio;
    public float lap_SteeringMinRatio = 0.02f;

    #endregion

    #region WheelSteeringRatio

    public float max_WheelSteeringRatio = 1.0f;
    public float min_WheelSteeringRatio;
    public float lap_WheelSteeringRatio = 0.1f;

    #endregion

    #region WheelValue

    public float max_WheelValue = 1.0f;
    public float min_WheelValue = 0.1f;
    public float lap_WheelValue = 0.1f;

    #endregion

    #region SteeringRatioDrifting

    public float max_SteeringRatioDrifting = 5.0f;
    public float min_SteeringRatioDrifting;
    public float lap_SteeringRatioDrifting = 0.1f;

    #endregion

    #region SteeringAngularVelocity

    public float max_SteeringAngularVelocity = 500.0f;
    public float min_SteeringAngularVelocity;
    public float lap_SteeringAngularVelocity = 1.0f;

    #endregion

    #region DriftStartSpeed

    /// <summary>
    /// The drift start and end speeds both span 0 to 300.
    /// </summary>
    public float max_DriftStartSpeed = 300.0f;
    public float min_DriftStartSpeed;
    public float lap_DriftStartSpeed = 1.0f;

    #endregion

    #region DriftEndSpeed

    public float max_DriftEndSpeed = 300.0f;
    public float min_DriftEndSpeed;
    public float lap_DriftEndSpeed = 1.0f;

    #endregion

    #region DriftSteeringMin

    public float max_DriftSteeringMin = 2;
    public float min_DriftSteeringMin;
    public float lap_DriftSteeringMin = 0.05f;

    #endregion

    #region DriftSteeringMinTime

    public float max_DriftSteeringMinTime = 10.0f;
    public float min_DriftSteeringMinTime;
    public float lap_DriftSteeringMinTime = 0.5f;

    #endregion

    #region DriftAngular

    public float max_DriftAngular = 100.0f;
    public float min_DriftAngular;
    public float lap_DriftAngular = 1.0f;

    #endregion

    #region GravityFractor

    /// <summary>
    /// GravityFractor spans 0.2 to 5. The cur_ default of 2 is twice the normal value of 1 named in
    /// its description.
    /// </summary>
    public float max_GravityFractor = 5;
    public float min_GravityFractor = 0.2f;
    public float lap_GravityFractor = 0.1f;

    #endregion

    #region BrakeFractor

    /// <summary>
    /// BrakeFractor spans 20 to 80, and its cur_ default of 80 sits at the top.
    /// </summary>
    public float max_BrakeFractor = 80.0f;
    public float min_BrakeFractor = 20.0f;
    public float lap_BrakeFractor = 2.0f;

    #endregion

    #region AccFractorInAir

    public float max_AccFractorInAir = 1.0f;
    public float min_AccFractorInAir;
    public float lap_AccFractorInAir = 0.1f;

    #endregion

    #region LandscapsInclination

    public float max_LandscapsInclination = 4.0f;
    public float min_LandscapsInclination = 1.0f;
    public float lap_LandscapsInclination = 0.1f;

    #endregion

    #region VerticalInclination

    public float max_VerticalInclination = 4.0f;
    public float min_VerticalInclination = 0.5f;
    public float lap_VerticalInclination = 0.1f;

    #endregion

    #region DriftRotationFactor

    public float max_DriftRotationFactor = 1.0f;
    public float min_DriftRotationFactor = 0.05f;
    public float lap_DriftRotationFactor = 0.005f;

    #endregion

    #region SpinDriftAngular

    public float max_SpinDriftAngular = 8.0f;
    public float min_SpinDriftAngular = 2.0f;
    public float lap_SpinDriftAngular = 0.5f;

    #endregion

    #region SpinVelocity

    public float max_SpinVelocity = 240.0f;
    public float min_SpinVelocity = 100.0f;
    public float lap_SpinVelocity = 1.0f;

    #endregion

    #region RollVelocity

    public float max_RollVelocity = 360.0f;
    public float min_RollVelocity = 100.0f;
    public float lap_RollVelocity = 1.0f;

    #endregion

    #region CrashVelocityToWall

    /// <summary>
    /// The three crash thresholds share a top of 240. The wall threshold's floor is 100, and the
    /// civilian and car-to-car floors are 60.
    /// </summary>
    public float max_CrashVelocityToWall = 240.0f;
    public float min_CrashVelocityToWall = 100.0f;
    public float lap_CrashVelocityToWall = 1.0f;

    #endregion

    #region CrashVelocityCivilian

    public float max_CrashVelocityCivilian = 240f;
    public float min_CrashVelocityCivilian = 60.0f;
    public float lap_CrashVelocityCivilian = 1.0f;

    #endregion

    #region CrashVelocity

    public float max_CrashVelocity = 240.0f;
    public float min_CrashVelocity = 60.0f;
    public float lap_CrashVelocity = 1.0f;

    #endregion

    #region SensorValue

    public float max_SensorValue = 1.0f;
    public float min_SensorValue = 0.1f;
    public float lap_SensorValue = 0.1f;

    #endregion

    #region TouchValue

    public float max_TouchValue = 1.0f;
    public float min_TouchValue = 0.1f;
    public float lap_TouchValue = 0.1f;

    #endregion

    #region TouchLerpValue

    public float max_TouchLerpValue = 1.0f;
    public float min_TouchLerpValue = 0.1f;
    public float lap_TouchLerpValue = 0.1f;

    #endregion

    #region FlatspinProj

    public float max_FlatspinProj = 1.0f;
    public float min_FlatspinProj = 0.02f;
    public float lap_FlatspinProj = 0.05f;

    #endregion

    #region ResetFromDriftingCoef

    /// <summary>
    /// ResetFromDriftingCoef spans 0.01 to 1, and its cur_ default of 0.01 is the floor.
    /// </summary>
    public float max_ResetFromDriftingCoef = 1.0f;
    public float min_ResetFromDriftingCoef = 0.01f;
    public float lap_ResetFromDriftingCoef = 1.0f;

    #endregion

    /* 这些变量名后缀带Desc的变量将在运行时显示到testPanel的面板上供调整参数用 */
    #region cur_Value
    [PropertiesDesc("晃屏系数")]
    public float cur_ShakingValue = 1.0f;

    [PropertiesDesc("教学转向值")]
    public float cur_GuideRotationSteeringValue = 0.1f;

    [PropertiesDesc("教学右转向值")]
    public float cur_GuideRightRotationSteeringValue = 0.1f;

    /// <summary>
    /// This value and the right and left variants below have no initializer, so they start at 0.
    /// </summary>
    [PropertiesDesc("教学漂移值")]
    public float cur_GuideDriftingSteeringValue;

    [PropertiesDesc("教学向右漂移值")]
    public float cur_GuideRightDriftingSteeringValue;

    [PropertiesDesc("教学向左漂移值")]
    public float cur_GuideLeftDriftingSteeringValue;

    [PropertiesDesc("教学速度限制值(单位m/s)")]
    public float cur_GuideLimitSpeedValue = 3.0f;

    [PropertiesDesc("漂移指示时手动设置的值")]
    public float cur_LeftGuideStartDriftingSteeringValue = 0.1f;

    [PropertiesDesc("漂移指示时手动设置的值")]
    public float cur_RightGuideStartDriftingSteeringValue = 0.1f;

    [PropertiesDesc("开始漂移的最小转向值")]
    public float cur_StartDriftAngle = 0.05f;

    [PropertiesDesc("加速性能")]
    public float cur_AccelerationPerformance = 1.4f;

    [PropertiesDesc("转向时速度衰减系数")]
    public float cur_DeaccSteeringRatio = 0.006f;

    [PropertiesDesc("加速度衰减系数")]
    public float cur_AccelerationDamping = 0.35f;

    [PropertiesDesc("最小方向系数,速度加快转向下降的极限，越大越灵活")]
    public float cur_SteeringMinRatio = 0.03f;

    [PropertiesDesc("方向盘操控曲线系数")]
    public float cur_WheelSteeringRatio = 0.05f;

    [PropertiesDesc("方向盘操控灵敏度")]
    public float cur_WheelValue = 0.6f;

    [PropertiesDesc("漂移时转向效率，值越大漂移越灵活")]
    public float cur_SteeringRatioDrifting = 0.1f;

    [PropertiesDesc("最大转向速度，打满方向车身转动速度")]
    public float cur_SteeringAngularVelocity = 250;

    /// <summary>
    /// With the defaults, the start speed of 100 is above the end speed of 80. By the two
    /// descriptions, a drift begun at 100 or more lasts until speed falls below 80.
    /// </summary>
    [PropertiesDesc("大于该速度，刹车才能开启漂移")]
    public float cur_DriftStartSpeed = 100.0f;

    [PropertiesDesc("正在漂移时，速度低于该速度即结束漂移状态")]
    public float cur_DriftEndSpeed = 80.0f;

    /// <summary>
    /// Its description puts full steering at 1, so the default 0.05 is 5% of full lock. It is used
    /// together with the 0.5 DriftSteeringMinTime below.
    /// </summary>
    [PropertiesDesc("转向幅度小于该值，则结束漂移状态，打满为1")]
    public float cur_DriftSteeringMin = 0.05f;

    [PropertiesDesc("该时间内无转向结束漂移")]
    public float cur_DriftSteeringMinTime = 0.5f;

    [PropertiesDesc("漂移时车身摆动最大角度")]
    public float cur_DriftAngular = 50.0f;

    [PropertiesDesc("重力加速度系数，正常为 1")]
    public float cur_GravityFractor = 2;

    [PropertiesDesc("刹车力度系数，乘以赛车的操控值等于实际减速度")]
    public float cur_BrakeFractor = 80.0f;

    /// <summary>
    /// Its description says 1 means full ground acceleration, so the default 0.4041794 gives about
    /// 40% in the air. OnInit does not overwrite this value.
    /// </summary>
    [PropertiesDesc("腾空时的加速比例，为 1 表示100%的地面加速度")]
    public float cur_AccFractorInAir = 0.4041794f;

    [PropertiesDesc("横向倾斜程度")]
    public float cur_LandscapsInclination = 3.063128f;

    [PropertiesDesc("纵向倾斜程度")]
    public float cur_VerticalInclination = 3.019854f;

    [PropertiesDesc("漂移时车身摆动速度系数")]
    public float cur_DriftRotationFactor = 0.6f;

    /// <summary>
    /// OnInit does not touch SpinDriftAngular, SpinVelocity or RollVelocity, so they keep 2, 240
    /// and 360 for every car.
    /// </summary>
    [PropertiesDesc("漂移角度大于该值飞车时开始水平螺旋")]
    public float cur_SpinDriftAngular = 2;

    [PropertiesDesc("水平螺旋的旋转速度")]
    public float cur_SpinVelocity = 240;

    [PropertiesDesc("桶滚的旋转速度")]
    public float cur_RollVelocity = 360;

    /// <summary>
    /// OnInit does not assign the crash thresholds, the sensor and touch values, FlatspinProj or
    /// ResetFromDriftingCoef, so they also keep these defaults.
    /// </summary>
    [PropertiesDesc("撞毁：冲撞墙面的最大相对速度km/h")]
    public float cur_CrashVelocityToWall = 120;

    [PropertiesDesc("民用车被撞毁的相对速度km/h")]
    public float cur_CrashVelocityCivilian = 150;

    [PropertiesDesc("赛车之间撞毁的相对速度km/h")]
    public float cur_CrashVelocity = 80;

    [PropertiesDesc("体感操控灵敏度")]
    public float cur_SensorValue = 0.7f;

    [PropertiesDesc("触摸操控灵敏度")]
    public float cur_TouchValue = 0.7f;

    [PropertiesDesc("触摸操控灵敏度")]
    public float cur_TouchLerpValue = 0.1f;

    [PropertiesDesc("水平螺旋结束判断值")]
    public float cur_FlatspinProj = 0.02f;

    [PropertiesDesc("漂移结束回正初始值")]
    public float cur_ResetFromDriftingCoef = 0.01f;

    #endregion

    #region Construct

    /// <summary>
    /// Leaves every field at its initializer. OnInit is a separate step that loads the car-specific
    /// values.
    /// </summary>
    public CarOperatingParameter() { }

    /// <summary>
    /// 初始化车辆数据
    /// + 通过Excel配置表设置车辆
    /// </summary>
    /// <param name="carItem">车辆配置项</param>
    public void OnInit(CarItem carItem)
    {
        // A null carItem returns before anything is read, leaving all defaults in place.
        if (null == carItem)
        {
            return;
        }

        // Every assignment below reads this one parameter object, except DeaccSteeringRatio, which
        // prefers CarDefineData.
        var carParam = carItem.GetCarParams();// 引用车辆参数

        cur_StartDriftAngle = carParam.startDriftAngle;
        cur_AccelerationPerformance = carParam.accPerformance;
        // 按车辆再来配置该转向值
        if (null != carItem.CarDefineData)
        {
            // The vehicle's steerRatio takes precedence. The table's deaccSteeringRatio is used
            // only when CarDefineData is null.
            cur_DeaccSteeringRatio = carItem.CarDefineData.steerRatio;
        }
        else
        {
            cur_DeaccSteeringRatio = carParam.deaccSteeringRatio;
        }
        // Values are copied unchecked, so a table entry outside a field's max_/min_ span is stored
        // as it is.
        cur_AccelerationDamping = carParam.acceDamping;
        cur_SteeringMinRatio = carParam.steerMinRatio;
        cur_WheelSteeringRatio = carParam.wheelSteerRatio;
        cur_WheelValue = carParam.wheelValue;
        cur_SteeringRatioDrifting = carParam.steerRatioDrift;
        cur_SteeringAngularVelocity = carParam.steerAngularVelocity;
        cur_DriftStartSpeed = carParam.driftStartSpeed;
        cur_DriftEndSpeed = carParam.driftEndSpeed;
        cur_DriftSteeringMin = carParam.driftSteerMin;
        cur_DriftSteeringMinTime = carParam.driftSteerMinTime;
        cur_DriftAngular = carParam.driftAngular;
        cur_GravityFractor = carParam.gravityFractor;
        cur_BrakeFractor = carParam.brakeFractor;
        cur_LandscapsInclination = carParam.landscapsInclination;
        cur_VerticalInclination = carParam.verticalInclination;
        cur_DriftRotationFactor = carParam.driftRotationFactor;
    }

    #endregion

}
