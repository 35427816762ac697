/*
 * Creates empty GC_RoomTimeOutPacket instances under the SM_RoomTimeout id, with the shared
 * maximum packet size.
 */
namespace CPackets 
{
    class GC_RoomTimeOutPacketFactory : PacketFactory
    {
        public Packet CreatePacket() { return new GC_RoomTimeOutPacket(); }

        public ushort GetPacketID() { return (ushort)PACKETS.SM_RoomTimeout; }

        public int GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }
}
