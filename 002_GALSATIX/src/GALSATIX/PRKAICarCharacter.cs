/*
 * A car character moved by steering behaviours, with speed and velocity read from its Rigidbody.
 * Lane, path, waypoint index and loop flag come from the racer setup and race manager, with
 * fallbacks when these are absent. Init sizes the radius from a child mesh collider, sets a 0.1
 * tick interval and starts the passive skill manager for players. On each DoUpdate it ticks the
 * skill manager, and then, unless the car is stopped or its force or speed limit is zero, it sums
 * the enabled steering forces. From that sum it derives a clamped acceleration, a desired velocity
 * and a target speed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GALSATIX
{
    public class PRKAICarCharacter : GALSATIXCharacterBase
    {
        #region AI Character Steering Force Settings
        public override float Speed
        {
            get
            {
                return Rigidbody.velocity.magnitude;
            }
        }

        public override Vector3 Velocity { get { return Rigidbody.velocity; } protected set { } }
        public override float RefRoadLaneIndex
        {
            get
            {
                // Returns the same -10000 value as the base class when there is no setup or no
                // racer AI.
                if (null == RacerSetup || null == RacerSetup.RacerAI)
                {
                    return -10000;
                }
                return RacerSetup.RacerAI.RoadLaneIndex;
            }
        }

        /// <summary>
        /// The path counts as a loop when the race has more than one lap, and as not looping when
        /// no manager instance exists.
        /// </summary>
        public override bool IsPathLoop { get { return null == RacingManager.Instance ? false : RacingManager.Instance.RaceLaps > 1; } protected set { } }
        public override List<GALSATIXWayPointData> CurrentPathWayPointDataList
        {
            get
            {
                if (null == RacerSetup || null == RacerSetup.WayPointPath)
                {
                    return null;
                }
                return RacerSetup.WayPointPath.CurrentSelectedPath;
            }
            protected set { }
        }
        public override int PositionIndex
        {
            get
            {
                if (null == RacerSetup || null == RacerSetup.WayPointPath)
                {
                    return 0;
                }
                return RacerSetup.WayPointPath.CrtMovingIndex;
            }
            protected set { }
        }
        public GALSATIXRacerSetup RacerSetup { get; set; }

        protected bool _isPlayer = false;
        public bool IsPlayer
        {
            get { return _isPlayer; }
            set { _isPlayer = value; }
        }
        protected GALSATIXPassiveSkillTriggerMgr _passiveSkillTriggerMgr = null;
        /// <summary>
        /// Created on first access, so reading it through this property never yields null.
        /// </summary>
        public GALSATIXPassiveSkillTriggerMgr PassiveSkillTriggerMgr { get { if (null == _passiveSkillTriggerMgr) { _passiveSkillTriggerMgr = new GALSATIXPassiveSkillTriggerMgr(); } return _passiveSkillTriggerMgr; } }

        #endregion
        public override void Init()
        {
            base.Init();
            SetCarRadius();
            TickInterval = 0.1f;
            DetectedObjectType = eRadarDetectedObjectType.Player_NPCCar;
            showGizoms = false;
            // RacerSetup is dereferenced without a check, so it must be assigned before Init.
            if (RacerSetup.RacerRegister.IsPlayer)
            {
                PassiveSkillTriggerMgr.Init(this);
            }
        }

        private void SetCarRadius()
        {
            // Transform.Find with a plain name searches only the direct children.
            Transform colliderTransform = transform.Find("MeshCollider");
            if ((null != colliderTransform))
            {
                colliderTransform.AddComponentIfNotExist<GALSATIXBodyTrigger>();
                MeshCollider meshCollider = colliderTransform.GetComponent<MeshCollider>();
                if ((null != meshCollider))
                {
                    // The radius is half the larger of the world-bounds X and Z widths: bounds of
                    // 2 by 4.5 give 2.25. InitHalfSize takes the bounds extents, which are the
                    // half sizes.
                    Radius = Mathf.Max(meshCollider.bounds.size.x, meshCollider.bounds.size.z) / 2;
                    InitHalfSize = meshCollider.bounds.extents;
                }
            }
        }

        protected override void DoUpdate()
        {
            base.DoUpdate();
            if (null != PassiveSkillTriggerMgr)
            {
                PassiveSkillTriggerMgr.Update(TickInterval);
            }
            // Stop clears CanMove, so a stopped car and a car whose MaxForce or MaxSpeed is near
            // zero both skip the steering tick.
            if (!CanMove || Mathf.Approximately(MaxForce, 0f) || Mathf.Approximately(MaxSpeed, 0f))
            {
                return;
            }
            ExcuteOneTick();
        }

        public virtual void ExcuteOneTick()
        {
            Vector3 steering = Vector3.zero;
            foreach (GALSATIXSteeringBase behavior in Steerings)
            {
                if (behavior.enabled)
                {
                    // Disabled behaviours add nothing, and post-processors are not in Steerings,
                    // so they are never summed here.
                    steering += behavior.WeightedForce;
                }
            }
            LastRawForce = steering;
            // The acceleration magnitude is capped at MaxForce / Mass: a force of 20 with mass 2
            // and MaxForce 6 gives 10, clamped to 3.
            Vector3 acceleration = Vector3.ClampMagnitude(steering / Mass, MaxForce / Mass);
            // Update desired velocity, which will indirectly driving the movement
            UpdateDesiredVelocity(acceleration);
        }

        protected virtual void UpdateDesiredVelocity(Vector3 acc)
        {
            Acceleration = acc;
            // The desired velocity comes from the raw summed force rather than the acceleration
            // argument: a raw force of (30, 0, 0) with MaxSpeed 20 gives (20, 0, 0) and a
            // TargetSpeed of 20.
            DesiredVelocity = Vector3.ClampMagnitude(LastRawForce, MaxSpeed);
            TargetSpeed = DesiredVelocity.magnitude;
        }

        protected virtual Vector3 CalculatePositionDelta(float deltaTime)
        {
            return Velocity * deltaTime;
        }

        public void Stop()
        {
            // Only clears CanMove; the Rigidbody's current velocity is not touched here.
            CanMove = false;
        }

        public void InitAccelertation(Vector3 force)
        {
            // Applies the same clamp as ExcuteOneTick but leaves DesiredVelocity and TargetSpeed
            // unchanged.
            Acceleration = Vector3.ClampMagnitude(force / Mass, MaxForce / Mass);
        }

        public float GetPredictedLength(float outSpeed = -1)
        {
            float fSpeed = outSpeed > 0 ? outSpeed : Speed;
            // The look-ahead is 0.15 times speed, clamped to 5 to 15: speed 40 gives 6, speed 10
            // gives 1.5 and rises to 5, and speed 200 gives 15. An outSpeed of 0 or less falls
            // back to the current Speed.
            return Mathf.Clamp(fSpeed * 0.15f, 5, 15f);
        }

        protected void OnDestroy()
        {
            // Because the property creates the manager lazily, this creates one first if none
            // existed, and then clears it.
            if (null != PassiveSkillTriggerMgr)
            {
                PassiveSkillTriggerMgr.Clear();
            }
        }
    }
}
