/*
 * Base for trigger zones. Its Awake puts the collider into trigger mode, and it runs a countdown
 * lock: callers start the lock when they react to a hit and test IsTimerRelease to ignore repeats
 * until it runs out. NormalToZone gives the zone a facing direction, which is drawn as a gizmo.
 */
using UnityEngine;

namespace GALSATIX
{
    [ExecuteInEditMode]
    public class GALSATIXLockTriggerBase : GALSATIXBaseItem
    {
        private float _cdTimer = 0.0F;
        public Vector3 NormalToZone = Vector3.zero;
        public float TriggerLockTime = 0.2F;
        private bool _hasTriggered = false;

        public bool HasTriggered
        {
            set { _hasTriggered = value; }
            get { return _hasTriggered; }
        }

        public bool IsTimerRelease
        {
            // The lock counts as released once the countdown falls below one millionth; Update can
            // drive it slightly negative, which still counts as released.
            get { return _cdTimer < 1e-06F; }
        }

        protected override void Awake()
        {
            base.Awake();
            Collider triggerCollider = GetComponent<Collider>();
            if (null != triggerCollider)
            {
                triggerCollider.isTrigger = true;
            }
        }

        protected override void Update()
        {
            base.Update();
            if (_cdTimer > 0)
            {
                _cdTimer -= Time.deltaTime;
            }
        }

        public void StartTimeLock()
        {
            _cdTimer = TriggerLockTime;
        }

        public void EndTimeLock()
        {
            _cdTimer = 0.0F;
        }

        public Vector3 NormalToZoneOffset()
        {
            // The local NormalToZone is turned into world space and normalized; a zero vector
            // stays zero.
            return transform.TransformDirection(NormalToZone).normalized;
        }

        protected override void OnDrawGizmos()
        {
            if (!showGizoms)
            {
                return;
            }
            Gizmos.color = Color.cyan;
            Gizmos.DrawLine(transform.position, transform.position + NormalToZoneOffset() * 10);
        }
    }
}
