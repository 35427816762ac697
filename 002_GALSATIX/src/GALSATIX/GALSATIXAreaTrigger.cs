/*
 * Lock-timed trigger zone with an IsInArea flag that other code sets and reads; it adds no logic.
 */
using UnityEngine;
namespace GALSATIX
{
    /// <summary>
    /// 区域类
    /// </summary>
    public class GALSATIXAreaTrigger : GALSATIXLockTriggerBase
    {
        protected bool _isInArea = false;

        public bool IsInArea
        {
            set { _isInArea = value; }
            get { return _isInArea; }
        }
    }
}
