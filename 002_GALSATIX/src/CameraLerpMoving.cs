/*
 * Eases the camera toward a target position while keeping it aimed at a look-at point;
 * StartLerpMoving supplies both and starts the motion.
 */
using UnityEngine;

public class CameraLerpMoving : MonoBehaviour
{
    public static CameraLerpMoving instance = null;
    private bool mStart = false;
    private bool mIsCamLerpingFinish = false;
    private Vector3 mLookAtPos = Vector3.zero;

    private Vector3 mStartPos = Vector3.zero;
    private Vector3 mEndPos = Vector3.zero;
    private float mSpeed = 3.0f;

    public bool IsCamLerpingFinish
    {
        get
        {
            return mIsCamLerpingFinish;
        }
    }

	void Start ()
	{
        // instance stays null until this object's first Start runs.
        instance = this;
	}
	
	void Update ()
    {
        if(mStart)
        {
            // mStartPos is reset to the current position each frame, so each step covers
            // deltaTime*mSpeed of the remaining gap, about 5 percent at 60 fps, slowing as the
            // camera nears the end.
            transform.position = Vector3.Lerp(mStartPos , mEndPos , Time.deltaTime * mSpeed);
            transform.LookAt(mLookAtPos);
            mStartPos = transform.position;

            // Counts as finished once the squared gap is below 0.001, about 0.03 units; mStart
            // stays true, so moving and aiming continue afterwards.
            if(Vector3.SqrMagnitude(transform.position - mEndPos) < 0.001f)
            {
                mIsCamLerpingFinish = true;
            }
        }
	}

    public void StartLerpMoving(Vector3 endPos , Vector3 lookAtPos)
    {
        mStartPos = transform.position;
        mEndPos = endPos;
        mLookAtPos = lookAtPos;
        mStart = true;
        mIsCamLerpingFinish = false;
    }
}
