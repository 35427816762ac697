/*
 * Serializable shake curve giving a rate and a swing for each axis, plus a period duration.
 */
using System;

[Serializable]
public class Table_CameraAnim // 震动曲线
{
    public float xRate;
    public float xSwing;
    public float yRate;
    public float ySwing;
    public float zRate;
    public float zSwing;
    // 时间周期
    public float duration;
}
