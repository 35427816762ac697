/*
 * Incoming packet with id 33 that carries a host id and the id of a player who disconnected, read
 * as two 64-bit values in that order. Execute passes it to PC_OtherDisconnectHandler, and
 * PC_OtherDisconnectFactory builds instances under the same id 33.
 */
using System;

namespace CPackets
{
    public class PC_OtherDisconnect : Packet
    {
        public UInt64 m_hostId;
        public UInt64 m_disconnectId;

        

        public override bool Write(SocketOutputStream oStream)
        {
            return true;
        }

        public override bool Read(SocketInputStream iStream)
        {
            // The host id comes first, then the disconnected id; each is read as signed and cast
            // to ulong.
            m_hostId = (ulong)iStream.GetInt64();
            m_disconnectId = (ulong)iStream.GetInt64();
            return true;
        }

		public override Int32 Execute(Player pPlayer)
        {
            return PC_OtherDisconnectHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }


		public override UInt16 GetPacketID()
        {
            return 33;
        }
    }

    public class PC_OtherDisconnectFactory : PacketFactory
    {
        public PC_OtherDisconnectFactory()
        {
        }

        public Packet CreatePacket()
        {
            return (Packet)new PC_OtherDisconnect();
        }

        public ushort GetPacketID()
        {
            // Must stay equal to PC_OtherDisconnect.GetPacketID.
            return (ushort)33;
        }

        public int GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }
}
