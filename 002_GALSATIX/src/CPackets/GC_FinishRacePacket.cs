/*
 * Reads an incoming finish-race message as a 64-bit activity id followed by a string, in that
 * order, and hands itself to GC_FinishRacePacketHandler, which takes no action.
 */
using System;
using System.Text;

namespace CPackets
{
    public class GC_FinishRacePacket : Packet
    {
        public UInt64 m_activityId;
        public String m_info;
        public GC_FinishRacePacket() : base() { }

       

        public override bool Read(SocketInputStream iStream)
        {
            m_activityId = (UInt64)iStream.GetInt64();
            m_info = iStream.GetString();
            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return GC_FinishRacePacketHandler.Execute(this, pPlayer);
        }

        public override UInt16 GetPacketID() { return (UInt16)PACKETS.SM_FinishRace; }

       

    }
}
