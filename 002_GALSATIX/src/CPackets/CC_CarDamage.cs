/*
 * Carries an integer damage amount and the id of the player it applies to. Read and Write move the
 * damage first and the id second, and Execute routes the packet to CC_CarDamageaHandler.
 */
using System;

namespace CPackets
{
    class CC_CarDamageFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_CarDamage();
        }

        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_CARDAMAGE;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }

    public class CC_CarDamage : Packet
    {
        /// <summary>
        /// The damage is read before the id to match Write. The value is not range-checked here, so
        /// zero or negative amounts reach the handler as sent.
        /// </summary>
        public override bool Read(SocketInputStream iStream)
        {
            this.m_nDamage = iStream.GetInt();
            this.playerId = (UInt64)iStream.GetInt64();
            return true;
        }

        public override bool Write(SocketOutputStream oStream)
        {
            oStream.AddInt(this.m_nDamage);
            oStream.Add64Int((Int64)this.playerId);
            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_CarDamageaHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_CARDAMAGE;
        }

        public Int32 m_nDamage;
        public UInt64 playerId;
    }
}
