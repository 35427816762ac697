/*
 * Passes the packet's player id to PVPManagerControl.Recv_EliminationRole when that control
 * exists, and returns HOLD_PACKET whether or not it did.
 */
using System;
using CPackets;

namespace CPackets
{
    public class CC_EliminationRoleHandler
    {
        public static Int32 Execute(CC_EliminationRole packet, Player player)
        {
            PVPManagerControl pvp = ControlManager.GetControl<PVPManagerControl>();
            if (pvp != null)
            {
                pvp.Recv_EliminationRole(packet.playerId);
            }
            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
