/*
 * Internal connect packet for the proxy server whose Write sends only m_playerId as a signed
 * 64-bit value. The device type and two version fields are declared but not written, and Read is
 * not overridden.
 */
using System;

using CPackets;

namespace CPackets
{
    internal class CP_Connect : Packet
    {
        public CP_Connect()
        {
        }

        ~CP_Connect()
        {
        }

        public override bool Write(SocketOutputStream oStream)
        {
            oStream.Add64Int((Int64)this.m_playerId);
            return true;
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override ushort GetPacketID()
        {
            return (ushort)PacketDefine.CP_CONNECT;
        }

        public Int32 m_iDeviceType;
        public Int32 m_serverVer;
        public Int32 m_clientVer;
        public UInt64 m_playerId;
    }
}
