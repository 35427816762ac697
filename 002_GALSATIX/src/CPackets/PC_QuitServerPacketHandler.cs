
/*
 * Passes the quit type to PVPManagerControl.Recv_DisProxyServer if that control is registered,
 * then returns PACKET_EXE_CONTINUE.
 */
namespace CPackets
{
    public class PC_QuitServerPacketHandler
    {
        public static int Execute(PC_QuitServerPacket packet, Player player)
        {
			var pvpControl = ControlManager.GetControl<PVPManagerControl>();
            if (pvpControl != null)
            {
                pvpControl.Recv_DisProxyServer((int)packet.type);
            }
            return (int)PACKET_EXE.PACKET_EXE_CONTINUE;
        }
    }
}
