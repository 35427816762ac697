using System;

namespace CPackets
{
    /// <summary>
    /// One matched player of GC_MatchResultPacket.
    /// </summary>
    public struct PlayerInfo
    {
        public UInt64 m_playerId;
        public string m_playerInfo;
        public UInt64 m_carId;
        public string m_carInfo;
    }
}
