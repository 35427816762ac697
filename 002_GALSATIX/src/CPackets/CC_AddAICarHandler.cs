/*
 * Forwards the received player id and AI car string to PVPManagerControl.AddNetAICar, doing
 * nothing when no such control is registered; HOLD_PACKET is returned either way.
 */
using System;
using CPackets;

namespace CPackets
{
    public class CC_AddAICarHandler
    {
        public static Int32 Execute(CC_AddAICar aiCar, Player player)
        {
            PVPManagerControl pvpControl = ControlManager.GetControl<PVPManagerControl>();
            if (pvpControl != null)
                pvpControl.AddNetAICar(aiCar.playerId, aiCar.addAICar);

            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
