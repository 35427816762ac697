/*
 * Answers a latency probe by sending one CC_CarLatencyReturn that carries this client's current
 * UnityEngine.Time.time, the requester's id as destination and the local player's id as source.
 * When the current match logic is a PVPLogicBase with an AI car list and this client's pvpControl
 * is host master, it also sends one reply per AI car id, with that id as source. With two AI cars,
 * for example, the requester gets three replies, all with the same destination.
 */
using System;
using CPackets;

namespace CPackets
{
    class CC_CarLatencyReqHandler
    {
        public static Int32 Execute(CC_CarLatencyReq pPacket, Player pPlayer)
        {
            CC_CarLatencyReturn returnPacket = new CC_CarLatencyReturn();
            returnPacket.m_fServerClock = UnityEngine.Time.time;
            returnPacket.playerADstId = pPacket.playerASrcId;
            returnPacket.playerBSrcId = ModelManager.GetModel<PlayerAttriModel>().GetPlayerId();
            ClientNetManager.Instance.SendPacket(returnPacket);

            InGamingControl inGamingCtrl = ControlManager.GetControl<InGamingControl>();
            if (inGamingCtrl._initMatch != null)
            {
                PVPLogicBase pvpLogic = inGamingCtrl._initMatch as PVPLogicBase;
                if (pvpLogic != null && pvpLogic.listAICar != null && inGamingCtrl.pvpControl.mbHostMaster)
                {
                    foreach (ulong id in pvpLogic.listAICar)
                    {
                        CC_CarLatencyReturn aiPacket = new CC_CarLatencyReturn();
                        aiPacket.m_fServerClock = UnityEngine.Time.time;
                        aiPacket.playerADstId = pPacket.playerASrcId;
                        aiPacket.playerBSrcId = id;
                        ClientNetManager.Instance.SendPacket(aiPacket);
                    }
                }
            }

            return (Int32)HandlerResultType.HOLD_PACKET;
        }
    }
}
