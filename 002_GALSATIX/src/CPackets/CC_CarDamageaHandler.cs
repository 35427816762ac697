/*
 * Finds the character for the packet's player id through the scene object manager and passes the
 * damage value to its car control's DealDamageMsg. If the manager or the character is missing,
 * nothing happens, and HOLD_PACKET is returned either way.
 */
using System;
using CPackets;

namespace CPackets
{
    class CC_CarDamageaHandler
    {
        public static Int32 Execute(CC_CarDamage pPacket, Player pPlayer)
        {
            SceneObjManagerModel carObjMrg = ModelManager.GetModel<SceneObjManagerModel>();
            if(carObjMrg != null)
            {
                Character character = carObjMrg.GetCharacter(pPacket.playerId);
                if(character != null)
                {
                    character._carControl.DealDamageMsg(pPacket.m_nDamage);
                }
            }
            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
