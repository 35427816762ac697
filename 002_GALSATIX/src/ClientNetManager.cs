using System;
using CPackets;
using UnityEngine;

/// <summary>
/// The socket link of a PVP race to the proxy server, which relays the packets between the
/// players. HeartBeat has to run every frame: it advances the connect and reads the packets
/// received.
/// </summary>
public class ClientNetManager : Singleton<ClientNetManager>
{
    private ClientNet m_proxyNet = null;
    private Action m_proxySuccess;
    private Action m_proxyFail;
    private float m_fLastHeartBeat = 0f;

    public ClientNetManager()
    {
        // Every packet the servers send is created through its factory.
        PacketFactoryManager factories = TcpConfig.g_PacketFactoryManager;
        factories.AddFactory(new CC_AddAICarFactory());
        factories.AddFactory(new CC_CarColliderFactory());
        factories.AddFactory(new CC_CarDamageFactory());
        factories.AddFactory(new CC_CarLatencyReqFactory());
        factories.AddFactory(new CC_CarLatencyReturnFactory());
        factories.AddFactory(new CC_CarMovingSyncDataFactory());
        factories.AddFactory(new CC_CarStatesFactory());
        factories.AddFactory(new CC_CarUseToolBoxsInGameFactory());
        factories.AddFactory(new CC_EliminationRoleFactory());
        factories.AddFactory(new CC_EnterSceneFactory());
        factories.AddFactory(new CC_FirstEndGameFactory());
        factories.AddFactory(new CC_GameEndTimerFactory());
        factories.AddFactory(new CC_LoginPacketFactory());
        factories.AddFactory(new CC_SkillFactory());
        factories.AddFactory(new CC_TestNetFactory());
        factories.AddFactory(new CC_TestNetSpeedFactory());
        factories.AddFactory(new CP_GameFinishPacketFactory());
        factories.AddFactory(new GC_FinishRacePacketFactory());
        factories.AddFactory(new GC_MatchResultPacketFactory());
        factories.AddFactory(new GC_RoomTimeOutPacketFactory());
        factories.AddFactory(new PC_ConnectFactory());
        factories.AddFactory(new PC_OtherDisconnectFactory());
        factories.AddFactory(new PC_QuitServerPacketFactory());
        factories.AddFactory(new PC_StartGameFactory());
    }

    /// <summary>
    /// Called on a successful connect, until replaced or cleared by DisProxyLink.
    /// </summary>
    public void AddProxyLinkSuccess(Action success)
    {
        m_proxySuccess = success;
    }

    public void AddProxyLinkFail(Action fail)
    {
        m_proxyFail = fail;
    }

    public void LinkProxyServer(string ip, int port)
    {
        if (m_proxyNet == null)
        {
            m_proxyNet = new ClientNet();
            m_proxyNet.Init(OnProxySuccess, OnProxyFail, ServerType.ProxyServer);
        }
        CAppLogPrint.InfoFormat("ClientNetManager LinkProxyServer {0}:{1}", ip, port);
        m_proxyNet.ConnectServer(ip, port);
    }

    public void DisProxyLink()
    {
        m_proxySuccess = null;
        m_proxyFail = null;
        if (m_proxyNet != null)
        {
            m_proxyNet.DisConnect();
        }
    }

    public ClientNet.NetStatus GetProxyServerStatus()
    {
        if (m_proxyNet == null)
        {
            return ClientNet.NetStatus.DisConnect;
        }
        return m_proxyNet.netStatus;
    }

    /// <summary>
    /// Sends on the proxy link; a packet sent before the link is up is dropped.
    /// </summary>
    public bool SendPacket(Packet pPacket)
    {
        if (m_proxyNet == null)
        {
            return false;
        }
        return m_proxyNet.SendPacket(pPacket);
    }

    /// <summary>
    /// Notes the time of the last heartbeat from the server.
    /// </summary>
    public void DealHeartBeatPacket()
    {
        m_fLastHeartBeat = Time.time;
    }

    public void HeartBeat()
    {
        if (m_proxyNet == null)
        {
            return;
        }
        if (m_proxyNet.netStatus == ClientNet.NetStatus.NetWork)
        {
            m_proxyNet.DealCacheNet();
        }
        else
        {
            m_proxyNet.HeartBeat();
        }
    }

    private void OnProxySuccess()
    {
        if (m_proxySuccess != null)
        {
            m_proxySuccess();
        }
    }

    private void OnProxyFail()
    {
        if (m_proxyFail != null)
        {
            m_proxyFail();
        }
    }
}
