/*
 * Packet with no payload that overrides only GetPacketID, returning CG_EXCEPTIONQUIT.
 */
using CPackets;

namespace CPackets
{
    public class CG_ExceptionQuit : Packet
    {
		public CG_ExceptionQuit()
		{
		}

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CG_EXCEPTIONQUIT;
        }
    }
}
