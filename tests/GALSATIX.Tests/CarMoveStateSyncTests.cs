/*
 * Checks how CCarMoveStateSyncManager turns stamped car messages into a target state. Messages go
 * in through AddMsg, and GetCurrentSyncRevisePos is then sampled at a given time, with the
 * returned message read for position or rotation. The third case also advances the shared
 * EngineHost by whole frames between adding and sampling, so its result depends on host frames as
 * well as on stamps. It resets that host before and after, so other tests start from a fresh one.
 */
using CarMovingSync;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class CarMoveStateSyncTests
    {
        /// <summary>
        /// Builds a message with only the stamp, position, linear velocity and an identity rotation
        /// set. Every other field keeps the default of a new CarSyncMsg, so a test that needs a
        /// rotation overwrites it afterwards.
        /// </summary>
        static CarSyncMsg Msg(float stamp, Vector3 pos, Vector3 velocity)
        {
            CarSyncMsg msg = new CarSyncMsg();
            msg.m_fMsgStamp = stamp;
            msg.m_carStatusFrame.m_DynamicStatus.m_vPos = pos;
            msg.m_carStatusFrame.m_DynamicStatus.m_vLinearVelocity = velocity;
            msg.m_carStatusFrame.m_DynamicStatus.m_qRot = Quaternion.identity;
            return msg;
        }

        [Fact]
        public void BlendsTheOlderMessageProjectedToTheSampleTime()
        {
            CCarMoveStateSyncManager sync = new CCarMoveStateSyncManager();
            sync.AddMsg(Msg(1.0f, new Vector3(0, 0, 0), new Vector3(10, 0, 0)));
            sync.AddMsg(Msg(1.2f, new Vector3(2, 0, 0), new Vector3(20, 0, 0)));

            // No frame has passed since the newest message, so the blend follows the older one,
            // projected with its own velocity: 0 + 10 * (1.1 - 1.0).
            CarSyncMsg? target = sync.GetCurrentSyncRevisePos(1.1f);

            Vector3 pos = target.Value.m_carStatusFrame.m_DynamicStatus.m_vPos;
            Assert.Equal(1.0f, pos.x, 3);
            Assert.Equal(0f, pos.z, 3);
        }

        [Fact]
        public void GivesNoBlendBeforeTwoStampedMessages()
        {
            CCarMoveStateSyncManager sync = new CCarMoveStateSyncManager();
            sync.AddMsg(Msg(1.0f, new Vector3(5, 0, 0), Vector3.zero));

            // With one stamped message the sample still has a value, but its position x stays 0
            // rather than the message's 5, so a lone message is not yet blended.
            Assert.Equal(0f, sync.GetCurrentSyncRevisePos(1.1f).Value.m_carStatusFrame.m_DynamicStatus.m_vPos.x);
        }

        // 100 ms without a message, past the 67 ms window: the car holds the newest heading
        // instead of turning on past it.
        [Fact]
        public void HoldsTheNewestRotationWhileTheNextMessageIsLate()
        {
            EngineHost.Reset();
            try
            {
                CCarMoveStateSyncManager sync = new CCarMoveStateSyncManager();
                CarSyncMsg turned = Msg(1.2f, new Vector3(2, 0, 0), new Vector3(20, 0, 0));
                turned.m_carStatusFrame.m_DynamicStatus.m_qRot = Quaternion.Euler(0, 90, 0);
                sync.AddMsg(Msg(1.0f, new Vector3(0, 0, 0), new Vector3(10, 0, 0)));
                sync.AddMsg(turned);
                // Three host frames pass after the turned message is added and before the sample
                // at 1.3 is taken.
                EngineHost.RunFrame();
                EngineHost.RunFrame();
                EngineHost.RunFrame();

                Quaternion rot = sync.GetCurrentSyncRevisePos(1.3f).Value.m_carStatusFrame.m_DynamicStatus.m_qRot;
                // With a precision of 0 digits, the angle between the sampled rotation and the
                // turned heading must round to zero degrees.
                Assert.Equal(0f, Quaternion.Angle(rot, turned.m_carStatusFrame.m_DynamicStatus.m_qRot), 0);
            }
            finally
            {
                EngineHost.Reset();
            }
        }
    }
}
