/*
 * Handles the heartbeat by telling ClientNetManager to process it, but only when the receiving
 * player's server type is GameServer; HOLD_PACKET is returned either way.
 */
using System;
using CPackets;

namespace CPackets
{
    class CC_TestNetHandler
    {
        public static Int32 Execute(CC_HeartBeat pPacket, Player pPlayer)
        {
            if (pPlayer.GetServerType() == ServerType.GameServer)
            {
                ClientNetManager.Instance.DealHeartBeatPacket();
            }

            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
