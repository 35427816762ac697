using UnityEngine;

namespace GALSATIX
{
	/// <summary>
	/// GALSATIX: Finite State Machine Interface.
	/// </summary>
	public class PRKFMSBase : GALSATIXRacerBase
	{
	}
}
