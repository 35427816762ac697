/*
 * Connect packet that defines only its ID and a Write that sends playerId as a signed 64-bit
 * value; it overrides neither Read nor Execute.
 */
using System;

using CPackets;

namespace CPackets
{
    public class CG_ConnectPacket : Packet
    {
		public CG_ConnectPacket()
		{
		}

		public override ushort GetPacketID()
		{
            return (ushort)PacketDefine.CG_CONNECT;
		}
		
		public override bool Write( SocketOutputStream oStream )
		{
            oStream.Add64Int((Int64)this.playerId);
			return true;
		}

        public UInt64 playerId;
    }
}
