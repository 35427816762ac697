/*
 * Carries a toolbox id and a player id for the car control's toolbox item handling, sent in that
 * order. The factory and the packet both use CC_TOOLBOXS, Read mirrors Write's order, and Execute
 * passes the packet to CC_CarUseToolBoxsInGameHandler.
 */
using System;

namespace CPackets
{
    class CC_CarUseToolBoxsInGameFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_CarUseToolBoxsInGame();
        }

        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_TOOLBOXS;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }

    public class CC_CarUseToolBoxsInGame : Packet
    {
        public override bool Read(SocketInputStream iStream)
        {
            // The toolbox id is read first and the player second, the same order Write emits. The
            // id is not range-checked before the handler uses it.
            this.nToolBoxsID = iStream.GetInt();
            this.playerId = (UInt64)iStream.GetInt64();

            return true;
        }

        public override bool Write(SocketOutputStream oStream)
        {
            oStream.AddInt(this.nToolBoxsID);
            oStream.Add64Int((Int64)this.playerId);
            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_CarUseToolBoxsInGameHandler.Execute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_TOOLBOXS;
        }

        public Int32 nToolBoxsID;
        public UInt64 playerId;
    }
}
