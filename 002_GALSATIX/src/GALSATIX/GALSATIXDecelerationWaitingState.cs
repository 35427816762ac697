/*
 * Decelerate-and-wait state for an NPC car. Each Act turns on the physics' quick braking, capped
 * at the FMS max speed, with full path-following weight. Reason leaves the state once the AI's
 * decision is no longer to overtake, or once the car leaves the ground.
 */
using UnityEngine;

namespace GALSATIX
{
	/// <summary>
	/// 减速等待状态
	/// </summary>
	public class GALSATIXDecelerationWaitingState : PRKFMSStateForCar
	{
		public GALSATIXDecelerationWaitingState ()
		{
			_stateID = eFMSStateID.DecelerationWaiting;
		}

		#region PRKFMSStateBase implementation
		public override void Reason (GameObject player, GameObject npc)
		{
			base.Reason (player, npc);

			// Leaving the ground takes precedence: once Jumping is requested, the overtake check
			// is skipped for this tick.
			if (HasTransitionToJumpingState ()) {
				return;
			}

			// 当前决策不再是超车时恢复正常
			if (null != _npcSetup && null != _npcSetup.RacerAI) {
				var item = _npcSetup.RacerAI.DecisionItem;
				if (item.DecisionType != eAIDecisionType.TargetToOvertake) {
					GALSATIXLogs.WarningFormat ("减速等待状态-------------->正常状态");
					// The state this leads to comes from this state's transition map;
					// DoBeforeLeaving then undoes the braking.
					_npcSetup.CarFMS.SetTransition (eTransition.OvertakeTestingSuccess);
				}
			}
		}

		public override void Act (GameObject player, GameObject npc)
		{
			base.Act (player, npc);

			if (null != _npcSetup) {
				_npcSetup.SteeringFollowPath.Weight = 1.0f;
				_npcSetup.TheCarPhysics.IsAIQuickBraking = true;
				_npcSetup.TheCarPhysics.AIQuickBrakingMaxSpeed = _npcSetup.CarFMS.MaxSpeed;

				GALSATIXLogs.ErrorFormat ("{0}开始快速刹车——————————————————————————————", _npcSetup.name);
			}
		}

		public override void DoBeforeLeaving ()
		{
			base.DoBeforeLeaving ();

			if (null != _npcSetup) {
				GALSATIXLogs.ErrorFormat ("{0}离开减速等待状态", _npcSetup.name);
				// Quick braking has to be switched off and the physics cap restored here, or the
				// braking cap would carry into the next state.
				_npcSetup.TheCarPhysics.IsAIQuickBraking = false;
				ResetMaxSpeed ();
			}
		}
		#endregion
	}
}
