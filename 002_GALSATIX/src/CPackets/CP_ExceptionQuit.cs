/*
 * Packet with no payload that overrides GetPacketID to return CP_EXCEPTIONQUIT and GetServerType
 * to return ProxyServer, and nothing else.
 */
namespace CPackets
{
    public class CP_ExceptionQuit : Packet
    {
		public CP_ExceptionQuit()
		{
		}

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CP_EXCEPTIONQUIT;
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }
    }
}
