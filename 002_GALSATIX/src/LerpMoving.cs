/*
 * Moves and turns its transform toward a target in LateUpdate. It can also face a look-at point,
 * and calls a finish action once the target is reached. The StartLerpMoving overloads and
 * LerpAngle set the targets and choose which of position and angle to lerp. FinishAhead jumps
 * straight to the end.
 */
using UnityEngine;
using System;

public class LerpMoving : MonoBehaviour
{
    private bool mStart = false;
    private Action mFinishAction;
    private Vector3 mLookAtPosition = Vector3.zero;
    private Vector3 mEndPosition = Vector3.zero;
    private Vector3 mEndEularAngle = Vector3.zero;
    //启用触发状态的同时，Body的Angle要设置到指定的角度，取消阻尼慢慢打转的效果
    private bool _lerpPos = false;
    private bool _lerpAngle = false;
    /// <summary>
    /// Public and never set true by the methods here; LerpAngle clears it.
    /// </summary>
    public bool _lookAt = false;
    public Vector3 _lookAtOffset = new Vector3(0, 0.5f, 0);

    public float SpeedFactor = 5f;

    #region MonoBehaviour Interface
    void LateUpdate()
    {
        if(mStart)
        {
            if (_lerpPos)
                transform.position = Vector3.Lerp(transform.position, mEndPosition, Time.deltaTime * SpeedFactor);

            if (_lerpAngle)
                transform.localEulerAngles = Vector3.Lerp(ClampVectorAngle(transform.localEulerAngles), ClampVectorAngle(mEndEularAngle), Time.deltaTime * SpeedFactor);//平滑身体角度到指定的角度
            
            if (_lookAt)
            {
                transform.LookAt(mLookAtPosition + _lookAtOffset);
            }

            if (_lerpPos && Vector3.Magnitude(mEndPosition - transform.position) < 0.01f)
            {
                transform.position = mEndPosition;
                // If both position and angle finish in the same frame, the first block clears
                // mStart. This check then stops the action from running twice.
                if(mFinishAction != null && mStart)
                {
                    mFinishAction();
                }
                mStart = false;
            }

            // Compares the euler angles, which Unity reports in 0..360, against the stored
            // target after both are clamped to the same -180..180 range used by the lerp.
            if (_lerpAngle && Vector3.Magnitude(ClampVectorAngle(transform.localEulerAngles) - ClampVectorAngle(mEndEularAngle)) < 0.01f)
            {
                transform.localEulerAngles = mEndEularAngle;

                if (mFinishAction != null && mStart)
                {
                    mFinishAction();
                }
                mStart = false;
            }
        }
    }

    #endregion

    /// <summary>
    /// 剔除动作过程，直接执行动作相关的参数
    /// </summary>
    public void FinishAhead()
    {
        transform.position = mEndPosition;
        transform.localEulerAngles = mEndEularAngle;
        mStart = false;
        if (mFinishAction != null)
        {
            mFinishAction();
        }
    }
    
    /// <summary>
    /// Rotation only: the look-at point is stored, but _lookAt and _lerpPos are cleared.
    /// </summary>
    public void LerpAngle(Vector3 endEularAngle, Vector3 lookAtPos, Action finishAction)
    {
        mLookAtPosition = lookAtPos;
        mEndEularAngle = endEularAngle;
        _lookAt = false;
        _lerpPos = false;
        _lerpAngle = true;
        mStart = true;
        mFinishAction = finishAction;
    }
    /// <summary>
    /// 对countdown使用
    /// </summary>
    /// <param name="endPos"></param>
    /// <param name="lookAtPos"></param>
    /// <param name="endEularAngle"></param>
    /// <param name="finishAction"></param>
    public void StartLerpMoving(Vector3 endPos, Vector3 lookAtPos, Vector3 endEularAngle, Action finishAction)
    {
        // The flags are set here because the three-argument overload does not touch them.
        _lerpPos = true;
        _lerpAngle = true;
        mEndEularAngle = endEularAngle;
        StartLerpMoving(endPos, lookAtPos, finishAction);
    }
    /// <summary>
    /// Target angles are clamped to -180..180 up front to match the lerp's range.
    /// </summary>
    public void StartLerpMoving(Transform endTransform, Transform lookAtTranform, Action finishAction)
    {
        //修正角度
        mEndEularAngle = new Vector3(
            ClampAngle(endTransform.localEulerAngles.x),
            ClampAngle(endTransform.localEulerAngles.y),
            ClampAngle(endTransform.localEulerAngles.z));

        StartLerpMoving(endTransform.position, lookAtTranform.position, finishAction);
        _lerpPos = true;
        _lerpAngle = true;
    }
    
    /// <summary>
    /// Leaves _lerpPos and _lerpAngle as earlier calls left them, so calling it directly reuses the
    /// previous mode.
    /// </summary>
    public void StartLerpMoving(Vector3 endPos, Vector3 lookAtPos, Action finishAction)
    {
        mEndPosition = endPos;
        mLookAtPosition = lookAtPos;
        mStart = true;
        mFinishAction = finishAction;
    }
    private Vector3 ClampVectorAngle(Vector3 v3)
    {
        return new Vector3(
            ClampAngle(v3.x),
            ClampAngle(v3.y),
            ClampAngle(v3.z));
    }
    /// <summary>
    /// Maps an angle into -180..180, for example 270 to -90, -200 to 160 and 400 to 40.
    /// </summary>
    private float ClampAngle(float angle)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        if (angle > 180F)
            angle -= 360F;
        if (angle < -180F)
            angle += 360F;

        return angle;
    }
}
