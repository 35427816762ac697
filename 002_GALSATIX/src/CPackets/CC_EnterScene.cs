/*
 * Enter-scene packet whose Read and Write carry only playerId. The m_iType, m_levelType and
 * m_GateNum fields are declared but stay zero after Read. The factory uses CC_ENTERSCENE, and
 * Execute calls a handler that returns HOLD_PACKET without acting on the packet.
 */
using System;

namespace CPackets
{
    class CC_EnterSceneFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_EnterScene();
        }

        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_ENTERSCENE;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }

    public class CC_EnterScene : Packet
    {
        
        /// <summary>
        /// Write appears before Read here, but both move the same single field, so their placement
        /// in the class has no effect.
        /// </summary>
        public override bool Write(SocketOutputStream oStream)
        {
            oStream.Add64Int((Int64)this.playerId);
            return true;
        }

        public override bool Read(SocketInputStream iStream)
        {
            this.playerId = (UInt64)iStream.GetInt64();
            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_EnterSceneHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_ENTERSCENE;
        }

        public int m_iType;
        public int m_levelType;
        public int m_GateNum;
        public UInt64 playerId;
    }
}
