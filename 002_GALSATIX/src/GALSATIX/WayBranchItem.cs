/*
 * Waypoint branch component that holds a spline interpolator, a waypoint manager and a hidden
 * gizmo-icon flag.
 */
using UnityEngine;
namespace GALSATIX
{
    [AddComponentMenu("Racing Game Kit/Waypoint/WayBranch Item")]
    [ExecuteInEditMode]
    public class WayBranchItem : ItemBase
    {
        public SplineInterpolator SPInterpolator;
        public WayPointManager WPManager;
        [HideInInspector]
        public bool ShowIconGizmo = true;
    }
}
