/*
 * Adds no members; acts exactly as GALSATIXSensorBase, whose Notify is empty.
 */
using UnityEngine;

namespace GALSATIX
{
	public class GALSATIXSensorRespawning : GALSATIXSensorBase
	{
		
	}
}
