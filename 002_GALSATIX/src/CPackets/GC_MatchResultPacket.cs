/*
 * Decodes a match result made of a player count, that many player records, then an ip string, a
 * port and an activity id. Read fills m_playerList and the three fields in stream order, and
 * Execute passes the packet to a handler that takes no action.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CPackets
{
    /// <summary>
    /// 匹配结果协议
    /// </summary>
    public class GC_MatchResultPacket : Packet
    {
        public List<PlayerInfo> m_playerList = new List<PlayerInfo>();		//匹配玩家信息
        public String m_ip;
        public Int32 m_port;
        public UInt64 m_activityId;
        public GC_MatchResultPacket() : base() { }

        public override bool Read(SocketInputStream iStream)
        {
            // A count of zero or less skips the loop, and the ip string is read next.
            Int32 playerNum = iStream.GetInt();
            for (Int32 i = 0; i < playerNum; ++i)
            {
                // PlayerInfo is filled field by field before Add, which the language allows only
                // for a struct; each record is id, info string, car id, car string.
                PlayerInfo info;
                info.m_playerId = (UInt64)iStream.GetInt64();
                info.m_playerInfo = iStream.GetString();
                info.m_carId = (UInt64)iStream.GetInt64();
                info.m_carInfo = iStream.GetString();
                m_playerList.Add(info);
            }
            m_ip = iStream.GetString();
            m_port = iStream.GetInt();
            m_activityId = (UInt64)iStream.GetInt64();
            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return GC_MatchResultPacketHandler.Execute(this, pPlayer);
        }

        public override UInt16 GetPacketID() { return (UInt16)PACKETS.SM_MatchResult; }

    }
}
