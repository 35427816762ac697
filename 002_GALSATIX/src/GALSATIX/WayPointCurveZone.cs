/*
 * Slides this object between a waypoint's two side edges according to speed, using the
 * WayPointItem on the same object, which is found in Start.
 */
using UnityEngine;
namespace GALSATIX
{
    [ExecuteInEditMode]
    public class WayPointCurveZone : MonoBehaviour
    {
        [SerializeField]
        public WayPointItem _wpItem = null;
        [SerializeField]
        private float _lastSpeed = 0;
        public bool IsLeftMax = true;
        //外部设置的最小和最大速度
        [SerializeField]
        private float _minSpeed = 200F;
        [SerializeField]
        private float _maxSpeed = 500F;

        public float LastSpeed
        {
            set{ _lastSpeed = value; }
            get{ return _lastSpeed; }
        }

        void Start()
        {
            _wpItem = GetComponent<WayPointItem> ();
            if (null == _wpItem) 
            {
                GALSATIXLogs.ErrorFormat ("{0} GetComponent of WayPointItem failed!",gameObject.name);
            }
        }

        public Vector3 ResetRecalculatePos(float speed)
        {
            // Speed maps linearly between _minSpeed and _maxSpeed, and Lerp clamps to the range 0
            // to 1: with 200 and 500, a speed of 350 gives the midpoint, 100 the start edge and
            // 600 the end edge.
            float lerpValue = Mathf.Max (0, (speed - _minSpeed) / (_maxSpeed - _minSpeed));
            // When IsLeftMax is true, the object starts at the right edge and reaches the left
            // edge at top speed.
            Vector3 lerpPos = Vector3.Lerp (IsLeftMax ? _wpItem.RightSideEdgePos : _wpItem.LeftSideEdgePos,
                                  IsLeftMax ? _wpItem.LeftSideEdgePos : _wpItem.RightSideEdgePos,
                                  lerpValue);
            transform.position = lerpPos;
            return lerpPos;
        }
    }
}
