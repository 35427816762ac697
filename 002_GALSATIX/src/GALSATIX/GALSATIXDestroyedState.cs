/*
 * Crashed state for an NPC car: path following is switched off (weight 0) while it lasts, and
 * Reason requests ResetFinish as soon as the car physics reports a Normal drive state again.
 */
using UnityEngine;

namespace GALSATIX
{
	/// <summary>
	/// 撞毁状态
	/// </summary>
	public class GALSATIXDestroyedState : PRKFMSStateForCar
	{
		public GALSATIXDestroyedState ()
		{
			_stateID = eFMSStateID.Destoyed;
		}
		#region PRKFMSStateBase implementation

		public override void Reason (GameObject player, GameObject npc)
		{
			base.Reason (player, npc);

			if (null != _npcSetup && null != _npcSetup.TheCarPhysics && _npcSetup.TheCarPhysics.DriveState == eDriveState.Normal) {
				GALSATIXLogs.WarningFormat ("切换到正常状态");
				_npcSetup.CarFMS.SetTransition (eTransition.ResetFinish);
			}
		}

		public override void Act (GameObject player, GameObject npc)
		{
			base.Act (player, npc);

			if (null != _npcSetup) {
				_npcSetup.SteeringFollowPath.Weight = 0.0f;
			}
		}
		#endregion
	}
}
