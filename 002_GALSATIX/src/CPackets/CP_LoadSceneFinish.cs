/*
 * Empty packet with id 37 for the proxy server, sent by SendMsgManager.SendSceneLoadOK; Write adds
 * no bytes, so the packet id alone carries the message.
 */
using System;

/// <summary>
/// 场景加载成功
/// 暂无处理，
/// </summary>
namespace CPackets
{
    public class CP_LoadSceneFinish : Packet
    {
        public CP_LoadSceneFinish()
            : base()
        {
        }

        public override bool Write(SocketOutputStream oStream)
        {

            return true;
        }

        public override ServerType GetServerType()
        {
            return ServerType.ProxyServer;
        }

        public override UInt16 GetPacketID()
        {
            return 37;
        }
    }
}
