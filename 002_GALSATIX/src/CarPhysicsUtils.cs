/*
 * Shared static values for the car physics: a starting wheel Euler angle, lower thresholds for
 * force, speed and deformation, and a wheel brake-lock time.
 */
using UnityEngine;

public static class CarPhysicsUtils
{
    public static Vector3 WheelsInitEularAngle = Vector3.zero;

    //力计算时的有效阀值下限(力如果小于此值则认为没有发生形变)
    public const float EffectiveForceValue = 0.001f;
    //夹角计算时的有效速度下限
    public const float EffectiveMinSpeed = 3f;
    //形变量的有效阀值下限(形变量如果小于此阀值,认为没有形变发生)
    public const float EffectiveMinValue = 0.001f;

    //车轮刹车后在此时间内有一个锁死(不会自由转动)
    public const float ReleaseWheelRotationLock = 3f;
}
