/*
 * Incoming start-game packet with id 38: Read takes one int into m_iType, and Execute lets
 * PC_StartGamePacketHandler call PVPManagerControl.RecvGameStart. PC_StartGameFactory creates it
 * under the same id.
 */
using System;

namespace CPackets
{
    public class PC_StartGame : Packet
    {
        /// <summary>
        /// Filled by Read, but the handler does not pass it on.
        /// </summary>
        public int m_iType;
        

        public override bool Write(SocketOutputStream oStream)
        {
            return true;
        }

        public override bool Read(SocketInputStream iStream)
        {
            m_iType = iStream.GetInt();
            return true;
        }

		public override Int32 Execute(Player pPlayer)
        {
            return PC_StartGamePacketHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

		public override UInt16 GetPacketID()
        {
            return 38;
        }
    }

    public class PC_StartGameFactory : PacketFactory
    {
        public PC_StartGameFactory()
        {
        }

        public Packet CreatePacket()
        {
            return (Packet)new PC_StartGame();
        }

        public ushort GetPacketID()
        {
            // Must stay equal to PC_StartGame.GetPacketID.
            return (ushort)38;
        }

        public int GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }
}
