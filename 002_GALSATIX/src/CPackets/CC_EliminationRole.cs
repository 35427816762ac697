/*
 * Carries the id of one player for the PVP manager's elimination handling. Read and Write move
 * that single UInt64 as a signed 64-bit value, and the factory registers the packet under
 * CC_ELIMINATIONROLE. Execute gives it to CC_EliminationRoleHandler.
 */
using System;

namespace CPackets
{
    public class CC_EliminationRoleFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_EliminationRole();
        }

        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_ELIMINATIONROLE;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }

    public class CC_EliminationRole : Packet
    {
        public override bool Read(SocketInputStream iStream)
        {
            // The default unchecked cast back to UInt64 keeps the bits, so an id above
            // Int64.MaxValue comes back exactly as it was written.
            this.playerId = (UInt64)iStream.GetInt64();

            return true;
        }

        public override bool Write(SocketOutputStream oStream)
        {
            oStream.Add64Int((Int64)this.playerId);
            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_EliminationRoleHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_ELIMINATIONROLE;
        }

        public UInt64 playerId;
    }
}
