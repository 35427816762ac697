/*
 * Resolves the packet's player id to a character through the scene object manager and passes the
 * state value to its car control's DealCarState. A missing manager or character skips the call,
 * and HOLD_PACKET is returned in every case.
 */
using System;
using CPackets;

namespace CPackets
{
    class CC_CarStatesHandler
    {
        public static Int32 Execute(CC_CarStates pPacket, Player pPlayer)
        {
            SceneObjManagerModel carObjMrg = ModelManager.GetModel<SceneObjManagerModel>();
            if(carObjMrg != null)
            {
                Character character = carObjMrg.GetCharacter(pPacket.playerId);
                if(character != null)
                {
                    character._carControl.DealCarState(pPacket.nCarStates);             
                }              
            }
            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
