/*
 * Describes a zone with three camera modes, chosen by CamPathType: a fixed anchor point, a static
 * path sampled at the point nearest the target, or a dynamic animated path. For a static path, set
 * TargetTransform, call CalculatePercentage to update the stored percentage, then read the
 * position and FOV at that percentage. For a dynamic path, PlayDynamicAlongPathAni starts the
 * animator on a helper object and plays it once; GetPosOnCameraPath then reads that object's local
 * position. The serializable item classes hold each mode's scene references, and every one of them
 * carries a pair of zone edges.
 */
using UnityEngine;

namespace GALSATIX
{
    public class GALSATIXCameraZone : MonoBehaviour
    {
        [GALSATIXHeader("Type")]
        public eGALSATIXCameraPathType CamPathType;
        [GALSATIXHeader("Fixed Point Type")]
        public GALSATIXFixedAnchorPointItem FixedAnchorPointItem;
        [GALSATIXHeader("Static Path Type")]
        public GALSATIXStaticCamPathItem StaticCamPathItem;
        [GALSATIXHeader("Dynamic Path Type")]
        public GALSATIXDynamicCamPathItem DynamicCamPathItem;

        CameraPathAnimator _camPathAni;
        CameraPath _camPath;
        GALSATIXCamera _galsatixCamera;
        /// <summary>
        /// Holds the static path position last found by CalculatePercentage; it stays at 0 until
        /// that method runs.
        /// </summary>
        private float _lastPathPercent;
        Transform _targetTransform;
        #region 属性
        public Transform TargetTransform
        {
            set { _targetTransform = value; }
        }
        #endregion
        #region Methods
        // just in case we somehow forget to stop any active paths, stop the path ani on disable
        public void OnDisable()
        {
            if (null != _camPathAni)
                _camPathAni.Stop();
        }
        public void PlayStaticAlongPathAni(GALSATIXCamera cam)
        {
            _camPath = StaticCamPathItem.CamPath;
        }
        public void PlayDynamicAlongPathAni(GALSATIXCamera cam)
        {
            _galsatixCamera = cam;
            _camPathAni = DynamicCamPathItem.CamPathAni;
            _camPath = null != _camPathAni ? _camPathAni.cameraPath : null;
            if (null != _camPathAni)
            {
                // A new helper GameObject under the animator becomes the animated object, so the
                // path motion shows up in its local position, which GetPosOnCameraPath reads.
                GameObject bridge = new GameObject("_tmpBridge");
                bridge.transform.parent = _camPathAni.transform;
                _camPathAni.animationObject = bridge.transform;
                _camPathAni.playOnStart = false;
                // Plays a single pass from the start, aiming at the camera's target when the
                // animator orients toward a target.
                _camPathAni.animationMode = CameraPathAnimator.animationModes.once;
                if (_camPathAni.orientationMode == CameraPathAnimator.orientationModes.target)
                    _camPathAni.orientationTarget = cam.Target;
                _camPathAni.Seek(0f);
                _camPathAni.enabled = true;
                _camPathAni.Play();
            }
        }

        public Vector3 GetPosOnCameraPath()
        {
            if (CamPathType == eGALSATIXCameraPathType.DynamicAlongPath && null != _camPathAni && null != _camPathAni.animationObject)
                return _camPathAni.animationObject.transform.localPosition;
            else if (CamPathType == eGALSATIXCameraPathType.StaticAlongPath && null != _camPath)
                return _camPath.GetPathPosition(_lastPathPercent);
            // Returns a zero position, just as GetFOV returns 0, when the zone is in another mode
            // or its path data is missing.
            return Vector3.zero;
        }

        public float GetFOV()
        {
            if (CamPathType == eGALSATIXCameraPathType.DynamicAlongPath)
                return null != _camPathAni ? _camPathAni.CurrentFOV : 0;
            if (CamPathType == eGALSATIXCameraPathType.StaticAlongPath && null != _camPath)
                return _camPath.GetPathFOV(_lastPathPercent);
            return 0;
        }
        /// <summary>
        /// The target position is pushed forward by zOffset before the nearest path point is found,
        /// so the camera samples the path ahead of the target.
        /// </summary>
        public void CalculatePercentage()
        {
            if (CamPathType == eGALSATIXCameraPathType.StaticAlongPath && null != _camPath)
                _lastPathPercent = _camPath.GetNearestPoint(_targetTransform.position + _targetTransform.forward * StaticCamPathItem.zOffset);
        }
        #endregion
    }

    [System.Serializable]
    public class GALSATIXCameraZoneCtrlBase
    {
        public GALSATIXCameraZoneEdge _firstEdge;
        public GALSATIXCameraZoneEdge _secondEdge;
    }
    [System.Serializable]
    public class GALSATIXFixedAnchorPointItem : GALSATIXCameraZoneCtrlBase
    {
        public Transform FixedAnchorPoint;
        public float FOV = 60f;
    }
    [System.Serializable]
    public class GALSATIXStaticCamPathItem : GALSATIXCameraZoneCtrlBase
    {
        public CameraPath CamPath;
        public float zOffset = 0;
    }
    [System.Serializable]
    public class GALSATIXDynamicCamPathItem : GALSATIXCameraZoneCtrlBase
    {
        public CameraPathAnimator CamPathAni;
    }
}
