/*
 * Reply to a latency probe. It holds the destination player id, the id of the player or AI car
 * that answered, and the answering client's clock as a float. Read and Write both use the order
 * destination, source, clock, so the two must change together.
 */
using System;

namespace CPackets
{
    class CC_CarLatencyReturnFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_CarLatencyReturn();
        }

        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_CARLATENCYRETURN;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }

    public class CC_CarLatencyReturn : Packet
    {
        public override bool Read(SocketInputStream iStream)
        {
            this.playerADstId = (UInt64)iStream.GetInt64();
            this.playerBSrcId = (UInt64)iStream.GetInt64();
            // When CC_CarLatencyReqHandler builds this packet, m_fServerClock is the sender's
            // UnityEngine.Time.time at the moment of the reply.
            this.m_fServerClock = iStream.GetFloat();
            return true;
        }

        public override bool Write(SocketOutputStream oStream)
        {
            oStream.Add64Int((Int64)this.playerADstId);
            oStream.Add64Int((Int64)this.playerBSrcId);
            oStream.AddFloat(this.m_fServerClock);
            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_CarLatencyReturnHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_CARLATENCYRETURN;
        }

        public float m_fServerClock;
        public UInt64 playerADstId;
        public UInt64 playerBSrcId;
    }
}
