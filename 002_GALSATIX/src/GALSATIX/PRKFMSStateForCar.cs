/*
 * Shared base for NPC car states. Reason and Act first refresh the cached player and NPC setups
 * from the GameObjects passed in, so subclasses call the base before touching _npcSetup. It also
 * holds helpers the subclasses call: nitro timing run as coroutines on the NPC, max-speed changes
 * relative to the player, ground and jump checks, and a collision listener that requests the
 * Destroyed transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GALSATIX
{



	/// <summary>
	/// 接受碰撞事件
	/// FMS for Car state包nitro、决策等
	/// </summary>
	public class PRKFMSStateForCar : PRKFMSStateBase, EventManager.EventProcessInterface
	{
		/// <summary>
		/// Cached setups are replaced only when a different GameObject is passed in, which saves a
		/// GetComponent call on every tick.
		/// </summary>
		protected GALSATIXRacerSetup _playerSetup;
		protected GALSATIXRacerSetup _npcSetup;

		protected bool _hasUsedStartNitro;
		protected float _checkNitroTimer;

		protected bool _hasRegisterEvent = false;

		/// <summary>
		/// These flags give CalculateAheadDecBehindAcc hysteresis: each is cleared when its speed
		/// change fires and set again only once the car is back near the player.
		/// </summary>
		protected bool _canTriggerAheadDes = true;
		protected bool _canTriggerBehindAcc = true;

		public PRKFMSStateForCar ()
		{
		}

		#region PRKFMSStateBase implementation
		public override void Reason (GameObject player, GameObject npc)
		{
			UpdatePlayerAndNPCSetup (player, npc);
		}



		public override void Act (GameObject player, GameObject npc)
		{
			UpdatePlayerAndNPCSetup (player, npc);
		}

		public override void DoBeforeEntering ()
		{
			base.DoBeforeEntering ();
			GALSATIXLogs.WarningFormat ("DoBeforeEntering for id:" + _stateID);
		}
		#endregion

		/// <summary>
		/// 更新NPCCarSetup
		/// </summary>
		/// <param name="npc">Npc.</param>
		protected void UpdateNPCSetUp(GameObject npc)
		{
			if (null == _npcSetup || _npcSetup.gameObject != npc) {

				_npcSetup = npc.GetComponent<GALSATIXRacerSetup> ();

				// Registration happens once per state instance, so every car state that has run
				// receives collision events and filters them in ProcessEvent.
				if (!_hasRegisterEvent) {
					EventManager.RegisterEvent (eEventDefine.EventType_NPCCarCollision, this);
					_hasRegisterEvent = true;
				}
			}
		}

		protected void UpdatePlayerSetup(GameObject player)
		{
			if (null == player) {
				return;
			}
			if (null == _playerSetup || _playerSetup.gameObject != player) {
				_playerSetup = player.GetComponent<GALSATIXRacerSetup> ();
			}
		}

		protected void UpdatePlayerAndNPCSetup(GameObject player, GameObject npc)
		{
			UpdatePlayerSetup (player);
			UpdateNPCSetUp (npc);
		}


		/// <summary>
		/// Nitro usage of the NPC car AI.
		/// </summary>
		protected virtual void CalculateUsingNitro()
		{
			// Nitro logic runs only for a started, unfinished, non-player racer that has AI config
			// data.
			if (null == _npcSetup || null == _npcSetup.RacerRegister 
				|| !_npcSetup.RacerRegister.IsRacerStarted || _npcSetup.RacerRegister.IsRacerFinished
				|| _npcSetup.RacerRegister.IsPlayer || _npcSetup.RacerAI.AIConfigData == null) {
				return;
			}

			// First, start nitrogen at the starting point
			if (!_hasUsedStartNitro) {
				// The coroutines run on the NPC's MonoBehaviour because this state is a plain
				// class.
				_npcSetup.StartCoroutine (UserStartNitro (1.0f));
				_hasUsedStartNitro = true;
			} else {
				// Example: with a TickInterval of 0.25 and a check interval of 2, the timer
				// reaches 2.0 after 8 ticks and the test is strictly greater, so the chance roll
				// starts on the 9th tick.
				_checkNitroTimer += _npcSetup.CarFMS.TickInterval;
				if (_checkNitroTimer > _npcSetup.RacerAI.AIConfigData._fNitroCheckInterval) {
					_npcSetup.StartCoroutine (UserChanceNitro (1.0f));
					_checkNitroTimer = 0.0f;
				}
			}
		}

		/// <summary>
		/// Nitrogen takes effect at the start.
		/// </summary>
		/// <returns>The start nitro.</returns>
		/// <param name="dt">Dt.</param>
		private IEnumerator UserStartNitro(float dt)
		{
			if (null == _npcSetup.RacerRegister) {
				yield return 0;
			}

			// The level is set to 1 for dt seconds, then to 4; CalculateUsingNitro passes dt = 1.
			_npcSetup.RacerRegister.CharacterRef._carControl.FillFullNitro ();
			_npcSetup.RacerRegister.CharacterRef._carControl.SetNPCNitroLevel (1);
			yield return new WaitForSeconds (dt);

			_npcSetup.RacerRegister.CharacterRef._carControl.SetNPCNitroLevel (4);
		}

		/// <summary>
		/// NPC car random use of nitrogen.
		/// </summary>
		/// <returns>The chance nitro.</returns>
		/// <param name="dt">Dt.</param>
		private IEnumerator UserChanceNitro(float dt)
		{
			if (null == _npcSetup.RacerRegister) {
				yield return 0;
			}

			var useNitro = false;
			// The checks run in order: a car far enough behind the player always boosts, otherwise
			// a tank below the minimum skips the roll, otherwise a random roll decides.
			if (_npcSetup.RacerRegister.GetDistanceToPlayer () > _npcSetup.RacerAI.AIConfigData._fMustUsingNitroBehindDistance) {
				GALSATIXLogs.ErrorFormat ("{0}落后{1}米以上，必然使用完美氮气！！！", _npcSetup.name, _npcSetup.RacerAI.AIConfigData._fMustUsingNitroBehindDistance);
				useNitro = true;
			} else if (_npcSetup.RacerRegister.CharacterRef.GetN2OPercentage () < _npcSetup.RacerAI.AIConfigData._fUsingNitroMinValue / 100.0f) {
				GALSATIXLogs.ErrorFormat ("{0}氮气当前百分比:{1}小于要求百分比:{2},跳过逻辑", _npcSetup.name, _npcSetup.RacerRegister.CharacterRef.GetN2OPercentage (), _npcSetup.RacerAI.AIConfigData._fUsingNitroMinValue / 100.0f);
				yield return 0;
			} else if (GALSATIXRandom.IsHitProbability (_npcSetup.RacerAI.AIConfigData._fUsingNitroPossibility)) {
				GALSATIXLogs.ErrorFormat ("{0}随机使用完美氮气成功！！！", _npcSetup.name);
				useNitro = true;
			} else {
				GALSATIXLogs.ErrorFormat ("{0}随机使用完美氮气失败！！！", _npcSetup.name);
			}


			if (useNitro) {
				_npcSetup.RacerRegister.CharacterRef._carControl.SetNPCNitroLevel (1);
				yield return new WaitForSeconds (dt);

				_npcSetup.RacerRegister.CharacterRef._carControl.SetNPCNitroLevel (4);
			}
		}





		// === NPC vehicle estimation speed ==============

		/// <summary>
		/// With player as the benchmark, NPC ahead may decelerate and NPC behind may accelerate.
		/// </summary>
		protected virtual void CalculateAheadDecBehindAcc()
		{
			if (null == _playerSetup || null == _npcSetup || null == _playerSetup.RacerRegister || null == _npcSetup.RacerRegister|| _npcSetup.RacerAI.AIConfigData == null) {
				return;
			}

			// A positive dis means the player has more lap distance left, so the NPC is ahead; a
			// negative dis means the NPC is behind.
			var dis = _playerSetup.RacerRegister.RacerData.TotalLapLeftDistance - _npcSetup.RacerRegister.RacerData.TotalLapLeftDistance;
			// Example with a start distance of 50 and a stop distance of 10: at dis 60 the NPC
			// gets one chance to slow down and the flag is cleared, and the original cap comes
			// back only when dis falls into the range from 0 to 10. The behind branches mirror
			// this with negative distances.
			if (dis > _npcSetup.RacerAI.AIConfigData._fDecStratDistance && _canTriggerAheadDes) {
				SetAheadChanceMaxSpeed ();
				_canTriggerAheadDes = false;
			} else if (dis > 0.0f && dis < _npcSetup.RacerAI.AIConfigData._fDecStopDistance && !_canTriggerAheadDes) {
				ResetInitMaxSpeed ();
				_canTriggerAheadDes = true;
			} else if (dis < -_npcSetup.RacerAI.AIConfigData._fAccStratDistance && _canTriggerBehindAcc) {
				SetBehindChanceMaxSpeed ();
				_canTriggerBehindAcc = false;
			} else if (dis < 0.0f && dis > -_npcSetup.RacerAI.AIConfigData._fAccStopDistance && !_canTriggerBehindAcc) {
				ResetInitMaxSpeed ();
				_canTriggerBehindAcc = true;
			}
		}


		private void SetMaxSpeed(float speed)
		{
			if (null == _npcSetup || null == _npcSetup.RacerRegister) {
				return;
			}
			_npcSetup.TheCarPhysics.SetMaxSpeed (speed);
		}

		private void ResetInitMaxSpeed()
		{
			if (null == _npcSetup || null == _npcSetup.AICharacter) {
				return; 
			}
			// The base cap is the AI character's MaxSpeed scaled by 3.6, the same base the ahead
			// and behind caps use.
			SetMaxSpeed (_npcSetup.AICharacter.MaxSpeed * 3.6f);
		}

		private void SetAheadChanceMaxSpeed()
		{
			if (null == _npcSetup || null == _npcSetup.RacerRegister) {
				return;
			}

			// The caller clears its flag even when this roll misses. Example: a MaxSpeed of 50
			// gives a base of 180, and a 20 percent decrease caps the car at 144.
			if (GALSATIXRandom.IsHitProbability (_npcSetup.RacerAI.AIConfigData._fDecPossibility)) {
				SetMaxSpeed (_npcSetup.AICharacter.MaxSpeed * 3.6f * (1.0f - _npcSetup.RacerAI.AIConfigData._fDecPercentage / 100.0f));
			}
		}

		private void SetBehindChanceMaxSpeed()
		{
			if (null == _npcSetup || null == _npcSetup.RacerRegister) {
				return;
			}

			if (GALSATIXRandom.IsHitProbability (_npcSetup.RacerAI.AIConfigData._fAccPossibility)) {
				// Example: a base of 180 with a 10 percent increase gives a cap of 198.
				SetMaxSpeed (_npcSetup.AICharacter.MaxSpeed * 3.6f * (1.0f + _npcSetup.RacerAI.AIConfigData._fAccPercentage / 100.0f));
			}
		}





		#region EventManager.EventProcessInterface implementation
		/// <summary>
		/// Switches to the destroyed state when this NPC car collides.
		/// </summary>
		/// <param name="evt">Evt.</param>
		/// <param name="param">Parameter.</param>
		public void ProcessEvent (eEventDefine evt, EventManager.EventParamInterface param)
		{
			if (evt != eEventDefine.EventType_NPCCarCollision) {
				return;
			}

			var npcParam = param as PRKNPCCarCollisionParam;
			if (npcParam == null) {
				return;
			}

			// Only collisions reported for this state's own NPC transform count, and the Destroyed
			// state itself ignores the event.
			if (null != _npcSetup && npcParam.NPCCarTransform == _npcSetup.transform && StateID != eFMSStateID.Destoyed) {
				StartDestroyed ();
			}
		}

		/// <summary>
		/// 跳转到撞毁状态
		/// </summary>
		protected virtual void StartDestroyed ()
		{
			if (null != _npcSetup && null != _npcSetup.CarFMS) {
				GALSATIXLogs.WarningFormat ("切换到撞毁状态");
				_npcSetup.CarFMS.SetTransition (eTransition.Destroyed);
			}
		}

		protected virtual bool IsOnGround ()
		{
			// Without car physics the car counts as grounded, so no state requests Jumping and the
			// Jumping state can leave.
			if (null == _npcSetup || null == _npcSetup.TheCarPhysics) {
				return true;
			}
			return _npcSetup.TheCarPhysics.IsGrounded;
		}

		protected virtual bool HasTransitionToJumpingState()
		{
			if (null != _npcSetup && null != _npcSetup.CarFMS && !IsOnGround ()) {
				GALSATIXLogs.WarningFormat ("切换到跳跃状态");
				_npcSetup.CarFMS.SetTransition (eTransition.Jumping);
				return true;
			}
			return false;
		}

		protected virtual void ResetMaxSpeed ()
		{
			if (null != _npcSetup) {
				// This restores the physics' own m_MaxSpeed, unlike ResetInitMaxSpeed, which takes
				// the cap from the AI character.
				_npcSetup.TheCarPhysics.SetMaxSpeed ((float)_npcSetup.TheCarPhysics.m_MaxSpeed);
			}
		}

		#endregion
	}

}
