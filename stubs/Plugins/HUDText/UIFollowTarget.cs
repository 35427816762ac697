// Replacement for the UIFollowTarget script of NGUI's HUD Text add-on: each frame it places its UI
// object over the screen position of a 3D target, seen by the main camera, through the UI camera
// of its layer.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera;
    public Camera uiCamera;

    void Update()
    {
        if (target == null)
        {
            return;
        }
        if (gameCamera == null)
        {
            gameCamera = Camera.main;
        }
        if (uiCamera == null)
        {
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }
        if (gameCamera == null || uiCamera == null)
        {
            return;
        }
        Vector3 position = uiCamera.ViewportToWorldPoint(gameCamera.WorldToViewportPoint(target.position));
        position = transform.parent != null ? transform.parent.InverseTransformPoint(position) : position;
        position.z = 0f;
        transform.localPosition = position;
    }
}
