/*
 * Decides each heartbeat whether a racer should update, based on the race manager's current gaming
 * state. Start caches the RacingManager singleton and the setup and Rigidbody components, then
 * fills the list of allowed states. HeartBeating sets Updating true only while a manager exists
 * and its state is in that list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GALSATIX
{
    public class GALSATIXRacerBase : GALSATIXBaseItem
    {
        public GALSATIXRacerSetup RacerSetUp
        {
            get { return _racerSetup; }
        }
        
        [SerializeField]
        protected bool _isAIMode = false;
        
        public bool IsAIMode
        {
            get { return _isAIMode; }
            set { _isAIMode = value; }
        }

        protected RacingManager _racingMgr;
        protected GALSATIXRacerSetup _racerSetup;
        protected Rigidbody _rigidbody;

        protected List<eGamingState> _updatingStates = new List<eGamingState>();

		protected virtual void Start()
		{
            _racingMgr = RacingManager.Instance;
            _racerSetup = GetComponent<GALSATIXRacerSetup>();
			_rigidbody = GetComponent<Rigidbody>();
            SetUpdatingStates();
		}

        /// <summary>
        /// Called once from Start, and only Going is allowed by default; an override adds further
        /// states, and an override of Start that skips base leaves the list empty, so Updating
        /// stays false.
        /// </summary>
        protected virtual void SetUpdatingStates()
        {
            _updatingStates.Add(eGamingState.Going);
        }

        protected override void HeartBeating()
        {
            base.HeartBeating();
            Updating = (null == _racingMgr) ? false : (_updatingStates.Contains(_racingMgr.GamingState));
        }
	}
}
