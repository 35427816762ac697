/*
 * Drives a camera shake from an accelerograph control. On the first physics step where AccTime is
 * positive, it invokes cntDownAction once. When AccTime passes the configured threshold, it starts
 * a shake. When the control is released, it restarts the shake with a different third float
 * argument: 0.01 while held and 0.5 on release, equal to the PreAccDamp and ReleasedPreAccDamp
 * values.
 */
using UnityEngine;
using Thinksquirrel.CShake;

public class GALSATIXPreAccCamera : MonoBehaviour
{
    private CameraShake _camShake;
    public UIFightAccelerograph accelerograph;
    /// <summary>
    /// Never cleared, so cntDownAction fires at most once for the component's lifetime.
    /// </summary>
    private bool _trigged;
    private bool _isUpdating;
    public System.Action cntDownAction;
    void Start()
    {
        _camShake = Utils.AddComponentIfNotExist<CameraShake>(gameObject);
        _trigged = false;
        _isUpdating = false;
    }

    void FixedUpdate()
    {
        if (null == accelerograph)
        {
            return;
        }
        if (accelerograph.AccTime > 0 &&!_trigged)
        {
            if (cntDownAction != null)
            {
                cntDownAction();
            }
            _trigged = true;
        }

        // Because of the else-if, a release restarts the shake and clears the flag. If AccTime is
        // still above the threshold on a later step, the held shake starts again.
        if (!_isUpdating && accelerograph.AccTime > GALSATIX.GALSATIXCameraConfigData.PreAccStartShakeVal)
        {
            _isUpdating = true;
            _camShake.CancelShake();
            _camShake.Shake(CameraShake.ShakeType.CameraMatrix,
                GALSATIX.GALSATIXCameraConfigData.PreAccNumberOfShakes,
                GALSATIX.GALSATIXCameraConfigData.PreAccShakePosAmount, 
                GALSATIX.GALSATIXCameraConfigData.PreAccShakeRotAmount, 
                0.1f, 
                90f,
                0.01f,
                0,
                false);
        }
        else if (_isUpdating && !accelerograph.IsPressed)
        {
            _camShake.CancelShake();
            _camShake.Shake(CameraShake.ShakeType.CameraMatrix,
                GALSATIX.GALSATIXCameraConfigData.PreAccNumberOfShakes,
                GALSATIX.GALSATIXCameraConfigData.PreAccShakePosAmount,
                GALSATIX.GALSATIXCameraConfigData.PreAccShakeRotAmount,
                0.1f,
                90f,
                0.5f,
                0,
                false);
            _isUpdating = false;
        }
    }

    /// <summary>
    /// Stops any running shake before removing the shake component.
    /// </summary>
    void OnDestroy()
    {
        if (null != _camShake)
        {
            _camShake.CancelShake();
            Destroy(_camShake);
        }
    }
}
