/*
 * Creates empty GC_MatchResultPacket instances under the SM_MatchResult id, with the shared
 * maximum packet size.
 */
namespace CPackets
{
    class GC_MatchResultPacketFactory : PacketFactory
    {
        public Packet CreatePacket() { return new GC_MatchResultPacket(); }

        public ushort GetPacketID() { return (ushort)PACKETS.SM_MatchResult; }

        public int GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }
}
