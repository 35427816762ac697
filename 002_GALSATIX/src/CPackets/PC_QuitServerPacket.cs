/*
 * Incoming packet with id 34 that holds one int type, which PC_QuitServerPacketHandler forwards to
 * PVPManagerControl.Recv_DisProxyServer. Write sends no body, and PC_QuitServerPacketFactory
 * creates instances under the same id 34.
 */
using System;

namespace CPackets
{
    public class PC_QuitServerPacket : Packet
    {
        public int type;

        

        public override bool Write(SocketOutputStream oStream)
        {
            return true;
        }

        public override bool Read(SocketInputStream iStream)
        {
            // The whole body is this single int.
            this.type = iStream.GetInt();
            return true;
        }

		public override Int32 Execute(Player pPlayer)
        {
            return PC_QuitServerPacketHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }


		public override UInt16 GetPacketID()
        {
            return 34;
        }
    }

    public class PC_QuitServerPacketFactory : PacketFactory
    {
        public PC_QuitServerPacketFactory()
        {
        }

        public Packet CreatePacket()
        {
            return (Packet)new PC_QuitServerPacket();
        }

        public ushort GetPacketID()
        {
            // Must stay equal to PC_QuitServerPacket.GetPacketID.
            return (ushort)34;
        }

        public int GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }
}
