/*
 * Carries a collision for one player's car: a velocity vector, a position and the player id. Read
 * and Write use one fixed wire order of velocity, then position, then id, which differs from the
 * order the fields are declared in. Execute passes the decoded packet to CC_CarColliderHandler.
 */
using System;

namespace CPackets
{
    class CC_CarColliderFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_CarCollider();
        }

        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_CARCOLLIDEROTHER;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }

    public class CC_CarCollider : Packet
    {
        /// <summary>
        /// Velocity is read before position. Both are three floats, so swapping these reads would
        /// exchange the two vectors without any error.
        /// </summary>
        public override bool Read(SocketInputStream iStream)
        {
            this.fVecX = iStream.GetFloat();
            this.fVecY = iStream.GetFloat();
            this.fVecZ = iStream.GetFloat();

            this.fPosX = iStream.GetFloat();
            this.fPosY = iStream.GetFloat();
            this.fPosZ = iStream.GetFloat();

            // A signed 64-bit read is cast to UInt64. The default unchecked cast keeps the bit
            // pattern, so ids above Int64.MaxValue survive the round trip through Add64Int.
            this.playerId = (UInt64)iStream.GetInt64();

            return true;
        }

        public override bool Write(SocketOutputStream oStream)
        {
            oStream.AddFloat(this.fVecX);
            oStream.AddFloat(this.fVecY);
            oStream.AddFloat(this.fVecZ);

            oStream.AddFloat(this.fPosX);
            oStream.AddFloat(this.fPosY);
            oStream.AddFloat(this.fPosZ);

            oStream.Add64Int((Int64)this.playerId);

            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_CarColliderHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_CARCOLLIDEROTHER;
        }

        public float fPosX;
        public float fPosY;
        public float fPosZ;
        public float fVecX;
        public float fVecY;
        public float fVecZ;

        public UInt64 playerId;
    }
}
