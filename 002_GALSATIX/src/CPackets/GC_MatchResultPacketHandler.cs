/*
 * Accepts a GC_MatchResultPacket and returns PACKET_EXE_CONTINUE without acting on it.
 */
namespace CPackets
{
    class GC_MatchResultPacketHandler
    {
        public static int Execute(GC_MatchResultPacket pPacket, Player pPlayer)
        {
            return (int)PACKET_EXE.PACKET_EXE_CONTINUE;
        }
    }
}
