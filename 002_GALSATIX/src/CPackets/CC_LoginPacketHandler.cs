/*
 * Takes a login packet and returns HOLD_PACKET without using any of its fields.
 */
using System;
using CPackets;

namespace CPackets
{
    public class CC_LoginPacketHandler
    {
        public static Int32 Execute(CC_LoginPacket pPacket, Player pPlayer)
        {
            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
