/*
 * Lets an instance be tested as a bool: true when the reference isn't null.
 */
using System;

namespace GALSATIX
{
	public class Nullable
	{
		public static implicit operator bool(Nullable o)
		{
			return o == null ? false : true;
		}

	}

}
