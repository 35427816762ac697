/*
 * Car state machine that owns the states of one AI racer. Init finds the object tagged Player,
 * builds the state graph in MakeFMS and sets a 0.1 tick interval. The states pass data to one
 * another through the shared target properties here: target object, detectable target, speed cap,
 * lane index and overtake start time. They change state through SetTransition. IndexUpdate drives
 * the current state's Reason and then Act, and DistributeMessage forwards messages to the active
 * state or to all of them.
 */
using UnityEngine;

namespace GALSATIX
{
	/// <summary>
	/// 赛车汽车有限状态管理器
	/// </summary>
	public class GALSATIXRacingCarFMS : GALSATIXAdvancedFMS
	{
		/// <summary>
		/// Passed to every state's Reason and Act as the player argument; it stays null if no
		/// object has the Player tag, and that failure is logged.
		/// </summary>
		public GameObject _player ;
		public GameObject TargetGameObject { get; set;}
		public GALSATIXDetectableObject TargetDetectableObject { get; set;}
		public float MaxSpeed { get; set;}			// 这个参数主要是用在躲车状态下的，超车失败，等待减速状态
		public bool IsForceOverTake { get; set;}
		/// <summary>
		/// Kept as a float so the overtake state can compare it with the racer's lane index using a
		/// 0.1 tolerance.
		/// </summary>
		public float TargetRoadlaneIndex { get; set;}
		public float RelaxedOverTakeFromTime { get; set;}
		
		private float _lastIndexUpdateTime = 0.0f ;

		public override void Init ()
		{
			base.Init () ;
			_player = GameObject.FindGameObjectWithTag ("Player") ;
			if (null == _player) 
				GALSATIXLogs.ErrorFormat ("Finding Player in RacingCarFMS failed!");

			MakeFMS () ;
			TickInterval = 0.1f ;
		}

		/// <summary>
		/// Does nothing unless Updating is set and a current state exists. Act reads _currentState
		/// again after Reason, so it runs on whatever state that field holds once Reason returns.
		/// </summary>
		public void IndexUpdate()
		{
			if (Updating && null != _currentState) {
				_currentState.Reason(_player, this.gameObject) ;
				_currentState.Act(_player, this.gameObject) ;
			}
		}

		/// <summary>
		/// Makes the FM.
		/// </summary>
		virtual protected void MakeFMS() {
			// 正常驾驶状态
			GALSATIXNormalDrivingState normalDrivingState = new GALSATIXNormalDrivingState () ;
			// Normal driving has six exits, and each other state has a transition back to normal
			// driving. Jumping can be reached from the normal, overtake, side-collision and nitro
			// states, while deceleration waiting only leaves on OvertakeTestingSuccess.
			normalDrivingState.AddTransition (eTransition.ForwardRangeHaveCar, eFMSStateID.OvertakeCar) ;
			normalDrivingState.AddTransition (eTransition.ForwardRangeHaveNitro, eFMSStateID.Nitro) ;
			normalDrivingState.AddTransition (eTransition.SideCollision, eFMSStateID.SideCollision) ;
			normalDrivingState.AddTransition (eTransition.Jumping, eFMSStateID.Jumping) ;
			normalDrivingState.AddTransition (eTransition.Destroyed, eFMSStateID.Destoyed) ;
			normalDrivingState.AddTransition (eTransition.OvertakeTestingFailed, eFMSStateID.DecelerationWaiting) ;

			// 超车状态
			GALSATIXOvertakeState overtakeState = new GALSATIXOvertakeState () ;
			overtakeState.AddTransition(eTransition.OvertakeFinish, eFMSStateID.NormalDriving) ;
			overtakeState.AddTransition (eTransition.Jumping, eFMSStateID.Jumping) ;
			overtakeState.AddTransition (eTransition.Destroyed, eFMSStateID.Destoyed) ;
			overtakeState.AddTransition (eTransition.OvertakeTestingFailed, eFMSStateID.DecelerationWaiting) ;

			// 车辆碰撞状态
			GALSATIXSideCollsionState sideCollisionState = new GALSATIXSideCollsionState () ;
			sideCollisionState.AddTransition(eTransition.SideSepration, eFMSStateID.NormalDriving) ;
			sideCollisionState.AddTransition (eTransition.Destroyed, eFMSStateID.Destoyed) ;
			sideCollisionState.AddTransition (eTransition.Jumping, eFMSStateID.Jumping) ;

			// 氮气状态
			GALSATIXNitroState nitroState = new GALSATIXNitroState () ;
			nitroState.AddTransition (eTransition.ForwardRangeDisapperanceNitro, eFMSStateID.NormalDriving);
			nitroState.AddTransition (eTransition.Destroyed, eFMSStateID.Destoyed) ;
			nitroState.AddTransition (eTransition.Jumping, eFMSStateID.Jumping) ;

			// 跳跃状态
			GALSATIXJumpingState jumpingState = new GALSATIXJumpingState () ;
			jumpingState.AddTransition(eTransition.OnFloor, eFMSStateID.NormalDriving) ;
			jumpingState.AddTransition (eTransition.Destroyed, eFMSStateID.Destoyed) ;

			// 破损状态
			GALSATIXDestroyedState destroyedState = new GALSATIXDestroyedState () ;
			destroyedState.AddTransition (eTransition.ResetFinish, eFMSStateID.NormalDriving) ;

			// 减速等待状态
			GALSATIXDecelerationWaitingState decelerationWaitingState = new GALSATIXDecelerationWaitingState () ;
			decelerationWaitingState.AddTransition (eTransition.OvertakeTestingSuccess, eFMSStateID.NormalDriving) ;

			AddState (normalDrivingState) ;
			AddState (overtakeState) ;
			AddState (sideCollisionState) ;
			AddState (nitroState) ;
			AddState (jumpingState) ;
			AddState (destroyedState) ;
			AddState (decelerationWaitingState) ;
		}

		/// <summary>
		/// Public entry point the states use to request a transition by name.
		/// </summary>
		public void SetTransition(eTransition trans) {
			PerformTransition (trans) ;
		}

		public void DistributeMessage(eFMSMessageID msgID, bool onlySendToActiveState, object argv = null)
		{
			// When true, only the current state receives the message, and nothing is sent if there
			// is none. When false, every registered state gets it, active or not, and null entries
			// are skipped.
			if (onlySendToActiveState) {
				if (_currentState != null) 
					_currentState.RecvMessage (msgID, argv) ;

			} else {
				foreach (PRKFMSStateBase state in _fmsStates) {
					if (null == state)
						continue ;
					state.RecvMessage(msgID, argv) ;
				}
			}
		}
	}
}
