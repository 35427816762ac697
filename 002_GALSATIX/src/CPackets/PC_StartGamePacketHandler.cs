
/*
 * Calls PVPManagerControl.RecvGameStart when that control exists, ignoring the packet's type
 * value, and continues processing.
 */
namespace CPackets
{
    public class PC_StartGamePacketHandler
    {
        public static int Execute(PC_StartGame packet, Player player)
        {
            var pvpControl = ControlManager.GetControl<PVPManagerControl>();
            if (pvpControl != null)
            {
               pvpControl.RecvGameStart();
            }
            return (int)PACKET_EXE.PACKET_EXE_CONTINUE;
        }
    }
}
