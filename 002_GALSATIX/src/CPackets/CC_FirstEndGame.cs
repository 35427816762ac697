/*
 * Carries a player id and a float time. Read and Write use the order id, then time, and the
 * factory and the packet agree on CC_FIRSTENDGAME. Execute forwards to CC_FirstEndGameHandler,
 * which only returns HOLD_PACKET, so the received values go no further than this object.
 */
using System;

namespace CPackets
{
    public class CC_FirstEndGameFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_FirstEndGame();
        }

        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_FIRSTENDGAME;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }

    public class CC_FirstEndGame : Packet
    {
        public override bool Read(SocketInputStream iStream)
        {
            // The id is read before the time to match Write. fTime is a float, so the time travels
            // at single precision.
            this.playerId = (UInt64)iStream.GetInt64();
            this.fTime = iStream.GetFloat();
            return true;
        }

        public override bool Write(SocketOutputStream oStream)
        {
            oStream.Add64Int((Int64)this.playerId);
            oStream.AddFloat(fTime);
            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_FirstEndGameHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_FIRSTENDGAME;
        }

        public UInt64 playerId;
        public float fTime;
    }
}
