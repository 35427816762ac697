using UnityEngine;

namespace GALSATIX
{
	/// <summary>
	/// Adds nothing; behaves exactly as GALSATIXSensorBase, including the empty Notify.
	/// </summary>
	public class GALSATIXSensorMemory : GALSATIXSensorBase
	{
	
	}
}
