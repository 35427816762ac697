/*
 * Heartbeat packet with no payload: Read and Write succeed without touching the stream. It reports
 * GameServer rather than ProxyServer and shares the CC_TESTNET_REP ID with CC_TestNetFactory,
 * which creates it. Execute passes it to CC_TestNetHandler.
 */
using System;

using CPackets;

namespace CPackets
{
    public class CC_HeartBeat : Packet
    {
        public CC_HeartBeat() { }
        public override bool Write(SocketOutputStream oStream)
        {
            return true;
        }
        public override bool Read(SocketInputStream iStream)
        {
            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_TestNetHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.GameServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_TESTNET_REP;
        }
    }

    /// <summary>
    /// Builds CC_HeartBeat under the same CC_TESTNET_REP ID that the packet reports, so the factory
    /// and the packet must change together.
    /// </summary>
    class CC_TestNetFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_HeartBeat();
        }

        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_TESTNET_REP;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }
}
