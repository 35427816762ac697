/*
 * Side-collision state. The NPC keeps following its path at full weight while steering its target
 * lane toward the lane the player projects onto. It returns to normal driving once the collision
 * flag clears or the two cars are far enough apart.
 */
using UnityEngine;

namespace GALSATIX
{
	public class GALSATIXSideCollsionState : PRKFMSStateForCar
	{
		public GALSATIXSideCollsionState () : base()
		{
			_stateID = eFMSStateID.SideCollision;
		}
		
		public override void Reason(GameObject player, GameObject npc) 
		{
			// 优先执行完全的基类操作
			base.Reason (player, npc) ;
			
			if (HasTransitionToJumpingState())
				return;			

			if ((null != _npcSetup && null != _npcSetup.CarCollision && !_npcSetup.CarCollision.IsCollisionState) || IsSeprated()) {
				GALSATIXLogs.ErrorFormat("不再接触，别车状态--->正常状态");
				_npcSetup.CarFMS.SetTransition(eTransition.SideSepration) ;	
			}
		}

		public override void Act (GameObject player, GameObject npc)
		{
			// 优先执行完全的基类操作
			base.Act (player, npc) ;
			
			// 正常驾驶下，跟随标准路径点
			if (null != _npcSetup && null != _npcSetup.AICharacter && null != _npcSetup.TheCarPhysics 
			    && null != _playerSetup && null != _playerSetup.RacerAI && null != _playerSetup.AICharacter) {
				_npcSetup.SteeringFollowPath.Weight = 1.0f ;

				// Steers the NPC toward the player's projected lane.
				_npcSetup.RacerAI.TargetRoadLaneIndex = _playerSetup.WayPointPath.ProjectRoadLaneIndex() ;
			}
		}

		private bool IsSeprated()
		{
			if (null != _npcSetup && null != _npcSetup.AICharacter && null != _playerSetup && null != _playerSetup.AICharacter) {
				float combinedDiagonalLength = _npcSetup.AICharacter.DiagonalLength + _playerSetup.AICharacter.DiagonalLength ;
				// Comparing squared distances avoids a square root: diagonals of 4 and 5 give a
				// threshold of 81, so a gap of 10 (squared, 100) counts as separated.
				return (Vector3.SqrMagnitude(_npcSetup.transform.position - _playerSetup.transform.position) > combinedDiagonalLength*combinedDiagonalLength) ;
			}
			// Missing setup data counts as separated.
			return true ;
		}
	}
}
