/*
 * Receives a first-end-game packet and returns HOLD_PACKET without reading its player id or time.
 */
using System;
using CPackets;

namespace CPackets
{
    public class CC_FirstEndGameHandler
    {
        public static Int32 Execute(CC_FirstEndGame packet, Player player)
        {
            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
