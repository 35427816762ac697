//房间的结束协议

using System;
using System.Collections.Generic;
using System.Linq;

namespace CPackets
{
    /// <summary>
    /// game结束时 向服务器发
    /// </summary>
    public class CP_GameFinishPacket : Packet
    {
		/// <summary>
		/// The sender's player id, written first as a signed 64-bit value.
		/// </summary>
		public UInt64 playerId;
        /// <summary>
        /// Results for each player; null and empty lists are both written as a role count of zero.
        /// </summary>
        public List<FinishInfo> listRole;
        public string session;

        public CP_GameFinishPacket()
        {
        }

        /// <summary>
        /// Nothing is read from the stream, so only Write defines the layout of this packet.
        /// </summary>
        public override bool Read(SocketInputStream iStream)
        {
            return true;
        }

        /// <summary>
        /// Order on the wire is playerId, role count, then for each role playerId, rank, carId,
        /// prefpoints, time, drift, nitroTime and hitWall, and last the session string; the
        /// receiver must read in exactly this order.
        /// </summary>
        public override bool Write(SocketOutputStream oStream)
        {
			oStream.Add64Int((Int64)playerId);
            // With no roles only a zero count is written, so the session string still lands right
            // after the count.
            if (listRole != null && listRole.Count > 0)
            {
                oStream.AddInt(listRole.Count);
                foreach (var role in listRole)
                {
					oStream.Add64Int((Int64)role.playerId);
                    oStream.AddInt(role.rank);
                    oStream.AddInt(role.carId);
                    oStream.AddInt(role.prefpoints);
                    oStream.AddInt(role.time);
                    oStream.AddInt(role.drift);
                    oStream.AddInt(role.nitroTime);
                    oStream.AddInt(role.hitWall);
                }
            }
            else
            {
                //玩家总人数为空时
                oStream.AddInt(0);
            }
            oStream.AddGameString(session);
            return true;
        }

        public override Int32 Execute(Player pPlayer)
        {
            return CP_GameFinishPacketHandler.Execute(this, pPlayer);
        }

        /// <summary>
        /// Must equal the id in CP_GameFinishPacketFactory.GetPacketID, which returns the same 35.
        /// </summary>
        public override UInt16 GetPacketID()
        {
            return 35;
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

    }

    /////////////////////////////////////////////////////////////////////
    public class CP_GameFinishPacketFactory : PacketFactory
    {
        public CP_GameFinishPacketFactory()
        {
        }

        public Packet CreatePacket()
        {
            return (Packet)new CP_GameFinishPacket();
        }

        public ushort GetPacketID()
        {
            return (ushort)35;
        }

        public int GetPacketMaxSize()
        {
            return PacketDefine.PACKET_MAX_SIZE;
        }
    }


}
