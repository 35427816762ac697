using System;
using System.Collections.Generic;
using UnityEngine;

namespace GALSATIX
{
	/// <summary>
	/// Base state of the finite state machine:
	/// 1. Callback analysis: judgment, acceleration and other callbacks;
	/// 2. Transition: Transition logic, the state machine performs state transitions based on the conversion logic of the state;
	/// </summary>
	public abstract class PRKFMSStateBase
	{
		#region 状态属性
		protected eFMSStateID _stateID = eFMSStateID.NullStateID;
		/// <summary>
		/// 当前状态值
		/// </summary>
		/// <value>The state I.</value>
		public eFMSStateID StateID
		{
			get { return _stateID; }
		}
		#endregion


		#region 状态切换机制
		/// <summary>
		/// A state transition table can be configured for each state.
		/// </summary>
		/// <param name="trans">Trans.</param>
		/// <param name="stateID">State I.</param>
		public void AddTransition(eTransition trans, eFMSStateID stateID)
		{
			// Null values are rejected for both keys and targets so that GetOutputState can use
			// NullStateID to mean no transition.
			if (trans == eTransition.NullTransition) {
				GALSATIXLogs.ErrorFormat ("Transition cannot be NullTransition!");
				return;
			}
			if (stateID == eFMSStateID.NullStateID) {
				GALSATIXLogs.ErrorFormat ("FMS state id cannot be NullStateID");
				return;
			}
			// Check whether to exist, if present, return directly
			if (map.ContainsKey (trans)) {
				GALSATIXLogs.ErrorFormat ("Transition of :{0} has been included!", trans);
				return;
			}
			map.Add (trans, stateID);
		}
		/// <summary>
		/// Delete the state of the specified conversion
		/// </summary>
		/// <param name="trans">Trans.</param>
		public void DeleteTransition(eTransition trans)
		{
			if (trans == eTransition.NullTransition) {
				GALSATIXLogs.ErrorFormat ("Transition cannot be NullTransition!");
				return;
			}
			// Remove it if present
			if (map.ContainsKey (trans)) {
				map.Remove (trans);
				return;
			}
		}


		/// <summary>
		/// 状态跳转表
		/// </summary>
		protected Dictionary<eTransition, eFMSStateID> map = new Dictionary<eTransition, eFMSStateID>();
		/// <summary>
		/// 获取状态本身的输出状态
		/// </summary>
		/// <returns>The output state.</returns>
		/// <param name="trans">Trans.</param>
		public eFMSStateID GetOutputState(eTransition trans)
		{
			if (map.ContainsKey (trans)) {
				return map [trans];
			}
			// NullStateID signals that this state has no such transition.
			return eFMSStateID.NullStateID;
		}
		#endregion


		#region 状态转换逻辑——钩子函数
		/// <summary>
		/// 进入状态之前执行的函数
		/// </summary>
		public virtual void DoBeforeEntering()
		{
			
		}
		/// <summary>
		/// 检测决策函数
		/// </summary>
		/// <param name="player">Player.</param>
		/// <param name="npc">Npc.</param>
		public abstract void Reason(GameObject player, GameObject npc);


		/// <summary>
		/// 离开状态之前执行的函数
		/// </summary>
		public virtual void DoBeforeLeaving()
		{
			// Every leave is logged at error level unless a subclass skips the base call.
			GALSATIXLogs.ErrorFormat ("FMS Leaving state = {0}", StateID);
		}
		/// <summary>
		/// 状态执行函数
		/// </summary>
		/// <param name="player">Player.</param>
		/// <param name="npc">Npc.</param>
		public abstract void Act(GameObject player, GameObject npc);
		#endregion


		#region 消息传递——状态机非阻塞性核心
		public virtual void RecvMessage(eFMSMessageID msgID, System.Object argv)
		{
			// Allow subclasses to extend.
		}
		#endregion
	}
}
