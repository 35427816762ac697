/*
 * Lock trigger zone that carries a reference to a connected waypoint item.
 */
using UnityEngine;


namespace GALSATIX
{
    public class GALSATIXBranchZone :GALSATIXLockTriggerBase
    {
        public WayPointItem ConnectedWPItem;
    }
}
