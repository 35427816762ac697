using UnityEngine;



namespace CPackets
{
    public class PacketDefine
    {
        public PacketDefine() { }
        /// <summary>
        /// Header: 2-byte id, 2-byte index, 4-byte body length, in BitConverter byte order.
        /// </summary>
        public static int PACKET_HEADER_SIZE = 8;
        public static int PACKET_MAX_SIZE = 10240;
    }

    public class Player {
        public Player() { }

        public virtual ServerType GetServerType()
        {
            return ServerType.GameServer;
        }

    }

    /// <summary>
    /// Base message. Subclasses override Read and Write, which must use exactly the bytes given by
    /// the header length, and Execute, whose int is cast to PACKET_EXE.
    /// </summary>
    public class Packet
    {
        public ushort m_Index;
        public byte m_Status;

        public Packet( ) { }

        public virtual void CleanUp()
        {

        }

        public virtual bool Read(SocketInputStream iStream)
        {
            return true;
        }
        public virtual bool Write(SocketOutputStream oStream)
        {
            return true;
        }

        public virtual int Execute(Player pPlayer)
        {
            return 0;
        }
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
