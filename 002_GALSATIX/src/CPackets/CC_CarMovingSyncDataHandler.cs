/*
 * Routes a received motion snapshot to the matching character in the current scene. The character
 * is looked up by player id through the InGamingControl's scene model. AI cars are skipped, so
 * only non-AI characters have their car control fed through AddSyncPosMsg. The decoded fields and
 * the defaulted acceleration, RPM, state and car type values are passed by position, so the
 * argument order must match AddSyncPosMsg's parameter list.
 */
using System;
using CPackets;

namespace CPackets
{
    class CC_CarMovingSyncDataHandler
    {
        public static Int32 Execute(CC_CarMovingSyncData pPacket, Player pPlayer)
        {
            InGamingControl inGamingControl = ControlManager.GetControl<InGamingControl>();
            if(inGamingControl != null)
            {
                Character pCharacter = inGamingControl.sceneModel.GetCharacter(pPacket.playerId);

                // An unknown id yields null and the snapshot is dropped. Because AI cars are
                // excluded here, their motion is never driven by this packet.
                if (pCharacter != null && !pCharacter.IsAICar())
                {
                    pCharacter._carControl.AddSyncPosMsg(
                        pPacket.m_nTimeStamp,
                        pPacket.m_fMsgTime,
                        pPacket.fPosX,
                        pPacket.fPosY,
                        pPacket.fPosZ,
                        pPacket.fVecX,
                        pPacket.fVecY,
                        pPacket.fVecZ,
                        pPacket.uRotX,
                        pPacket.uRotY,
                        pPacket.uRotZ,
                        pPacket.fAccX,
                        pPacket.fAccY,
                        pPacket.fAccZ,
                        pPacket.uAngX,
                        pPacket.uAngY,
                        pPacket.uAngZ,
                        pPacket.m_byteThrottle,
                        pPacket.m_byteBreak,
                        pPacket.m_byteSteer,
                        pPacket.m_byteN2O,
                        pPacket.m_nCarTypeTableID,
                        pPacket.m_fCarRPM,
                        pPacket.m_byteCarState,
                        pPacket.drift
                        );
                }
            }
           
            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
