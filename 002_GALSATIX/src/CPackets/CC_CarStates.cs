/*
 * Carries an integer car state and the player it belongs to. Read and Write use the order state,
 * then id, and the factory shares the CC_CARSTATE ID with the packet. Execute hands off to
 * CC_CarStatesHandler.
 */
using System;

namespace CPackets
{
    class CC_CarStatesFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_CarStates();
        }

        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_CARSTATE;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }

    public class CC_CarStates : Packet
    {
        public override bool Read(SocketInputStream iStream)
        {
            // The state is a single Int32 passed through unchanged; DealCarState on the car
            // control gives it meaning.
            this.nCarStates = iStream.GetInt();
            this.playerId = (UInt64)iStream.GetInt64();

            return true;
        }

        public override bool Write(SocketOutputStream oStream)
        {
            oStream.AddInt(this.nCarStates);
            oStream.Add64Int((Int64)this.playerId);
            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_CarStatesHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_CARSTATE;
        }

        public Int32 nCarStates;
        public UInt64 playerId;
    }
}
