/*
 * Watches trigger contacts with camera zone edges and tells the singleton GALSATIXCamera to switch
 * into or out of a zone's camera path mode. Enter and exit both require the camera's path type
 * mask to include the fixed-position, static-path or dynamic-path bit. They then use the sign of
 * the car's velocity against the edge's zone-facing normal to tell the direction of travel. An
 * edge fires only when its type allows a start or an end and its timer lock has been released;
 * firing starts the lock again, so one crossing switches only once.
 */
using UnityEngine;

namespace GALSATIX
{
    public class GALSATIXCameraTrigger : GALSATIXBaseItem
    {
        public GALSATIXCameraTrigger()
        {

        }
        protected void OnTriggerEnter(Collider other)
        {
            // Only edge colliders carrying GALSATIXCameraZoneEdge are handled; anything else is
            // ignored.
            if (!enabled || null == other || null == GALSATIXCamera.Instance)
                return;
            GALSATIXCameraZoneEdge zoneEvent = other.GetComponent<GALSATIXCameraZoneEdge>();
            if (null == zoneEvent)
                return;
            // only switch camera for certain items on or off
            if ((GALSATIXCamera.Instance.CameraPathTypeMask & (int)eGALSATIXCameraPathType.FixedPosition) > 0
            || (GALSATIXCamera.Instance.CameraPathTypeMask & (int)eGALSATIXCameraPathType.StaticAlongPath) > 0
            || (GALSATIXCamera.Instance.CameraPathTypeMask & (int)eGALSATIXCameraPathType.DynamicAlongPath) > 0)
            {
                // A positive dot product means the car moves toward the zone side. For example,
                // velocity (0,0,10) against normal (0,0,1) gives 10, so an enter event counts,
                // while an exit event with the same motion is ignored.
                float dotResult = Vector3.Dot(GALSATIXCamera.Instance.ActiveCarPhysics.VelocityVector, zoneEvent.NormalToZoneOffset());
                if (dotResult > 0)
                {
                    if (zoneEvent.EdgeType == eCameraZoneEdgeType.Both || zoneEvent.EdgeType == eCameraZoneEdgeType.OnlyStart)
                    {
                        if (zoneEvent.IsTimerRelease)
                        {
                            zoneEvent.StartTimeLock();
                            GALSATIXLogs.ErrorFormat("触发进入CameraZone = {0}", zoneEvent.name);
                            // Expects the edge's parent to carry the GALSATIXCameraZone.
                            GALSATIXCamera.Instance.SwitchingCameraPathType(other.transform.parent.GetComponent<GALSATIXCameraZone>(), true);
                        }
                    }
                }
            }
        }
        public void OnTriggerExit(Collider other)
        {
            if (!enabled || null == other || null == GALSATIXCamera.Instance)
                return;
            GALSATIXCameraZoneEdge zoneEvent = other.GetComponent<GALSATIXCameraZoneEdge>();
            if (null == zoneEvent)
                return;
            // only switch camera for certain items on or off
            if ((GALSATIXCamera.Instance.CameraPathTypeMask & (int)eGALSATIXCameraPathType.FixedPosition) > 0
            || (GALSATIXCamera.Instance.CameraPathTypeMask & (int)eGALSATIXCameraPathType.StaticAlongPath) > 0
            || (GALSATIXCamera.Instance.CameraPathTypeMask & (int)eGALSATIXCameraPathType.DynamicAlongPath) > 0)
            {
                float dotResult = Vector3.Dot(GALSATIXCamera.Instance.ActiveCarPhysics.VelocityVector, zoneEvent.NormalToZoneOffset());
                // An exit counts only for a non-positive dot product, so leaving an edge while
                // still heading into the zone does not switch back.
                if (dotResult <= 0)
                {
                    if (zoneEvent.EdgeType == eCameraZoneEdgeType.Both || zoneEvent.EdgeType == eCameraZoneEdgeType.OnlyEnd)
                    {
                        if (zoneEvent.IsTimerRelease)
                        {
                            zoneEvent.StartTimeLock();
                            GALSATIXLogs.ErrorFormat("触发离开CameraZone = {0}", zoneEvent.name);
                            GALSATIXCamera.Instance.SwitchingCameraPathType(other.transform.parent.GetComponent<GALSATIXCameraZone>(), false);
                        }
                    }
                }
            }
        }
    }
}
