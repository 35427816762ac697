/*
 * Static helpers, each of which builds one outgoing packet, fills it from its arguments or from
 * the local PlayerAttriModel, and hands it to the ClientNetManager singleton's SendPacket. They
 * keep no state of their own, so they can be called in any order.
 */
using System.Collections.Generic;
using UnityEngine;
using CPackets;
/// <summary>
/// 发送消息
/// </summary>
public class SendMsgManager
{
    /// <summary>
    /// 连接Proxy服务器
    /// </summary>
    /// <param name="playerId"></param>
    public static void SendLinkProxyServer(ulong playerId)
    {
        CP_Connect cpConnect = new CP_Connect();
        cpConnect.m_playerId = playerId;
        Singleton<ClientNetManager>.Instance.SendPacket(cpConnect);
    }

    /// <summary>
    /// 发送地图加载成功
    /// </summary>
    /// <param name="playerId"></param>
    public static void SendSceneLoadOK(ulong playerId)
    {
        CP_LoadSceneFinish cpLoadSceneFinish = new CP_LoadSceneFinish();
        Singleton<ClientNetManager>.Instance.SendPacket(cpLoadSceneFinish);
    }

    public static void SendGameEndTimer(ulong playerId, float fTimer)
    {
        // The player id and the float timer are copied from the arguments unchanged.
        CC_GameEndTimer gameEndTimer = new CC_GameEndTimer();
        gameEndTimer.playerId = playerId;
        gameEndTimer.fTimer = fTimer;
        Singleton<ClientNetManager>.Instance.SendPacket(gameEndTimer);
    }

    /// <summary>
    /// 发送异常退出
    /// </summary>
    public static void SendExceptionQuit()
    {
        CP_ExceptionQuit packet = new CP_ExceptionQuit();
        Singleton<ClientNetManager>.Instance.SendPacket(packet);
    }

    /// <summary>
    /// 发送添加AI车
    /// </summary>
    public static void SendAddAICar(string aiCar)
    {
        CC_AddAICar addAICarPacket = new CC_AddAICar();
        // The sender id comes from the local player model, not from an argument.
        addAICarPacket.playerId = ModelManager.GetModel<PlayerAttriModel>().GetPlayerId();
        addAICarPacket.addAICar = aiCar;
        Singleton<ClientNetManager>.Instance.SendPacket(addAICarPacket);
    }

    /// <summary>
    /// 发送Finish
    /// </summary>
    public static void SendFinish(List<FinishInfo> list,string session)
    {
        // A null or empty list is still sent; the packet's Write encodes it as a role count of
        // zero.
        CP_GameFinishPacket packet = new CP_GameFinishPacket();
        packet.playerId = ModelManager.GetModel<PlayerAttriModel>().GetPlayerId();
        packet.listRole = list;
        packet.session = session;
        Singleton<ClientNetManager>.Instance.SendPacket(packet);
    }

    /// <summary>
    /// 发送淘汰人员
    /// </summary>
    public static void SendEliminationRole(ulong playerId)
    {
        CC_EliminationRole packet = new CC_EliminationRole();
        packet.playerId = playerId;
        Singleton<ClientNetManager>.Instance.SendPacket(packet);
    }
}
