
/*
 * Maps type 1 to true and any other value to false, passes that flag and the packet's session id
 * to PVPManagerControl.RecvHostMaster, then continues.
 */
namespace CPackets
{
    internal class PC_ConnectHandler
    {
        public static int Execute(PC_Connect pPacket, Player pPlayer)
        {
            bool bRecvType = pPacket.m_iType == 1? true : false;
            var pvpControl = ControlManager.GetControl<PVPManagerControl>();
            pvpControl.RecvHostMaster(bRecvType, pPacket.m_sessionID);
            return (int)PACKET_EXE.PACKET_EXE_CONTINUE;
        }
    }
}
