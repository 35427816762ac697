/*
 * Holds one log entry's kind plus its request and end times.
 */
namespace CLogger
{
	public class CLogInfo
	{
		public ELogInfo eLogInfo;
		public float requestTime = 0f;
		public float endTime = 0f;
	}
}
