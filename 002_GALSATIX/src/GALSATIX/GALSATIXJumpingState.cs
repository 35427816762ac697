/*
 * Airborne state for an NPC car: Act keeps full path-following weight, and Reason requests OnFloor
 * once the car is grounded, which IsOnGround also reports when the car has no physics.
 */
using UnityEngine;

namespace GALSATIX
{
	/// <summary>
	/// Jumping ready.
	/// </summary>
	public class GALSATIXJumpingState : PRKFMSStateForCar
	{
		public GALSATIXJumpingState ()
		{
			_stateID = eFMSStateID.Jumping;
		}

		#region PRKFMSStateForCar implementation
		public override void Reason (GameObject player, GameObject npc)
		{
			base.Reason (player, npc);

			if (IsOnGround ()) {
				GALSATIXLogs.WarningFormat ("从跳跃状态切换到正常状态");
				_npcSetup.CarFMS.SetTransition (eTransition.OnFloor);
			}
		}

		public override void Act (GameObject player, GameObject npc)
		{
			base.Act (player, npc);

			if (null != _npcSetup) {
				_npcSetup.SteeringFollowPath.Weight = 1.0f;
			}
		}
		#endregion
	}
}
