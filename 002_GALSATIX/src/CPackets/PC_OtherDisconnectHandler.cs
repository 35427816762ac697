/*
 * Forwards the host id and the disconnected id to PVPManagerControl.RecvChangeHost when that
 * control exists, then returns PACKET_EXE_CONTINUE in both cases.
 */
namespace CPackets 
{
    public class PC_OtherDisconnectHandler
    {
        public static int Execute(PC_OtherDisconnect packet, Player player)
        {
			var pvpControl = ControlManager.GetControl<PVPManagerControl>();
            if (pvpControl != null)
            {
                pvpControl.RecvChangeHost(packet.m_hostId, packet.m_disconnectId);
            }

            return (int)PACKET_EXE.PACKET_EXE_CONTINUE;
        }
    }
}
