/*
 * Delivers a timing probe's four values through AddTest to the first character in the scene's list
 * whose IsNetPlayer is true, then stops. If there is no InGamingControl or no net player, nothing
 * is delivered. For a list holding a local car and then two net players, for example, only the
 * first net player receives AddTest.
 */
using System;
using System.Collections.Generic;
using CPackets;

namespace CPackets
{
    class CC_TestNetSpeedHandler
    {

        public static Int32 Execute(CC_TestNetSpeed pPacket, Player pPlayer)
        {
            InGamingControl inGamingControl = ControlManager.GetControl<InGamingControl>();
            if(inGamingControl != null)
            {
                List<Character> listCharacter = inGamingControl.sceneModel.GetAllCharacter();
                foreach(Character pCharacter in listCharacter)
                {
                    if(pCharacter.IsNetPlayer())
                    {
                        pCharacter._carControl.AddTest(pPacket.m_nIndex,
                            pPacket.m_nPCSenderTime,
                            pPacket.m_nServerReceverTime,
                            pPacket.m_nServerSendTime);
                        break;
                    }
                }
            }

            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
