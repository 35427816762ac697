/*
 * Holds a player id and a float timer, serialized as id, then timer. The factory registers
 * CC_GAMEENDTIMER. Execute calls CC_GameEndTimerHandler.Excute, which triggers the PVP manager's
 * SendGameEndTimer without passing on either field.
 */
using System;

namespace CPackets
{
    public class CC_GameEndTimerFactory : PacketFactory
    {
        public Packet CreatePacket()
        {
            return new CPackets.CC_GameEndTimer();
        }

        public ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_GAMEENDTIMER;
        }

        public Int32 GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }

    public class CC_GameEndTimer : Packet
    {
        public override bool Read(SocketInputStream iStream)
        {
            // Read mirrors Write with the id first and the timer second. Both fields are filled
            // even though the handler reads neither.
            this.playerId = (UInt64)iStream.GetInt64();
            this.fTimer = iStream.GetFloat();
            return true;
        }

        public override bool Write(SocketOutputStream oStream)
        {
            oStream.Add64Int((Int64)this.playerId);
            oStream.AddFloat(fTimer);
            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CC_GameEndTimerHandler.Excute(this, pPlayer);
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CC_GAMEENDTIMER;
        }

        public UInt64 playerId;
        public float fTimer;
    }
}
