/*
 * Finds the character named by the packet through the scene object manager and passes the toolbox
 * id to its car control's DealCarToolBoxsItem. If the manager or the character is absent, nothing
 * is done, and HOLD_PACKET is returned either way.
 */
using System;
using CPackets;

namespace CPackets
{
    class CC_CarUseToolBoxsInGameHandler
    {
        public static Int32 Execute(CC_CarUseToolBoxsInGame pPacket, Player pPlayer)
        {
            SceneObjManagerModel carObjMrg = ModelManager.GetModel<SceneObjManagerModel>();
            if(carObjMrg != null)
            {
                Character character = carObjMrg.GetCharacter(pPacket.playerId);
                if(character != null)
                {
                    character._carControl.DealCarToolBoxsItem(pPacket.nToolBoxsID);                  
                }
            }

            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
