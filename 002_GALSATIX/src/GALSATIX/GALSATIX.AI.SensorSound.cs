/*
 * Declares no members; all behaviour comes unchanged from GALSATIXSensorBase.
 */
using UnityEngine;

namespace GALSATIX
{
	public class GALSATIXSensorSound : GALSATIXSensorBase
	{
	}
}
