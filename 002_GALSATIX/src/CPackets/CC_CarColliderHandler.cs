/*
 * Looks up the character named by the packet's player id and hands its car control the position
 * and then the velocity. If the scene object manager or the character is missing, the call ends
 * quietly with HOLD_PACKET.
 */
using System;
using CPackets;

namespace CPackets
{
    class CC_CarColliderHandler
    {
        public static Int32 Execute(CC_CarCollider pPacket, Player pPlayer)
        {
            SceneObjManagerModel carObjMrg = ModelManager.GetModel<SceneObjManagerModel>();
            if(carObjMrg != null)
            {
                Character character = carObjMrg.GetCharacter(pPacket.playerId);
                if(character != null)
                {
                    character._carControl.DealCarCollider(pPacket.fPosX, pPacket.fPosY, pPacket.fPosZ,
                        pPacket.fVecX, pPacket.fVecY, pPacket.fVecZ);
                }
                
            }
            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
