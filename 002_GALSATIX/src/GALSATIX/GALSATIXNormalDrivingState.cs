/*
 * Normal driving state of a car's state machine. Each Reason call lets the base class run first
 * and stops early if a jump transition applies. It then reads the racer AI's current decision and
 * moves to the nitro, overtake or side-collision state. Act keeps the car on the standard path at
 * full weight and runs the nitro and ahead/behind speed adjustments every tick.
 */
using UnityEngine;

namespace GALSATIX
{
	public class GALSATIXNormalDrivingState : PRKFMSStateForCar
	{
		public GALSATIXNormalDrivingState () : base()
		{
			_stateID = eFMSStateID.NormalDriving ;
		}

		public override void Reason(GameObject player, GameObject npc) 
		{
			// 优先执行完全的基类操作
			base.Reason (player, npc) ;

			if (HasTransitionToJumpingState())
				return;

			// AIConfigData is checked because the overtake branch reads its evasion probability;
			// decision types not listed below leave the state unchanged.
			if (null != _npcSetup && null != _npcSetup.RacerAI && null != _npcSetup.RacerAI.AIConfigData) {
				PRKAIDecisionItem task = _npcSetup.RacerAI.DecisionItem ;
				switch(task.DecisionType) {
				case eAIDecisionType.TargetToNitro:{
						GALSATIXLogs.WarningFormat ("正常状态-------------->氮气状态");
						_npcSetup.RacerAI.OperateDecision () ;
						_npcSetup.CarFMS.TargetGameObject = task.TargetGameObject ;
						
						_npcSetup.CarFMS.SetTransition(eTransition.ForwardRangeHaveNitro) ;
					}
					break;
					
				// A forced overtake skips the probability roll. Otherwise the car only overtakes
				// when the roll against _fEvasionPossibility hits; on a miss it stays in normal
				// driving and the decision can be tried again on a later tick.
				case eAIDecisionType.TargetToOvertake:{
						// 第一步，进行概率判定
						if (task.ForceOverTake || GALSATIXRandom.IsHitProbability(_npcSetup.RacerAI.AIConfigData._fEvasionPossibility))
						{
							GALSATIXLogs.WarningFormat ("正常状态-->超车状态,概率测试通过!");
							_npcSetup.RacerAI.OperateDecision () ;
							_npcSetup.CarFMS.IsForceOverTake = task.ForceOverTake ;

							// 正式超车
							_npcSetup.CarFMS.TargetDetectableObject = task.DecisionDetableObject ;
							_npcSetup.CarFMS.TargetRoadlaneIndex = task.TargetRoadLaneIndex;
							// Start time for the overtake state's three-second timeout on forced
							// overtakes.
							_npcSetup.CarFMS.RelaxedOverTakeFromTime = Utils.GetGameRunningTime();
							_npcSetup.CarFMS.SetTransition(eTransition.ForwardRangeHaveCar) ;
						}
					}
					break;
				case eAIDecisionType.TargetToSideStuck:{
						GALSATIXLogs.WarningFormat ("正常状态-------------->别车状态");
						_npcSetup.CarFMS.SetTransition(eTransition.SideCollision) ;
					}
					break;
					}
			}
		}

		public override void Act (GameObject player, GameObject npc)
		{
			// 优先执行完全的基类操作
			base.Act (player, npc) ;

			// 正常驾驶下，跟随标准路径点
			if (null != _npcSetup)
				_npcSetup.SteeringFollowPath.Weight = 1.0f ;

			CalculateUsingNitro () ;
			CalculateAheadDecBehindAcc () ;
		}

		public override void DoBeforeEntering ()
		{
			base.DoBeforeEntering ();
			// Both flags are re-armed every time this state is entered.
			_canTriggerAheadDes = true ;
			_canTriggerBehindAcc = true ;
		}
	}
}
