/*
 * Incoming room timeout notice with no body: Read consumes nothing, and Execute forwards to a
 * handler that only returns PACKET_EXE_CONTINUE.
 */
using System;

namespace CPackets
{
    public class GC_RoomTimeOutPacket : Packet
    {
        public GC_RoomTimeOutPacket() : base() { }

        public override bool Read(SocketInputStream iStream)
        {
            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return GC_RoomTimeOutPacketHandler.Execute(this, pPlayer);
        }

        public override UInt16 GetPacketID() { return (UInt16)PACKETS.SM_RoomTimeout; }

    }
}
