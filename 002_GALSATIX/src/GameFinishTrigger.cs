/*
 * Finishes the race once, when the local player's car enters this trigger: the waypoint path above
 * the collider gets FinishGameFinish unless it is already finished.
 */
using GALSATIX;
using UnityEngine;

public class GameFinishTrigger : MonoBehaviour
{
	private bool isTrigger;
	
	private void Awake()
	{
		isTrigger = false;
	}
	private void OnTriggerEnter(Collider other)
	{
		if (isTrigger)
		{
			return;
		}
		CarPhysics carPhysics = other.transform.GetComponentInParent<CarPhysics>();
		if (carPhysics == null)
		{
			return;
		}
		if (!carPhysics.GetCarCharacter().IsMyself())
		{
			return;
		}
		// Set before the path lookup, so later entries are ignored even when no path was found.
		isTrigger = true;
		GALSATIXWayPointPath wayPointPath = other.transform.GetComponentInParent<GALSATIXWayPointPath>();
		if (wayPointPath != null)
		{
			if (wayPointPath.IsFinish())
			{
				return;
			}
			wayPointPath.FinishGameFinish();
		}
	}
}
