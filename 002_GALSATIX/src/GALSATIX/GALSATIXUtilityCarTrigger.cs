/*
 * Trigger zone that reports a racer entering it to UtilityCarTriggerAction, passing itself and the
 * racer's data. It does so only in PVP mode or for colliders whose root is tagged Player, only
 * while the lock is released, and only when the car moves along the zone's normal.
 */
using System;
using UnityEngine;
namespace GALSATIX
{
    public class GALSATIXUtilityCarTrigger : GALSATIXLockTriggerBase
    {

        public Action<GALSATIXUtilityCarTrigger, GALSATIXRacerData> UtilityCarTriggerAction;

        protected void OnTriggerEnter(Collider other)
        {
            if (!enabled ||
                null == other)
            {
                return;
            }

            InGamingControl control = ControlManager.GetControl<InGamingControl>();
            if (control.pvpControl.IsPVPMode || other.transform.root.gameObject.tag == "Player")
			{
	            if (IsTimerRelease)
	            {
	                // The lock starts before the components are checked, so any qualifying
	                // collider uses it up, even one without CarPhysics or a racer register.
	                StartTimeLock();
	                CarPhysics crtPhy = other.transform.root.gameObject.GetComponent<CarPhysics>();
	                GALSATIXRacerRegister racerRegister = other.transform.root.gameObject.GetComponent<GALSATIXRacerRegister>();
	                if (null != crtPhy &&
	                    null != racerRegister)
	                {
	                    //如果车辆是遇见了公共车，并且是打横车身，需要判断速度方向和物体法线
	                    float angleBetween = Vector3.Dot(NormalToZoneOffset(), crtPhy.VelocityVector);
	                    // A positive dot product means the velocity points along the world normal:
	                    // normal (0,0,1) with velocity (0,0,20) gives 20 and fires, while
	                    // (0,0,-20) gives -20 and is ignored.
	                    if (angleBetween > 0.0F) 
	                    {
	                        //遇到了公共车，废弃
	                        if (null != UtilityCarTriggerAction)
	                        {
	                            UtilityCarTriggerAction(this, racerRegister.RacerData);
	                        }
	                        GALSATIXLogs.ErrorFormat("OnTriggerEnter = {0}",other.transform.root.name);
	                    }
	                }
	            }
			}
        }
    }
}
