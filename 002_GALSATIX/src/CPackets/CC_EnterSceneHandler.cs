/*
 * Accepts an enter-scene packet and returns HOLD_PACKET without reading any of its fields.
 */
using System;
using CPackets;

namespace CPackets
{
    class CC_EnterSceneHandler
    {
        public static Int32 Execute(CC_EnterScene pPacket, Player pPlayer)
        {
            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
