/*
 * While IsAutoRotating is set, moves RevGameObject each frame along an ellipse centred on this
 * object's Awake position, 3.2 units along x and 2.5 along z. When RevLookAtGameObject is set,
 * RevGameObject is also turned to face it. The angle advances 10 degrees per second, increasing
 * for ClockWise and decreasing for AntiClockWise. Touch state comes from SmoothTouching, but the
 * horizontal handler here moves nothing.
 */
using UnityEngine;

public class Revolution : SmoothTouching
{
    public float hRotSpeed = 5.0f;
    public Vector3 RotationCenterAxis = Vector3.up;
    private float mStartAngle;
    public float StartAngle
    {
        get { return mStartAngle; }
        // Setting the start angle also restarts the orbit from that angle.
        set { mStartAngle = value; mCrtAngle = StartAngle; }
    }

    public eRotationDirection RotaionDir;

    public Transform RevGameObject;
    public Transform RevLookAtGameObject;

    private float mCrtAngle = 0f;
    private Vector3 mInitPos = Vector3.zero;
    private bool mIsAutoRotating;
    public bool IsAutoRotating
    {
        get { return mIsAutoRotating; }
        set { mIsAutoRotating = value; }
    }

    void Awake()
    {
        if (null == RevGameObject)
        {
            RevGameObject = gameObject.transform;
        }
        mCrtAngle = StartAngle;
        mInitPos = transform.position;
        mHToucnEnable = true;
    }

    protected override void Update()
    {
        base.Update();
        SetRevolution();
    }

    protected override void HInertialTouchingCtrl()
    {
        base.HInertialTouchingCtrl();
        
        if (!mHToucnEnable)
        {
            return;
        }
    }

    void SetRevolution()
    {
        if (mIsAutoRotating && null != RevGameObject)
        {
            // The position is placed before the angle advances, so each frame shows the angle
            // reached in the previous frame.
            SetCrtPosition();
            if (RotaionDir == eRotationDirection.ClockWise)
            {
                mCrtAngle += Time.deltaTime * 10;
            }
            else if (RotaionDir == eRotationDirection.AntiClockWise)
            {
                mCrtAngle -= Time.deltaTime * 10;
            }
        }
    }

    private void SetCrtPosition()
    {
        // Angle 0 gives an offset of (3.2, 0, 0) and angle 90 gives (0, 0, 2.5); the height stays
        // at the initial y.
        float changedx = 3.2f * Mathf.Cos(mCrtAngle * Mathf.Deg2Rad);
        float changedz = 2.5f * Mathf.Sin(mCrtAngle * Mathf.Deg2Rad);
        RevGameObject.position = new Vector3(mInitPos.x + changedx, mInitPos.y, mInitPos.z + changedz);

        if (null != RevLookAtGameObject)
        {
            RevGameObject.LookAt(RevLookAtGameObject);
        }
    }
}
