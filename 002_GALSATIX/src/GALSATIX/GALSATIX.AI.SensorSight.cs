using UnityEngine;

namespace GALSATIX
{
	/// <summary>
	/// Adds no members; relies entirely on GALSATIXSensorBase behaviour.
	/// </summary>
	public class GALSATIXSensorSight : GALSATIXSensorBase
	{
		
	}
}
