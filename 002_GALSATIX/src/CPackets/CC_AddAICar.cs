/*
 * Carries a player id and a string naming an AI car to add. The factory builds empty instances for
 * the CC_ADDAICAR ID. Read and Write move the two fields in the same order, and Execute passes the
 * packet to CC_AddAICarHandler.
 */
using System;
using System.Text;

namespace CPackets
{
    public class CC_AddAICarFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_AddAICar();
        }

        /// <summary>
        /// Must return the same ID as the packet's own GetPacketID so the factory and the packet
        /// agree.
        /// </summary>
        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_ADDAICAR;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }

    public class CC_AddAICar : Packet
    {
        /// <summary>
        /// The id comes first and the string second, matching Write, because each Get call takes
        /// the next value from the stream.
        /// </summary>
        public override bool Read(SocketInputStream iStream)
        {
            this.playerId = (UInt64)iStream.GetInt64();
            addAICar = iStream.GetString();
            return true;
        }


        public override bool Write(SocketOutputStream oStream)
        {
            oStream.Add64Int((Int64)this.playerId);
            oStream.AddGameString(this.addAICar);
            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_AddAICarHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_ADDAICAR;
        }

        public UInt64 playerId;
        public string addAICar;
    }
}
