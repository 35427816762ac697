/*
 * Creates empty GC_FinishRacePacket instances under the SM_FinishRace id, using the shared maximum
 * packet size.
 */
namespace CPackets
{
    class GC_FinishRacePacketFactory : PacketFactory
    {
        public Packet CreatePacket() { return new GC_FinishRacePacket(); }

        public ushort GetPacketID() { return (ushort)PACKETS.SM_FinishRace; }

        public int GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }
}
