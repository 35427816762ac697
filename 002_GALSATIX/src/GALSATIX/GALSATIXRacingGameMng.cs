/*
 * Plain data holders posted through EventManager for racing events: a racer reaching the finish, a
 * change of gaming state, checkpoints, guide and key-point hints, and pre-acceleration.
 */
using UnityEngine;

namespace GALSATIX
{
	public class RacerReachingFinishPointParam : EventManager.EventParamInterface
	{
		public GALSATIXRacerData RacerData;
		
		public eRacingGameType RaceModal;
		
		public GameObject RacerGameObject;
	}
	public class RacingGameProgressState : EventManager.EventParamInterface
	{
		public eGamingState GamingState;
	}
	public class CheckPointParam : EventManager.EventParamInterface
	{
		/// <summary>
		/// Stays Unknown unless the poster sets a type.
		/// </summary>
		public eCheckPointType CheckPointType = eCheckPointType.Unknown;
		
		public int Lap;
		
		public bool IsBackward;
		
		public bool IsLastLap;
	}
	public class NewerGuideParam : EventManager.EventParamInterface
	{
		/// <summary>
		/// Stays -1 until the poster assigns a guide.
		/// </summary>
		public int GuideID = -1;
		
		public bool IsBackward;
	}
	public class KeyPointHintParam : EventManager.EventParamInterface
	{
		/// <summary>
		/// Stays -1 until the poster assigns a hint.
		/// </summary>
		public int KeyPointHintID = -1;
		
		public bool IsBackward;
	}
	public class GALSATIXPreAccelerateEvent : EventManager.EventParamInterface
	{
		public float lastingTime;
		public ePreAccelerateType preAccType;
		/// <summary>
		/// Both fields are fixed at construction.
		/// </summary>
		public GALSATIXPreAccelerateEvent(float _lastingTime, ePreAccelerateType _preAccType)
		{
			this.lastingTime = _lastingTime;
			this.preAccType = _preAccType;
		}
	}
}
