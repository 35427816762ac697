/*
 * Drifting state that derives straight from the abstract base rather than the car state, so it
 * caches no racer setups and listens for no collisions; its Reason and Act do nothing.
 */
using UnityEngine;

namespace GALSATIX
{
	/// <summary>
	/// Drifting state.
	/// </summary>
	public class GALSATIXDriftingState : PRKFMSStateBase
	{
		public GALSATIXDriftingState ()
		{
			_stateID = eFMSStateID.Drifting;
		}

		#region implemented abstract members of PRKFMSStateBase

		public override void Reason (GameObject player, GameObject npc)
		{
		}

		public override void Act (GameObject player, GameObject npc)
		{
		}
		#endregion

		public override void DoBeforeEntering ()
		{
			base.DoBeforeEntering ();
		}

		public override void DoBeforeLeaving ()
		{
			base.DoBeforeLeaving ();
		}
	}
}
