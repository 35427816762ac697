/*
 * Defines the framing constants, the ids of packets this client sends, and the base Packet and
 * Player types that the network layer builds on. ClientNet reads an 8-byte header per frame,
 * creates the matching Packet subclass, fills it through Read, and calls Execute with itself as
 * the Player. Outgoing packets go the other way through GetPacketID, GetPacketIndex and Write. The
 * base virtual methods do nothing and return true or 0, so each concrete packet must override
 * Read, Write, Execute and GetPacketID to take part.
 */
using UnityEngine;



namespace CPackets
{
    public class PacketDefine
    {
        public PacketDefine() { }
        /// <summary>
        /// Matches the header layout ClientNet parses: bytes 0-1 hold the packet id, 2-3 the index
        /// and 4-7 the payload length. Both sizes are static fields, not constants, so they can be
        /// reassigned at run time.
        /// </summary>
        public static int PACKET_HEADER_SIZE = 8;
        public static int PACKET_MAX_SIZE = 10240;

        // Ids of the packets this client sends; they keep clear of the server ids (12-14, 32-38).
        public const int CC_DIRECTLOGIN = 40;
        public const int CC_ENTERSCENE = 41;
        public const int CC_CARMOVINGSYNCDATA = 42;
        public const int CC_CARSTATE = 43;
        public const int CC_CARDAMAGE = 44;
        public const int CC_CARCOLLIDEROTHER = 45;
        public const int CC_SKILL_EFFECT = 46;
        public const int CC_TOOLBOXS = 47;
        public const int CC_ADDAICAR = 48;
        public const int CC_ELIMINATIONROLE = 49;
        public const int CC_FIRSTENDGAME = 50;
        public const int CC_GAMEENDTIMER = 51;
        public const int CC_CARLATENCYREQ = 52;
        public const int CC_CARLATENCYRETURN = 53;
        public const int CC_TESTNETSPEED = 54;
        public const int CC_TESTNET_REP = 55;
        public const int CG_CONNECT = 56;
        public const int CG_EXCEPTIONQUIT = 57;
        public const int CP_CONNECT = 58;
        public const int CP_EXCEPTIONQUIT = 59;
    }

    public class Player {
        public Player() { }

        /// <summary>
        /// ClientNet overrides this to return the server type passed to its Init.
        /// </summary>
        public virtual ServerType GetServerType()
        {
            return ServerType.GameServer;
        }

    }

    public class Packet
    {
        /// <summary>
        /// Filled from the received header before Read runs, and copied into bytes 2-3 of the
        /// header that SocketOutputStream.WritePacket builds.
        /// </summary>
        public ushort m_Index;
        public byte m_Status;

        public Packet( ) { }

        public virtual void CleanUp()
        {

        }

        /// <summary>
        /// ClientNet compares the bytes this call consumes with the header's length. If a subclass
        /// consumes less, the leftover payload is deleted and that pass of the frame loop stops.
        /// </summary>
        public virtual bool Read(SocketInputStream iStream)
        {
            return true;
        }
        public virtual bool Write(SocketOutputStream oStream)
        {
            return true;
        }

        /// <summary>
        /// ClientNet casts the returned int to PACKET_EXE and passes the packet to RemovePacket
        /// unless the result is PACKET_EXE_NOTREMOVE.
        /// </summary>
        public virtual int Execute(Player pPlayer)
        {
            return 0;
        }
        /// <summary>
        /// Used both as the factory lookup key and as the first two header bytes of an outgoing
        /// frame.
        /// </summary>
        public virtual ushort GetPacketID()
        {
            return 0;
        }

        public virtual ServerType GetServerType()
        {
            return ServerType.GameServer;
        }

        /// <summary>
        /// 包的Index
        /// </summary>
        /// <returns></returns>
        public ushort GetPacketIndex()
        {
            return m_Index;
        }
        /// <summary>
        /// 设置包的Index
        /// </summary>
        /// <param name="Index"></param>
        public void SetPacketIndex(ushort Index)
        {
            m_Index = Index;
        }

        /// <summary>
        /// 包的类型
        /// </summary>
        /// <returns></returns>
        public byte GetPacketStatus()
        {
            return m_Status;
        }
        /// <summary>
        /// 设置包的类型
        /// </summary>
        /// <param name="Status"></param>
        public void SetPacketStatus(byte Status)
        {
            m_Status = Status;
        }

    }
}
