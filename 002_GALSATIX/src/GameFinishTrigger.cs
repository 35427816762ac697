using GALSATIX;
using UnityEngine;

/// <summary>
/// Finishes the race once, the first time the local player's car enters the trigger.
/// </summary>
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
		CarPhysics componentInParent = other.transform.GetComponentInParent<CarPhysics>();
		if (componentInParent == null)
		{
			return;
		}
		if (!componentInParent.GetCarCharacter().IsMyself())
		{
			return;
		}
		// Latched before the path check, so any later entries are ignored even when the path is
		// missing.
		isTrigger = true;
		GALSATIXWayPointPath componentInParent2 = other.transform.GetComponentInParent<GALSATIXWayPointPath>();
		if (componentInParent2 != null)
		{
			if (componentInParent2.IsFinish())
			{
				return;
			}
			componentInParent2.FinishGameFinish();
		}
	}
}
