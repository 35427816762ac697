/*
 * Handles a received CP_GameFinishPacket by taking no action and returning PACKET_EXE_CONTINUE.
 */
using CPackets;

namespace CPackets
{
    /// <summary>
    /// game结束时 ,角色发给服务器
    /// </summary>
    public class CP_GameFinishPacketHandler
    {
        public static int Execute(CP_GameFinishPacket packet, Player player)
        {
            return (int)PACKET_EXE.PACKET_EXE_CONTINUE;
        }
    }
}
