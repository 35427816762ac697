/*
 * Nitro state for an NPC car that keeps full path-following weight and decides when to stop
 * boosting. With a target object it leaves once the target falls behind the car's heading; without
 * one it leaves when the AI picks a new car to overtake. An AIObstacleAvoidanceFinished message
 * about this car also ends it, and a jump is checked before all of these.
 */
using UnityEngine;

namespace GALSATIX
{
	/// <summary>
	/// 氮气状态
	/// </summary>
	public class GALSATIXNitroState : PRKFMSStateForCar
	{
		private float _distanceSqrToNitro = float.MaxValue;

		public GALSATIXNitroState ()
		{
			_stateID = eFMSStateID.Nitro;
		}

		#region PRKFMSStateForCar implementation
		public override void Reason (GameObject player, GameObject npc)
		{
			base.Reason (player, npc);

			if (HasTransitionToJumpingState ()) {
				return;
			}

			if (null != _npcSetup && null != _npcSetup.AICharacter) {
				if (null != _npcSetup.CarFMS.TargetGameObject) {

					var relativeTargetPosition = _npcSetup.CarFMS.TargetGameObject.transform.position - _npcSetup.AICharacter.Position;
					// The unit forward direction dotted with the unnormalized offset is negative
					// exactly when the target is more than 90 degrees off the heading; a target
					// straight behind gives a negative value, so only the sign matters.
					var cosRelativeAngle = Vector3.Dot (_npcSetup.AICharacter.NormalizedForwardVelocityDirection (), relativeTargetPosition);
					if (cosRelativeAngle < 0.0f) {
						GALSATIXLogs.ErrorFormat ("{0}:氮气状态-------------->正常状态!!!", _npcSetup.name);
						_npcSetup.CarFMS.SetTransition (eTransition.ForwardRangeDisapperanceNitro);
					}
				} else {
					var item = _npcSetup.RacerAI.DecisionItem;
					if (item.DecisionObjectType == eRadarDetectedObjectType.Player_NPCCar) {
						switch (item.DecisionType) {
						case eAIDecisionType.TargetToOvertake:
							GALSATIXLogs.WarningFormat ("提前退出氮气状态-------------->选择新的车辆超车");
							_npcSetup.CarFMS.SetTransition (eTransition.ForwardRangeDisapperanceNitro);
							break;
						case eAIDecisionType.TargetToDeceleration:
							GALSATIXLogs.WarningFormat ("提前退出氮气状态-------------->减速等待状态");
							break;
						}
					}
				}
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

		public override void RecvMessage (eFMSMessageID msgID, object argv)
		{
			base.RecvMessage (msgID, argv);
			if (msgID == eFMSMessageID.AIObstacleAvoidanceFinished) {
				// The argument is compared with this car's own GameObject, so another car
				// finishing its avoidance does not end this car's nitro.
				if (null != _npcSetup && ((argv as GameObject) == _npcSetup.gameObject)) {
					GALSATIXLogs.WarningFormat ("状态机：氮气状态-------------->正常状态");
					_npcSetup.CarFMS.SetTransition (eTransition.ForwardRangeDisapperanceNitro);
				}
			}
		}

		public override void DoBeforeEntering ()
		{
			base.DoBeforeEntering ();
			_distanceSqrToNitro = float.MaxValue;
		}
	}
}
