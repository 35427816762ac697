/*
 * Chasing state for an NPC car: it only sets its ID and leaves Reason and Act to the car base
 * state, which refreshes the cached racer setups.
 */
using UnityEngine;

namespace GALSATIX
{
	/// <summary>
	/// 追赶状态
	/// </summary>
	public class GALSATIXChasingState : PRKFMSStateForCar
	{
		public GALSATIXChasingState ()
		{
			_stateID = eFMSStateID.Chasing;
		}

		#region PRKFMSStateBase implementation
		public override void Reason (GameObject player, GameObject npc)
		{
			base.Reason (player, npc);
		}

		public override void Act (GameObject player, GameObject npc)
		{
			base.Act (player, npc);
		}
		#endregion
	}
}
