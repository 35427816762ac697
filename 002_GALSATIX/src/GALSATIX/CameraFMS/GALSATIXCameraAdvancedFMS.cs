/*
 * Keeps a list of camera states with unique state ids and switches the current state when a
 * transition is performed. The first state passed to AddState becomes the current one, so AddState
 * must be called at least once before PerformTransition. PerformTransition asks the current state
 * which state id the transition leads to, records that id, then finds the registered state with
 * it. It calls DoBeforeLeaving on the old state and DoBeforeEntering on the new one. DeleteState
 * only removes a state from the list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GALSATIX.CameraFMS
{
    using CameraFMSStateMap = Dictionary<eCameraTransition, eCameraFMSStateID>;
    public class GALSATIXCameraAdvancedFMS : GALSATIXCameraFMSBase
    {
        #region members
        [SerializeField]
        protected eCameraFMSStateID _currentStateID;
        protected GALSATIXCameraFMSStateBase _currentState;
        protected List<GALSATIXCameraFMSStateBase> _fmsStates = new List<GALSATIXCameraFMSStateBase>();

        #endregion

        #region properties
        public eCameraFMSStateID CurrentStateID
        {
            get { return _currentStateID; }
        }
        public GALSATIXCameraFMSStateBase CurrentState
        {
            get { return _currentState; }
        }
        #endregion

        #region methods
        public void AddState(GALSATIXCameraFMSStateBase state)
        {
            if (state == null)
            {
                GALSATIXLogs.ErrorFormat("State to be pushed cannot be null!");
                return;
            }

            // Only the first state added sets _currentState and _currentStateID; later states are
            // appended, and a state whose StateID is already listed is logged and not added, so
            // ids in the list stay unique.
            if (_fmsStates.Count == 0)
            {
                _fmsStates.Add(state);
                _currentState = state;
                _currentStateID = state.StateID;
            }
            else
            {
                foreach (GALSATIXCameraFMSStateBase fmsState in _fmsStates)
                {
                    if (fmsState.StateID == state.StateID)
                    {
                        GALSATIXLogs.ErrorFormat("State id : {0} has be pushed into list!", state.StateID);
                        return;
                    }
                }
                _fmsStates.Add(state);
            }
        }
        /// <summary>
        /// Deleting the current state leaves _currentState and _currentStateID as they were.
        /// </summary>
        public void DeleteState(eCameraFMSStateID stateID)
        {
            foreach (var state in _fmsStates)
            {
                if (state.StateID == stateID)
                {
                    // The method returns right after Remove, so the foreach never continues over
                    // the changed list.
                    _fmsStates.Remove(state);
                    return;
                }
            }
            GALSATIXLogs.ErrorFormat("State id :{0} is not in the states list!", stateID);
        }

        public void PerformTransition(eCameraTransition trans)
        {
            if (trans == eCameraTransition.NullTransition)
            {
                GALSATIXLogs.ErrorFormat("Can not transiting to NullTransition state!");
                return;
            }

            // _currentState is only set by the first AddState call, so a state must have been
            // added before any transition.
            eCameraFMSStateID stateId = _currentState.GetOutputState(trans);
            if (stateId == eCameraFMSStateID.NullStateID)
            {
                GALSATIXLogs.ErrorFormat("State id of current state cannot be NullStateID!");
                return;
            }

            // The id is stored before the lookup, so it changes even when no listed state has that
            // id.
            _currentStateID = stateId;

            // Ids are unique, so at most one listed state matches and the leave/enter hooks run at
            // most once per call.
            foreach (var fmsState in _fmsStates)
            {
                if (fmsState.StateID == _currentStateID)
                {
                    _currentState.DoBeforeLeaving();
                    _currentState = fmsState;
                    _currentState.DoBeforeEntering();
                }
            }
        }

        #endregion
    }
}
