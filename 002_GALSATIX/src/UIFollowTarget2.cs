using UnityEngine;

/// <summary>
/// Keeps a UI element over a 3D target: the target seen by gameCamera is placed at the same spot
/// of uiCamera. The element's children are hidden while the target is behind the camera or off
/// screen.
/// </summary>
public class UIFollowTarget2 : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera;
    public Camera uiCamera;

    private Transform mTrans;
    private bool mIsVisible = true;

    void Awake()
    {
        mTrans = transform;
    }

    void LateUpdate()
    {
        if (target == null || gameCamera == null || uiCamera == null)
        {
            return;
        }
        Vector3 pos = gameCamera.WorldToViewportPoint(target.position);
        bool isVisible = pos.z > 0f && pos.x > 0f && pos.x < 1f && pos.y > 0f && pos.y < 1f;
        if (isVisible)
        {
            pos = uiCamera.ScreenToWorldPoint(new Vector3(pos.x * Screen.width, pos.y * Screen.height, pos.z));
            pos = mTrans.parent != null ? mTrans.parent.InverseTransformPoint(pos) : pos;
            pos.z = 0f;
            mTrans.localPosition = pos;
        }
        SetVisible(isVisible);
    }

    private void SetVisible(bool state)
    {
        if (mIsVisible == state)
        {
            return;
        }
        mIsVisible = state;
        for (int i = 0, imax = mTrans.childCount; i < imax; i++)
        {
            UIUtils.SetActive(mTrans.GetChild(i).gameObject, state);
        }
    }
}
