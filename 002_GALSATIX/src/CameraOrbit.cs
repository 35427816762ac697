/*
 * Orbits this camera around TargetTransform using the drag speeds that SmoothTouching computes
 * each frame. Horizontal speed spins it about the target's up axis, and vertical speed tilts it
 * about its own right axis. Tilt is bounded relative to a reference pitch, which is captured in
 * Awake and again whenever the camera path index change event arrives; that event only reaches the
 * camera while the component is enabled and registered. When the stop-touch UI layer is active, a
 * nonzero speed halts the car rotation instead of moving the camera.
 */
using UnityEngine;

public class CameraOrbit : SmoothTouching, EventManager.EventProcessInterface
{
    public Transform TargetTransform;

    public float hRotSpeed = 5f;
    public float vRotSpeed = 5f;
    public float vMinimumTilt = 0f;
    public float VMaximumTilt = 25f;

    /// <summary>
    /// Reference pitch in degrees, in the 0 to 360 form that eulerAngles gives; both tilt limits
    /// are offsets from it.
    /// </summary>
    private float mEularAngleX = 0.0f;

    void Awake()
    {
        mHToucnEnable = true;
        mVTouchEnable = true;
        GetConfigData();
        ResetXAngle();
    }

    void GetConfigData()
    {
        vMinimumTilt = -5;
        VMaximumTilt = 60;
    }

    void OnEnable()
    {
        EventManager.RegisterEvent(eEventDefine.EventType_CameraPathIndexChange, this);
    }

    void OnDisable()
    {
        EventManager.UnRegisterEvent(eEventDefine.EventType_CameraPathIndexChange, this);
    }

    public void ResetTarget()
    {
        TargetTransform = CarManager.Instance.GetCarCenterTransform();
    }

    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        switch (evt)
        {
            case eEventDefine.EventType_CameraPathIndexChange:

                ResetXAngle();
                break;
        }
    }

    private void ResetXAngle()
    {
        mEularAngleX = transform.eulerAngles.x;
    }

    protected override void HInertialTouchingCtrl()
    {
        base.HInertialTouchingCtrl();

        if (!mHToucnEnable || null == TargetTransform)
        {
            return;
        }

        // Speed times hRotSpeed is the number of degrees turned this frame; values within 1e-6 of
        // zero do nothing.
        if (Mathf.Abs(mHCrtSpeed * hRotSpeed) > 0.000001f)
        {
            
            if (UIStopTouchLayer.IsStopTouchLayerActive())
            {
                CarManager.Instance.StopToRotationTargetPos();
                return;
            }

            gameObject.transform.RotateAround(TargetTransform.position, TargetTransform.up, mHCrtSpeed * hRotSpeed);
        }
    }

    protected override void VInertialTouchingCtrl()
    {
        base.VInertialTouchingCtrl();

        if (!mVTouchEnable || null == TargetTransform)
        {
            return;
        }

        if (Mathf.Abs(mVCrtSpeed * vRotSpeed) > 0.000001f)
        {
            if (UIStopTouchLayer.IsStopTouchLayerActive())
            {
                CarManager.Instance.StopToRotationTargetPos();
                return;
            }

            // The pose is saved first so that a step which leaves the allowed tilt can be undone
            // as a whole, keeping position and rotation consistent on the orbit.
            var oldPos = gameObject.transform.position;
            var oldRot = gameObject.transform.rotation;

            gameObject.transform.RotateAround(TargetTransform.position, gameObject.transform.right, mVCrtSpeed * vRotSpeed);
            var tiltAngle = ClampXAngle(gameObject.transform.eulerAngles.x);
            // Limits are mEularAngleX + vMinimumTilt to mEularAngleX + VMaximumTilt. With the
            // values from GetConfigData and a reference of 0, that is -5 to 60.
            var newAngle = Utils.ClampAngle(tiltAngle, ClampXAngle(mEularAngleX + vMinimumTilt), ClampXAngle(mEularAngleX + VMaximumTilt));
            // A tilt that Utils.ClampAngle moves by more than one degree is rejected entirely, so
            // the camera stops short of the limit instead of snapping onto it; smaller overshoots
            // are kept.
            if (Mathf.Abs(newAngle - tiltAngle) > 1f)
            {
                gameObject.transform.position = oldPos;
                gameObject.transform.rotation = oldRot;
            }
        }
    }

    /// <summary>
    /// Folds an angle into -180 to 180 for inputs within ±720: 350 gives -10, 400 gives 40, and
    /// -370 gives -10.
    /// </summary>
    float ClampXAngle(float angle)
    {
        if (angle < -360)
        {
            angle += 360;
        }
        if (angle > 360)
        {
            angle -= 360;
        }
        if (angle > 180)
        {
            angle -= 360;
        }
        if (angle < -180)
        {
            angle += 360;
        }
        return angle;
    }
}
