using UnityEngine;

namespace GALSATIX
{
	/// <summary>
	/// Detection results include: the recognized jet, other vehicles, etc.
	/// </summary>
	public class GALSATIXDetectedItem
	{
	}

	/// <summary>
	/// Holds no members; a detected entry is only a type marker here.
	/// </summary>
	public class GALSATIXRadarDetectedItem
	{
	}

}
