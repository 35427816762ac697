using System.Collections.Generic;
using UnityEngine;

namespace GALSATIX
{
	/// <summary>
	/// The "advanced" FMS is here, the state machine also has non-leaf states;
	/// Based on the main state, the message, the timed execution function, the state logic, the state action;
	/// </summary>
	public class GALSATIXAdvancedFMS : PRKFMSBase
	{
		/// <summary>
		/// The serialized ID mirrors the current state so it shows in the inspector.
		/// </summary>
		[SerializeField]
		protected eFMSStateID _currentStateID = eFMSStateID.NullStateID;
		/// <summary>
		/// 当前状态值. 它仅用于调试, 完全无视.
		/// </summary>
		/// <value>The current state I d.</value>
		public eFMSStateID CurrentStateID
		{
			get { return _currentStateID; }
		}

		protected PRKFMSStateBase _currentState = null;
		/// <summary>
		/// 当前状态
		/// </summary>
		/// <value>The current state.</value>
		public PRKFMSStateBase CurrentState
		{
			get { return _currentState; }
		}

		protected List<PRKFMSStateBase> _fmsStates = new List<PRKFMSStateBase> ();
		/// <summary>
		/// 向状态机中添加状态. 线性结构.
		/// </summary>
		/// <param name="state">State.</param>
		public void AddState(PRKFMSStateBase state)
		{
			if (state == null) {
				GALSATIXLogs.ErrorFormat("State to be pushed cannot be null!");
				return;
			}

			// The first state added becomes the current state.
			if (_fmsStates.Count == 0) {
				_fmsStates.Add (state);
				_currentState = state;
				_currentStateID = state.StateID;
				return;
			}

			// A state ID may appear only once. A duplicate is logged and dropped.
			foreach (var s in _fmsStates) {
				if (s.StateID == state.StateID) {
					GALSATIXLogs.ErrorFormat ("State id : {0} has be pushed into list!", state.StateID);
					return;
				}
			}
			_fmsStates.Add (state);
		}
		/// <summary>
		/// 删除指定ID的状态
		/// </summary>
		/// <param name="stateID">State I.</param>
		public void DeleteState(eFMSStateID stateID)
		{
			// Returns right after Remove, so the list is not changed while the loop keeps running.
			// Deleting the current state leaves _currentState pointing at the old object.
			foreach (var s in _fmsStates) {
				if (s.StateID == stateID) {
					_fmsStates.Remove (s);
					return;
				}
			}

			GALSATIXLogs.ErrorFormat ("State id :{0} is not in the states list!", stateID);
		}

		/// <summary>
		/// 执行状态跳出动作：本质上非线性结构。执行当前状态的OutputState函数获得输出状态ID.
		/// </summary>
		/// <param name="trans">Trans.</param>
		public void PerformTransition(eTransition trans)
		{
			if (trans == eTransition.NullTransition) {
				GALSATIXLogs.ErrorFormat ("Can not transiting to NullTransition state!");
				return;
			}

			// Requires that a first state has been added, because _currentState is used directly
			// here.
			var outputStateID = _currentState.GetOutputState (trans);
			if(outputStateID == eFMSStateID.NullStateID)
			{
				GALSATIXLogs.ErrorFormat ("State id of current state cannot be NullStateID!");
				return;
			}

			// The ID is set before the lookup, so it changes even when no registered state has
			// that ID, and then _currentState stays as it was.
			_currentStateID = outputStateID;

			foreach (var s in _fmsStates) {
				if (s.StateID == _currentStateID) {
					// The old state is left before the new one is entered. Because IDs are unique,
					// this runs at most once per call.
					_currentState.DoBeforeLeaving ();
					_currentState = s;
					_currentState.DoBeforeEntering ();
				}
			}
		}
	}
}
