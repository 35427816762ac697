/*
 * Login packet registered under CC_DIRECTLOGIN. Read and Write return true without touching the
 * stream, so the user type, name, password, device and source fields are not serialized here. A
 * received instance therefore keeps null strings and zero integers. Execute hands the packet to
 * CC_LoginPacketHandler, which returns HOLD_PACKET.
 */
using System;

namespace CPackets
{
    public class CC_LoginPacketFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_LoginPacket();
        }

        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_DIRECTLOGIN;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }

    public class CC_LoginPacket : Packet
    {
        public override bool Read(SocketInputStream iStream)
        {
            return true;
        }

        public override bool Write(SocketOutputStream oStream)
        {
            return true;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_DIRECTLOGIN;
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_LoginPacketHandler.Execute(this, pPlayer);
        }

        public int				m_iUserType; 
        public string			m_strUserName;
        public string			m_strPasswd;
        public string			m_strDeviceID;
        public int                 m_uDeviceType;
        public int                m_iFromSource;
    }
}
