/*
 * Overtake state. While a target car is set, Reason ends the overtake once that car is behind; a
 * forced overtake also ends once the lane is reached or three seconds pass. With no target, Reason
 * either accepts a new car to pass or drops to deceleration waiting. Leaving the state sets the
 * racer's lane index back to the followed lane.
 */
using UnityEngine;

namespace GALSATIX
{
	public class GALSATIXOvertakeState : PRKFMSStateForCar
	{
		public GALSATIXOvertakeState () : base()
		{
			_stateID = eFMSStateID.OvertakeCar ;
		}

		public override void Reason(GameObject player, GameObject npc) 
		{
			// 优先执行完全的基类操作
			base.Reason (player, npc) ;

			if (HasTransitionToJumpingState())
				return;

			if (null != _npcSetup && null != _npcSetup.AICharacter && null != _npcSetup.CarFMS) {
				// 必须超一辆已经确认的对象(车辆)
				if (null != _npcSetup.CarFMS.TargetDetectableObject) {
					if (_npcSetup.CarFMS.IsForceOverTake) {
						// A forced overtake ends when the current lane is within 0.1 of the target
						// (for example 2.0 against 1.95) or when more than 3 seconds have run
						// since RelaxedOverTakeFromTime.
						if (Mathf.Abs (_npcSetup.CarFMS.TargetRoadlaneIndex - _npcSetup.RacerAI.RoadLaneIndex) < 0.1f || 
						    Utils.GetGameRunningTime() - _npcSetup.CarFMS.RelaxedOverTakeFromTime > 3.0f){
							GALSATIXLogs.ErrorFormat ("{0}Relax 躲车完成", new object[]{_npcSetup.name});
							_npcSetup.CarFMS.SetTransition (eTransition.OvertakeFinish);
						}
					}
					// 使用方向点乘
					Vector3 directionVector = _npcSetup.CarFMS.TargetDetectableObject.transform.position - _npcSetup.AICharacter.Position;
					// A negative dot product of the forward direction with the vector to the
					// target means the target is behind; a car 5 units straight behind gives -5.
					float rdotf = Vector3.Dot (_npcSetup.AICharacter.NormalizedForwardVelocityDirection (), directionVector);
					if (rdotf < 0.0f) {
						GALSATIXLogs.ErrorFormat ("{0}超车{1}完成!!!", new object[]{_npcSetup.name, _npcSetup.CarFMS.TargetDetectableObject.name});
						_npcSetup.CarFMS.SetTransition (eTransition.OvertakeFinish);
					}
				} else {
					// 超车状态下再次发现新的检测目标
					PRKAIDecisionItem task = _npcSetup.RacerAI.DecisionItem ;
					// Only decisions about the player or NPC cars are acted on here.
					if (task.DecisionObjectType == eRadarDetectedObjectType.Player_NPCCar){
						switch (task.DecisionType){
						case eAIDecisionType.TargetToOvertake:{
								// 发现超车目标
								if (_npcSetup.RacerAI.CanAvoidDetectedObject(task.DecisionDetableObject)) {
									GALSATIXLogs.WarningFormat ("超车状态-------------->选择新的车辆超车");
									_npcSetup.CarFMS.TargetDetectableObject = task.DecisionDetableObject ;
									_npcSetup.RacerAI.OperateDecision () ;
								}
							}
							break;
						case eAIDecisionType.TargetToDeceleration:{
								// 在超车过程中，发现无法避让的对象
								GALSATIXLogs.WarningFormat ("超车状态-------------->减速等待状态");
								// The decision's speed becomes the cap used by the deceleration
								// waiting state.
								_npcSetup.CarFMS.MaxSpeed = task.TargetSpeed ;
								_npcSetup.CarFMS.SetTransition(eTransition.OvertakeTestingFailed) ;
							}
							break;
						}
					}
				}				
			}
		}
		
		public override void Act (GameObject player, GameObject npc)
		{
			// 优先执行完全的基类操作
			base.Act (player, npc) ;
			
			if (null != _npcSetup) 
				_npcSetup.SteeringFollowPath.Weight = 1.0f ;
		}

		public override void DoBeforeLeaving ()
		{
			base.DoBeforeLeaving ();

			if (null != _npcSetup) {
				// Drops the lane used for the overtake so the car goes back to its followed lane.
				_npcSetup.RacerAI.RoadLaneIndex = _npcSetup.RacerAI.FollowedRoadLaneIndex ;
				GALSATIXLogs.ErrorFormat("ProjectRoadLaneIndex over take = {0}", new object[]{_npcSetup.RacerAI.RoadLaneIndex});
			}
		}
	}
}
