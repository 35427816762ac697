/*
 * Marks a camera zone edge, with its edge type, on a box collider.
 */
using UnityEngine;

namespace GALSATIX
{
	[RequireComponent(typeof(BoxCollider))]
	public class GALSATIXCameraZoneEdge : GALSATIXLockTriggerBase
	{
		[GALSATIXHeader("Edge Type")]
        public eCameraZoneEdgeType EdgeType;
	}
}
