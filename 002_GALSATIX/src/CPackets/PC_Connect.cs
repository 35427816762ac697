/*
 * Receives the SM_Connect reply: Read takes a single int type from the stream, and
 * PC_ConnectHandler turns it into a flag that goes to PVPManagerControl.RecvHostMaster together
 * with the session id. PC_ConnectFactory creates the packet under the same SM_Connect id.
 */
using System;

namespace CPackets
{
	internal class PC_Connect : Packet
	{
		public int m_iType;
        /// <summary>
        /// Read fills only m_iType; the handler still passes this session id on as it stands.
        /// </summary>
        public UInt64 m_sessionID;
        public String m_key;
        public Int32 m_newKeyRecvIdx;
        public Int32 m_newKeySendIdx;
        public PC_Connect()
            : base()
        {
        }

        ~PC_Connect()
        {

        }

		public override bool Read(SocketInputStream iStream)
        {
            m_iType = iStream.GetInt();
            return true;
        }



		public override Int32 Execute(Player pPlayer)
        {
            return PC_ConnectHandler.Execute(this, pPlayer);
        }


		public override UInt16 GetPacketID() { return (UInt16)PACKETS.SM_Connect; }
	}


	/////////////////////////////////////////////////
	//
	// 工厂对象 
	//
	/////////////////////////////////////////////////

	internal class PC_ConnectFactory : PacketFactory
	{
		public PC_ConnectFactory() { }

		public Packet CreatePacket() { return new PC_Connect(); }

		public UInt16 GetPacketID() { return (UInt16)PACKETS.SM_Connect; }

		public Int32 GetPacketMaxSize()
		{
            return PacketDefine.PACKET_MAX_SIZE;
		}
	}
}
