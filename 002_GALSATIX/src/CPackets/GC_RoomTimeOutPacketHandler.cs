/*
 * Accepts a GC_RoomTimeOutPacket and returns PACKET_EXE_CONTINUE without acting on it.
 */
namespace CPackets
{
    class GC_RoomTimeOutPacketHandler
    {
        public static int Execute(GC_RoomTimeOutPacket pPacket, Player pPlayer)
        {
            return (int)PACKET_EXE.PACKET_EXE_CONTINUE;
        }
    }
}
