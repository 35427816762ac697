/*
 * Network timing probe with four Int32 values: an index, a sender time, a server receive time and
 * a server send time. Write and Read use that order, and the factory shares CC_TESTNETSPEED with
 * the packet. Execute passes the packet to CC_TestNetSpeedHandler, which forwards the four values
 * to one net player's car control.
 */
using System;

namespace CPackets
{
    class CC_TestNetSpeedFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_TestNetSpeed();
        }

        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_TESTNETSPEED;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }

    public class CC_TestNetSpeed : Packet
    {
        public CC_TestNetSpeed()
        {
        }

        public override bool Write(SocketOutputStream oStream)
        {
            oStream.AddInt(m_nIndex);
            oStream.AddInt(m_nPCSenderTime);
            oStream.AddInt(m_nServerReceverTime);
            oStream.AddInt(m_nServerSendTime);

            return true;
        }

        /// <summary>
        /// All four values are Int32, and they are stored exactly as received, with no conversion
        /// of the times here.
        /// </summary>
        public override bool Read(SocketInputStream iStream)
        {
            m_nIndex = iStream.GetInt();
            m_nPCSenderTime = iStream.GetInt();
            m_nServerReceverTime = iStream.GetInt();
            m_nServerSendTime = iStream.GetInt();

            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_TestNetSpeedHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_TESTNETSPEED;
        }

        public Int32 m_nIndex;
        public Int32 m_nPCSenderTime;
        public Int32 m_nServerReceverTime;
        public Int32 m_nServerSendTime;
    }
}
