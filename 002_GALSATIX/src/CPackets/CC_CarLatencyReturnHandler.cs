/*
 * On a latency reply, turns on sync message sending for the local car control, then gives it the
 * answering source id and clock. Nothing runs when no InGamingControl is registered.
 */
using System;
using CPackets;

namespace CPackets
{
    class CC_CarLatencyReturnHandler
    {
        public static Int32 Execute(CC_CarLatencyReturn pPacket, Player pPlayer)
        {
            InGamingControl inGamingCtr = ControlManager.GetControl<InGamingControl>();
            if(inGamingCtr != null)
            {
                inGamingCtr.sceneModel._MySelf._carControl.EnableSendSyncMsg(true);
                inGamingCtr.sceneModel._MySelf._carControl.AcceptCarRealTime(pPacket.playerBSrcId, pPacket.m_fServerClock);
            }
            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
