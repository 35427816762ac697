/*
 * Accepts a GC_FinishRacePacket and returns PACKET_EXE_CONTINUE without acting on it.
 */
namespace CPackets
{
    class GC_FinishRacePacketHandler
    {
        public static int Execute(GC_FinishRacePacket pPacket, Player pPlayer)
        {
            return (int)PACKET_EXE.PACKET_EXE_CONTINUE;
        }
    }
}
