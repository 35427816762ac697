/*
 * Overrides Notify with an empty body, so notifications do nothing.
 */
using UnityEngine;

namespace GALSATIX
{
    public class GALSATIXSensorTouch : GALSATIXSensorBase
    {
        public override void Notify(GALSATIXTriggerBase trigger)
        {
        }
    }
}
