/*
 * Latency probe that carries only the sender's player id. The factory and the packet share the
 * CC_CARLATENCYREQ ID, Read and Write move the single id, and Execute lets CC_CarLatencyReqHandler
 * answer with CC_CarLatencyReturn packets.
 */
using System;

namespace CPackets
{
    class CC_CarLatencyReqFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_CarLatencyReq();
        }

        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_CARLATENCYREQ;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }

    public class CC_CarLatencyReq : Packet
    {
        public override bool Read(SocketInputStream iStream)
        {
            // The handler copies playerASrcId into the destination field of every reply it sends.
            this.playerASrcId = (UInt64)iStream.GetInt64();
            return true;
        }

        public override bool Write(SocketOutputStream oStream)
        {
            oStream.Add64Int((Int64)this.playerASrcId);
            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_CarLatencyReqHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_CARLATENCYREQ;
        }

        public UInt64 playerASrcId;
    }
}
