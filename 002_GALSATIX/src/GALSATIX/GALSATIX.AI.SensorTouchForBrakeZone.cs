using UnityEngine;

namespace GALSATIX
{
	public class GALSATIXSensorTouchForBrakeZone : GALSATIXSensorTouch
	{
		GALSATIXRacerAI racerAI;

		/// <summary>
		/// Fetches GALSATIXRacerAI from this GameObject once, then reuses the cached reference.
		/// </summary>
		void GetRacerAI()
		{
			if (null == racerAI) 
			{
				racerAI = this.GetComponent<GALSATIXRacerAI> ();
			}
		}
	}
}
