/*
 * Calls SendGameEndTimer on the PVP manager control when one is registered. The packet's id and
 * timer are not read, and HOLD_PACKET is returned on both paths.
 */
using System;
using CPackets;

namespace CPackets
{
    public class CC_GameEndTimerHandler
    {
        public static Int32 Excute(CC_GameEndTimer packet, Player player)
        {
            PVPManagerControl pvp = ControlManager.GetControl<PVPManagerControl>();
            if (pvp != null)
            {
                pvp.SendGameEndTimer();
            }
            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
