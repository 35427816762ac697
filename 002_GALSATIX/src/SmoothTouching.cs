/*
 * Turns single-finger drags into per-frame horizontal and vertical speeds with inertia, which
 * subclasses apply after calling the base handlers. Each Update, unless the stop-touch UI layer is
 * active, asks InputManager for the active finger and runs the horizontal handler, then the
 * vertical one. The finger is recorded only afterwards, so both handlers can see a finger change.
 * Each axis stays off until a subclass sets its enable flag.
 */
using UnityEngine;

public class SmoothTouching:MonoBehaviour
{
    /// <summary>
    /// Seconds a finger must stay down before drag input is read, so short taps do not move
    /// anything.
    /// </summary>
    public float MaxouchTolerance = 0.05f;

    protected bool mHTouchStart = false;
    protected bool mHTouchEnd = true;
    protected float mHAxis;
    protected float mHTouchTolerance;
    /// <summary>
    /// Current speed for this axis: the raw axis value while dragging, then a value decaying toward
    /// zero after release or while input is not being read.
    /// </summary>
    protected float mHCrtSpeed;
    protected bool mHToucnEnable;
    public bool HTouchEnable
    {
        set { mHToucnEnable = value; }
        get { return mHToucnEnable; }
    }

    protected bool mVTouchStart = false;
    protected bool mVTouchEnd = true;
    protected float mVAxis;
    protected float mVTouchTolerance;
    protected float mVCrtSpeed;
    protected bool mVTouchEnable;
    public bool VTouchEnable
    {
        set { mVTouchEnable = value; }
        get { return mVTouchEnable; }
    }

    /// <summary>
    /// -1 means no finger; _oldTouchFingerID holds the finger seen in the previous frame.
    /// </summary>
    private int _newTouchFingerID = -1;
    private int _oldTouchFingerID = -1;

    protected virtual void Update()
    {
        if (UIStopTouchLayer.IsStopTouchLayerActive())
        {
            return;
        }

        _newTouchFingerID = InputManager.GetActiveTouchFingerID(_oldTouchFingerID);

        HInertialTouchingCtrl();
        VInertialTouchingCtrl();

        if (_newTouchFingerID != _oldTouchFingerID)
        {
            _oldTouchFingerID = _newTouchFingerID;
        }
    }

    protected virtual void HInertialTouchingCtrl()
    {
        if (!mHToucnEnable)
        {
            return;
        }
        if (_newTouchFingerID >= 0)
        {
            mHTouchTolerance += Time.deltaTime;
        }
        if (_newTouchFingerID >= 0 && mHTouchTolerance > MaxouchTolerance && InputManager.GetCrossPlatformAxisForX(_newTouchFingerID, ref mHAxis))
        {
            mHCrtSpeed = mHAxis;
            if (!mHTouchStart)
            {
                mHTouchStart = true;
                mHTouchEnd = false;
                HInertialTouchingBegin();
            }
        }
        else
        {
            // Lerp with t = deltaTime × 10 keeps about 83% of the speed per frame at 60 fps (t ≈
            // 0.167). Mathf.Lerp clamps t to 1, so below 10 fps the speed drops to zero in a
            // single frame.
            var lerpTime = Time.deltaTime * 10;
            var destRotSpped = Mathf.Lerp(mHCrtSpeed, 0f, lerpTime);
            // End fires once, when the decay step has become smaller than 1e-6, and then the axis
            // state is cleared for the next drag.
            if (Mathf.Abs(mHCrtSpeed - destRotSpped) < 0.000001f && !mHTouchEnd)
            {
                mHTouchEnd = true;
                mHTouchStart = false;
                HInertialTouchingEnd();

                mHTouchTolerance = 0;
                mHAxis = 0;
                mHCrtSpeed = 0;
            }
            mHCrtSpeed = destRotSpped;
        }

        // A new or lifted finger restarts the hold delay, and a new finger also stops any leftover
        // inertia.
        if (_newTouchFingerID != _oldTouchFingerID)
        {
            mHTouchTolerance = 0;
            if (_newTouchFingerID >= 0)
            {
                mHCrtSpeed = 0;
            }
        }
    }

    protected virtual void VInertialTouchingCtrl()
    {
        if (!mVTouchEnable)
        {
            return;
        }
        if (_newTouchFingerID >= 0)
        {
            mVTouchTolerance += Time.deltaTime;
        }
        if (_newTouchFingerID >= 0 && mVTouchTolerance > MaxouchTolerance && InputManager.GetCrossPlatformAxisForY(_newTouchFingerID, ref mVAxis))
        {
            mVCrtSpeed = mVAxis;
            if (!mVTouchStart)
            {
                mVTouchStart = true;
                mVTouchEnd = false;
                VInertialTouchingBegin();
            }
        }
        else
        {
            var lerpTime = Time.deltaTime * 10;
            var destRotSpped = Mathf.Lerp(mVCrtSpeed, 0f, lerpTime);
            if (Mathf.Abs(mVCrtSpeed - destRotSpped) < 0.000001f && !mVTouchEnd)
            {
                mVTouchEnd = true;
                mVTouchStart = false;
                VInertialTouchingEnd();

                mVTouchTolerance = 0;
                mVCrtSpeed = 0;
                mVCrtSpeed = 0;
            }
            mVCrtSpeed = destRotSpped;
        }

        if (_newTouchFingerID != _oldTouchFingerID)
        {
            mVTouchTolerance = 0;
            if (_newTouchFingerID >= 0)
            {
                mVCrtSpeed = 0;
            }
        }
    }

    protected virtual void HInertialTouchingBegin()
    {
    }

    protected virtual void HInertialTouchingEnd()
    {
    }

    protected virtual void VInertialTouchingEnd()
    {
    }

    protected virtual void VInertialTouchingBegin()
    {
    }
}
